/*
 * Runs Program.Main end to end: one test writes a small source file, runs Main and walks links
 * from index.html down to a method page; the other checks the usage path with no arguments.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace dotnetdoc.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Returns the page that the link titled linkText on page points to.
        /// </summary>
        static string Follow(string folder, string page, string linkText)
        {
            // The link must point at a file named doc followed by digits and carry exactly
            // linkText, escaped so it matches literally; the captured file name is returned for
            // the next hop.
            string html = File.ReadAllText(Path.Combine(folder, page));
            Match link = Regex.Match(html, "<a href=\"(doc\\d+\\.html)\">" + Regex.Escape(linkText) + "</a>");
            Assert.True(link.Success, linkText + " is not linked from " + page);
            return link.Groups[1].Value;
        }

        [Fact]
        public void MainWritesPagesLinkedFromIndexDownToAMethod()
        {
            string source = Directory.CreateTempSubdirectory().FullName;
            // The out folder does not exist yet, so Write has to create it.
            string output = Path.Combine(Directory.CreateTempSubdirectory().FullName, "out");
            File.WriteAllText(Path.Combine(source, "Greeter.cs"),
                "namespace Demo\n{\n    public class Greeter\n    {\n"
                + "        public List<string> Hello(string name)\n        {\n            return null;\n        }\n    }\n}\n");

            Assert.Equal(0, Program.Main(new string[] { source, output }));

            string page = Follow(output, "index.html", "Namespace Demo");
            page = Follow(output, page, "Class Greeter");
            page = Follow(output, page, "Method Hello");
            // The return type is HTML-encoded, List<string> becoming List&lt;string&gt;.
            Assert.Contains("<p>Returns: List&lt;string&gt;</p>", File.ReadAllText(Path.Combine(output, page)));
        }

        [Fact]
        public void MainWithoutArgumentsPrintsUsageAndReturnsOne()
        {
            TextWriter output = Console.Out;
            TextWriter error = Console.Error;
            StringWriter capturedOutput = new StringWriter();
            StringWriter capturedError = new StringWriter();
            Console.SetOut(capturedOutput);
            Console.SetError(capturedError);
            try
            {
                Assert.Equal(1, Program.Main(new string[0]));
            }
            finally
            {
                // Restoring in finally keeps later tests from writing to the captured writers even
                // if the assertion fails.
                Console.SetOut(output);
                Console.SetError(error);
            }
            // Standard output stays empty because Main returns before printing the file count.
            Assert.Equal("", capturedOutput.ToString());
            Assert.StartsWith("usage: dotnetdoc", capturedError.ToString());
        }
    }
}
