/*
 * Command-line entry point: parses every source file under the first argument and writes HTML
 * pages to the second, printing the file count and the index path.
 */
using System;
using System.Collections.Generic;

namespace dotnetdoc
{
    class Program
    {
        public static int Main(string[] args)
        {
            // Extra arguments are ignored; fewer than two exit with code 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnetdoc <source folder> <output folder>");
                return 1;
            }
            ProjectDirectory projectDirectory = new ProjectDirectory(args[0]);
            Console.WriteLine(projectDirectory.GetSourceFileCount() + " .cs files found");
            List<DocElement> docElements = projectDirectory.ParseCode();
            HtmlWriter htmlWriter = new HtmlWriter(args[1]);
            Console.WriteLine(htmlWriter.Write(docElements));
            return 0;
        }
    }
}
