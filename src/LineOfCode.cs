/*
 * Wraps one source line together with a character cursor, position, that three readers share and
 * advance. NextToken skips plain identifiers and returns only listed keywords and punctuation;
 * SourceFile uses it to find namespaces and types. NextNonToken returns the identifier that
 * follows, and NextSingle cuts the line into words, single separator characters and string
 * literals for member signatures. Each reader returns an empty string when nothing is left on the
 * line, which SourceFile takes as the cue to move to the next line.
 */
using System;

namespace dotnetdoc
{
    public class LineOfCode
    {
        public string Line;
        public int position = 0;
        /// <summary>
        /// The keywords and punctuation NextToken may return; any other word is consumed without
        /// being returned.
        /// </summary>
        string[] tokens = {"{", "}", "(", ")", "//", ":", ",", "[", "]", ";", 
                                  "class", "event", "enum", "interface", "struct", "namespace",
                                  "private", "public", "protected", "internal",
                                  "abstract", "const", "extern", "override", "readonly", "sealed", 
                                  "static", "virtual"
                          };
        string[] separators = { "\t", " " };
        public LineOfCode(string line)
        {
            // Tabs become spaces here, so the readers only have to treat ' ' as whitespace.
            Line = line.Replace('\t', ' ');
            position = 0;
        }
        /// <summary>
        /// Returns the next run of letters, digits, underscores and dots, e.g. "Foo.Bar" from
        /// "Foo.Bar {", leaving position at the stop character for the next read.
        /// </summary>
        public string NextNonToken()
        {
            string match = "";
            for (int i = position; i < Line.Length; i++)
            {
                // Non-word characters before the first word are skipped; if the rest of the line
                // holds no word, the result is empty and position ends at the line's end.
                position = i + 1;
                if (IsAlphaNumeric(Line[i]) || Line[i] == '.')
                {
                    match += Line[i];
                }
                else
                {
                    if (match != "")
                    {
                        position = i;
                        return match;
                    }

                }
            }
            return match;
        }
        /// <summary>
        /// Successive calls on "public class Foo : Bar {" return "public", "class", ":", "{" and
        /// then "". Foo and Bar build up in match, never equal an entry, and are discarded at the
        /// next space.
        /// </summary>
        public string NextToken()
        {
            string match = "";
            string temp = Line;
            for (int i = 0; i < separators.Length; i++)
            {
                temp = temp.Replace(separators[i], " ");
            }
            if (position >= temp.Length) return "";
            for (int i = position; i < temp.Length; i++)
            {
                position = i + 1;
                if (temp[i] == ' ')
                {
                    match = "";
                }
                else
                {
                    // A punctuation character starts a fresh match, so "Foo(" yields "(" rather
                    // than "Foo(".
                    if (IsOneOf(temp[i], new char[]{ '{', '}', '(', ')', ':', ',','[',']',';'}))
                    {
                        match = "";
                    }
                    match += temp[i];
                    for (int j = 0; j < tokens.Length; j++)
                    {
                        if (match == tokens[j])
                        {
                            // Requires a non-word character after a keyword so "classic" is not
                            // read as "class"; punctuation such as "(" or "//" needs none.
                            if (i + 1 < temp.Length)
                            {
                                if (!IsAlphaNumeric(temp[i + 1]) || !IsAlphaNumeric(temp[i]))
                                {
                                    return match;
                                }
                            }
                            else
                                return match;
                        }
                    }
                }
            }
            // Reached when the rest of the line holds no listed entry; position is then at the
            // line's end.
            return "";
        }
        public bool IsOneOf(char ch, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                if (ch == chars[i]) return true;
            }
            return false;
        }
        public bool IsAlphaNumeric(char ch)
        {
            if (ch >= 'a' && ch <= 'z') return true;
            if (ch >= 'A' && ch <= 'Z') return true;
            if (ch == '_') return true;
            if (ch >= '0' && ch <= '9') return true;
            return false;
        }
        /// <summary>
        /// Returns one word, one separator character (a space included) or one whole string literal
        /// with its quotes, so "x = a.b;" comes out as "x", " ", "=", " ", "a", ".", "b", ";".
        /// Characters that are neither word characters nor separators, such as '?' or '*', are
        /// dropped, so "int? x" gives "int", " ", "x".
        /// </summary>
        public string NextSingle()
        {
            bool isString = false;
            string match = "";
            string literal = "";
            for (int i = position; i < Line.Length; i++)
            {
                position = i + 1;
                if (!isString)
                {
                    // A "//" comment ends the line.
                    if (Line[i] == '/' && i + 1 < Line.Length && Line[i + 1] == '/')
                    {
                        position = Line.Length;
                        return match;
                    }
                    if (IsAlphaNumeric(Line[i]))
                    {
                        match += Line[i];
                    }
                    if (IsOneOf(Line[i], new char[]{ '{', '}', '(', ')', ':', ',', '[', ']', ';', ' ', '=', '<', '>', '.' }))
                    {
                        if (match == "")
                        {
                            match += Line[i];
                            return match;
                        }
                        else
                        {
                            // The separator is left at position so that the next call returns it
                            // on its own.
                            position = i;
                            return match;
                        }
                    }
                    if (Line[i] == ' ')
                    {
                        if (match != "")
                        {
                            return match;
                        }
                    }
                    if (Line[i] == '\"')
                    {
                        // An opening quote switches to literal mode; a word already gathered in
                        // match is not returned.
                        isString = true;
                        literal += '\"';
                    }
                }
                else
                {
                    literal += Line[i];
                    if (Line[i] == '\\' && i + 1 < Line.Length)
                    {
                        // Takes the escaped character along so an escaped quote does not end the
                        // literal.
                        i++;
                        literal += Line[i];
                    }
                    else if (Line[i] == '\"')
                    {
                        isString = false;
                        return literal;
                    }
                }
            }
            // Also reached when a literal is still open at the line's end, and the literal text is
            // then not returned.
            return match;
        }


    }
}
