/*
 * Turns a tree of DocElements into static HTML pages. Write creates the output folder, writes
 * index.html listing only the top-level elements, then calls WritePage on each. WritePage writes
 * that element's page and recurses into its Members, so every element in the tree gets a page.
 * Links and Page build the shared markup, and all text taken from elements passes through Encode
 * before it enters the HTML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace dotnetdoc
{
    /// <summary>
    /// Writes index.html, linking the top-level elements, and one page per DocElement, named by
    /// its HtmlFileName, into the output folder.
    /// </summary>
    public class HtmlWriter
    {
        string outputFolder;
        public HtmlWriter(string outputFolder)
        {
            this.outputFolder = outputFolder;
        }
        /// <summary>
        /// Returns the path of the index page.
        /// </summary>
        public string Write(List<DocElement> docElements)
        {
            // Creating a folder that already exists does nothing, so repeated runs reuse it.
            Directory.CreateDirectory(outputFolder);
            string indexPath = Path.Combine(outputFolder, "index.html");
            File.WriteAllText(indexPath, Page("Index", "<h1>Index</h1>\n<ul>\n" + Links(docElements) + "</ul>\n"));
            foreach (var element in docElements)
            {
                WritePage(element);
            }
            return indexPath;
        }

        private void WritePage(DocElement element)
        {
            // Flags start with the modifier's ToString and add each set flag in a fixed order; a
            // public static sealed element gives "Public Static Sealed".
            string title = element.DocElementType + " " + element.DocElementFullName;
            string flags = element.DocElementModifier.ToString();
            if (element.Static) flags += " Static";
            if (element.Abstract) flags += " Abstract";
            if (element.Sealed) flags += " Sealed";
            if (element.Virtual) flags += " Virtual";
            if (element.Override) flags += " Override";
            if (element.Const) flags += " Const";
            if (element.Readonly) flags += " Readonly";
            if (element.Extern) flags += " Extern";
            if (element.New) flags += " New";
            string body = "<h1>" + Encode(title) + "</h1>\n<p>" + Encode(flags) + "</p>\n";
            if (element.ReturnType != "")
                body += "<p>Returns: " + Encode(element.ReturnType) + "</p>\n";
            if (element.ParameterNames.Count > 0)
            {
                body += "<h2>Parameters</h2>\n<ul>\n";
                for (int i = 0; i < element.ParameterNames.Count; i++)
                {
                    // ParameterTypes is read at the same index as ParameterNames, so it must be at
                    // least as long.
                    body += "<li>" + Encode(element.ParameterTypes[i] + " " + element.ParameterNames[i]) + "</li>\n";
                }
                body += "</ul>\n";
            }
            if (element.FileIncluding != "")
                body += "<p>File: " + Encode(element.FileIncluding) + "</p>\n";
            // The Members heading and list are written even when Members is empty.
            body += "<h2>Members</h2>\n<ul>\n" + Links(element.Members) + "</ul>\n";
            // Each page is written before its members' pages; an element whose HtmlFileName
            // matches an earlier one replaces that file.
            File.WriteAllText(Path.Combine(outputFolder, element.HtmlFileName), Page(title, body));
            foreach (var member in element.Members)
            {
                WritePage(member);
            }
        }

        private string Links(List<DocElement> elements)
        {
            string links = "";
            foreach (var element in elements)
            {
                // The link text is the kind and full name, such as "Method Hello", which the tests
                // match exactly.
                links += "<li><a href=\"" + Encode(element.HtmlFileName) + "\">"
                    + Encode(element.DocElementType + " " + element.DocElementFullName) + "</a></li>\n";
            }
            return links;
        }

        private string Page(string title, string body)
        {
            // Only the title is encoded here; body is inserted as is because its callers already
            // encoded the text inside it.
            return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>" + Encode(title)
                + "</title>\n</head>\n<body>\n" + body + "</body>\n</html>\n";
        }

        private string Encode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }
    }
}
