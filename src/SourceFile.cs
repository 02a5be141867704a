/*
 * Reads one C# file into LineOfCode objects and walks them with a line cursor, building
 * DocElements for namespaces, the types inside them and those types' members. Parse is a state
 * machine with three modes. Namespace and structure mode read keywords through NextToken, while
 * member mode switches to NextSingle to rebuild each member's signature text and hands it to
 * DocElement.Parse. Namespaces and types are matched by kind and name against their parent's list,
 * so one that appears again, in this file or another, is extended rather than duplicated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace dotnetdoc
{
    public class SourceFile
    {
        string filename;
        List<LineOfCode> lines = new List<LineOfCode>();
        /// <summary>
        /// currentLine indexes lines, and each LineOfCode keeps its own character position;
        /// together they mark where one reader stops and the next resumes.
        /// </summary>
        int currentLine = 0;    
        public SourceFile(string filename)
        {
            this.filename = filename;
            var temp = File.ReadAllLines(filename);
            foreach (var line in temp)
            {
                lines.Add(new LineOfCode(line));
            }
        }
        /// <summary>
        /// An empty result or "//" moves to the next line and retries, one recursion level per
        /// skipped line; past the last line, "" means end of file, which ends Parse.
        /// </summary>
        string NextToken()
        {
            if (currentLine >= lines.Count)
                return "";
            string temp = lines[currentLine].NextToken();
            // A "//" comment ends the line.
            if (temp == "" || temp == "//")
            {
                currentLine++;
                return NextToken();
            }
            else
                return temp;
        }
        /// <summary>
        /// Can cross lines, so a name on the line after "namespace" or "class" is still found.
        /// </summary>
        string NextNonToken()
        {
            if (currentLine >= lines.Count)
                return "";
            string temp = lines[currentLine].NextNonToken();
            if (temp == "")
            {
                currentLine++;
                return NextNonToken();
            }
            else
                return temp;
        }
        string NextSingle()
        {
            if (currentLine >= lines.Count)
                return "";
            string temp = lines[currentLine].NextSingle();
            if (temp == "")
            {
                currentLine++;
                return NextSingle();
            }
            else
                return temp;
        }
        public void Parse(List<DocElement> docElements)
        {
            string token = "";
            // Modes: "namespace" waits for a namespace keyword, "structure" reads a type header,
            // and "member" reads members until the type's closing brace.
            string expectedToken = "namespace";
            DocElement currentNamespace = new DocElement();
            // Pending elements, filled step by step and added to a parent only once named or
            // parsed.
            DocElement structure = new DocElement();
            DocElement member = new DocElement();
            // Brace depth inside the current type body; only text at depth 0 forms member
            // signatures.
            int bracket = 0;
            while ((token = NextToken()) != "")
            {
                if (expectedToken == "namespace")
                {
                    if (token == "namespace")
                    {
                        currentNamespace.DocElementType = DocElement.Type.Namespace;
                        currentNamespace.DocElementFullName = NextNonToken();
                        if (NotExist(currentNamespace, docElements))
                        {
                            docElements.Add(currentNamespace);
                        }
                        else
                        {
                            // Reusing the stored namespace means types found in later files are
                            // added to it.
                            currentNamespace = ReturnElement(currentNamespace, docElements);
                        }
                        continue;
                    }
                    if (token == "{")
                    {
                        expectedToken = "structure";
                        continue;
                    }
                    if (token == "}")
                    {
                        expectedToken = "namespace";
                        currentNamespace = new DocElement();
                        continue;
                    }

                }
                if (expectedToken == "structure")
                {

                    // Flags seen before the kind keyword go on the pending element; if the type
                    // already exists, the stored one replaces it below and these flags are not
                    // carried over.
                    if (token == "abstract")
                    {
                        structure.Abstract = true;
                        continue;
                    }
                    if (token == "sealed")
                    {
                        structure.Sealed = true;
                        continue;
                    }
                    if (token == "class")
                    {
                        structure.DocElementType = DocElement.Type.Class;
                        // Generic parameters and base lists are left out of the name, because
                        // NextNonToken stops at "<" or ":".
                        structure.DocElementFullName = NextNonToken();
                        if (NotExist(structure, currentNamespace.Members))
                        {
                            currentNamespace.Members.Add(structure);
                        }
                        else
                        {
                            structure = ReturnElement(structure, currentNamespace.Members);
                        }
                        continue;
                    }
                    if (token == "struct")
                    {
                        structure.DocElementType = DocElement.Type.Struct;
                        structure.DocElementFullName = NextNonToken();
                        if (NotExist(structure, currentNamespace.Members))
                        {
                            currentNamespace.Members.Add(structure);
                        }
                        else
                        {
                            structure = ReturnElement(structure, currentNamespace.Members);
                        }
                        continue;
                    }
                    if (token == "interface")
                    {
                        structure.DocElementType = DocElement.Type.Interface;
                        structure.DocElementFullName = NextNonToken();
                        if (NotExist(structure, currentNamespace.Members))
                        {
                            currentNamespace.Members.Add(structure);
                        }
                        else
                        {
                            structure = ReturnElement(structure, currentNamespace.Members);
                        }
                        continue;
                    }
                    if (token == "enum")
                    {
                        structure.DocElementType = DocElement.Type.Enum;
                        structure.DocElementFullName = NextNonToken();
                        if (NotExist(structure, currentNamespace.Members))
                        {
                            currentNamespace.Members.Add(structure);
                        }
                        else
                        {
                            structure = ReturnElement(structure, currentNamespace.Members);
                        }
                        continue;
                    }
                    if (token == "public")
                    {
                        structure.DocElementModifier = DocElement.Modifier.Public;
                        continue;
                    }
                    if (token == "{")
                    {
                        // There is no continue here, so the same pass falls through into member
                        // mode at depth 0 and reads the rest of this line with NextSingle.
                        expectedToken = "member";
                        bracket = 0;
                    }
                    // A "}" read here closes the namespace, since member mode takes the type's own.
                    if (token == "}")
                    {
                        expectedToken = "namespace";
                        currentNamespace = new DocElement();
                        structure = new DocElement();
                        continue;
                    }

                }
                if (expectedToken == "member")
                {
                    string single = "";
                    List<string> memberFull = new List<string>();
                    // Consumes singles across lines until the type's closing brace or end of file;
                    // NextToken is not used again until structure mode resumes.
                    while ((single = NextSingle()) != "")
                    {
                        if (bracket == 0)
                        {
                            // Singles are gathered only at depth 0, so everything inside method
                            // and property bodies is skipped.
                            if (single != ";" && single != "{")
                            {
                                memberFull.Add(single);

                            }
                            else
                            {
                                // Merge joins singles with nothing between them, since spaces are
                                // singles of their own: "public", " ", "int", " ", "Add", "(",
                                // "int", " ", "a", ")" becomes "public int Add(int a)". Nothing is
                                // added at line ends, so "public int" on one line and "X;" on the
                                // next merge into "public intX".
                                member.DocElementFullSignature = Merge(memberFull);
                                // A signature made only of spaces, such as the text left between
                                // members, is skipped; the break makes each real one parsed and
                                // added once.
                                for (int j = 0; j < member.DocElementFullSignature.Length; j++)
                                {
                                    if (member.DocElementFullSignature[j] != ' ')
                                    {
                                        member.FileIncluding = filename;
                                        member.Parse();
                                        structure.Members.Add(member);
                                        break;
                                    }
                                }
                                memberFull.Clear();
                                member = new DocElement();
                            }
                        }
                        // A "{" at depth 0 has already closed its signature above before the depth
                        // rises. A property's "{ get; set; }" therefore records "public int X "
                        // with no "(", and it becomes a Field.
                        if (single == "{")
                        {
                            bracket++;
                        }
                        if (single == "}")
                        {
                            bracket--;
                        }

                        // Depth below zero means the type's own "}". An enum's values end at "}"
                        // rather than ";", so they are dropped here with memberFull.
                        if (bracket < 0)
                        {
                            expectedToken = "structure";
                            structure = new DocElement();
                            break;
                        }
                    }


                }
            }
        }

        private string Merge(List<string> singles)
        {
            string s = "";
            for (int z = 0; z < singles.Count; z++)
            {
                s += singles[z];
            }
            return s;
        }

        /// <summary>
        /// Linear search by kind and full name; Parse calls it only after NotExist has reported a
        /// match, so the null fallback is not reached from there.
        /// </summary>
        private DocElement ReturnElement(DocElement element, List<DocElement> elementsList)
        {
            for (int i = 0; i < elementsList.Count; i++)
            {
                if (elementsList[i].DocElementType == element.DocElementType)
                {
                    if (elementsList[i].DocElementFullName == element.DocElementFullName)
                    {
                        return elementsList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when no element in the list has the same kind and full name; an empty list gives
        /// true.
        /// </summary>
        private bool NotExist(DocElement element, List<DocElement> elementsList)
        {
            for (int i = 0; i < elementsList.Count; i++)
            {
                if (elementsList[i].DocElementType == element.DocElementType)
                {
                    if (elementsList[i].DocElementFullName == element.DocElementFullName)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

    }
}
