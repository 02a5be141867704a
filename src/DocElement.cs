/*
 * Holds one documented item (a namespace, a type or a member) as a tree node, with Members linking
 * namespaces to their types and types to their members. Each instance receives a numbered HTML
 * file name when it is constructed. Namespaces and types are filled in field by field by
 * SourceFile. For members, SourceFile sets DocElementFullSignature and then calls Parse, which
 * works out the kind, modifiers, name, return type and parameter lists from that one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dotnetdoc
{
    public class DocElement
    {
        /// <summary>
        /// Counts every DocElement constructed, across all instances; its value supplies the number
        /// in each HtmlFileName.
        /// </summary>
        static int elementCounter = 0;
        public enum Modifier
        {
            Private,
            Public,
            Protected,
            Internal,
            Unknown
        }
        public enum Type
        {
            Class,
            Method,
            Field,
            Property,
            Event,
            Constructor,
            Enum,
            Interface,
            Struct,
            Namespace,
            Operator,
            Unknown
        }
        public Type DocElementType = Type.Unknown;
        public Modifier DocElementModifier = Modifier.Unknown;
        public string DocElementFullName = "";
        public string DocElementFullSignature = "";
        public bool Abstract = false;
        public bool Const = false;
        public bool Extern = false;
        public bool Override = false;
        public bool Readonly = false;
        public bool Sealed = false;
        public bool Static = false;
        public bool Virtual = false;
        public bool New = false;
        public List<DocElement> Members = new List<DocElement>();
        public string HtmlFileName;
        public string FileIncluding = "";
        public string ReturnType = "";
        public List<string> ParameterNames = new List<string>();
        public List<string> ParameterTypes = new List<string>();
        public DocElement()
        {
            elementCounter++;
            // The shared count is formatted to at least six digits, so the third element built
            // gets "doc000003.html"; past 999999 the name just grows another digit.
            HtmlFileName = "doc" + elementCounter.ToString("000000") + ".html";
        }
        /// <summary>
        /// Splits the merged signature on spaces and reads modifiers until the first token that
        /// fixes the kind, then stops; a method's or constructor's parameters are read from the text
        /// after the first "(" of the whole signature.
        /// </summary>
        public void Parse()
        {
            string s = DocElementFullSignature;
            // Empty entries are dropped, so runs of spaces between the merged pieces do not
            // produce blank tokens.
            string[] tokens = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                var token = tokens[i];
                // Access modifiers overwrite one another, so "protected internal" ends up as
                // Internal.
                if (token == "public")
                    DocElementModifier = Modifier.Public;
                else if (token == "protected")
                    DocElementModifier = Modifier.Protected;
                else if (token == "private")
                    DocElementModifier = Modifier.Private;
                else if (token == "internal")
                    DocElementModifier = Modifier.Internal;
                else if (token == "static")
                    Static = true;
                else if (token == "abstract")
                    Abstract = true;
                else if (token == "virtual")
                    Virtual = true;
                else if (token == "override")
                    Override = true;
                else if (token == "new")
                    New = true;
                else if (token == "const")
                    Const = true;
                else if (token == "extern")
                    Extern = true;
                else if (token == "readonly")
                    Readonly = true;
                else if (token == "sealed")
                    Sealed = true;
                else if (token == "enum")
                {
                    DocElementType = Type.Enum;
                    DocElementFullName = tokens[i + 1];
                    break;
                }
                else if (token == "event")
                {
                    DocElementType = Type.Event;
                    ReturnType = tokens[i + 1];
                    DocElementFullName = tokens[i + 2];
                    break;
                }
                else if (token.Contains('('))
                {
                    // A token containing "(" in modifier position has no return type before it,
                    // e.g. "public Foo(int a)" gives Constructor "Foo" with parameter a of type
                    // int.
                    DocElementType = Type.Constructor;
                    ReturnType = "N/A";
                    DocElementFullName = token.Substring(0, token.IndexOf('('));
                    ParseParameters(s.Substring(s.IndexOf('(') + 1));
                    break;
                }
                else
                {
                    // Any other first token is taken as the return type and the next token as the
                    // name, so a token must follow it or tokens[i + 1] throws. For example,
                    // "public int Add(int a, int b)" gives Method "Add" returning int, and
                    // "private int count" gives Field "count".
                    ReturnType = token;
                    var name = tokens[i + 1];
                    if (name.Contains('('))
                    {

                        DocElementType = Type.Method;
                        DocElementFullName = name.Substring(0, name.IndexOf('('));
                        ParseParameters(s.Substring(s.IndexOf('(') + 1));
                        break;
                    }
                    else
                    {
                        // Anything without "(" right after the name lands here. So a property (its
                        // signature ends at "{"), an initialised field such as "int x = 5" and
                        // "void Foo (int a)" with a space before "(" all become Field.
                        DocElementFullName = name;
                        DocElementType = Type.Field;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the list up to its closing ")": per parameter the last word is the name and the
        /// words before it, joined by one space, the type.
        /// </summary>
        private void ParseParameters(string p)
        {
            // For "()" the text before ")" is empty, which gives one blank piece that the Length
            // check below skips, so no parameters are added.
            string[] parameters = p.Split(')')[0].Split(',');
            foreach (var parameter in parameters)
            {
                string[] words = parameter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                ParameterNames.Add(words[words.Length - 1]);
                // A default value ends up as the name: "int x = 5" gives name "5" and type "int x
                // =".
                ParameterTypes.Add(string.Join(" ", words, 0, words.Length - 1));
            }
        }
    }
}
