/*
 * Builds a temporary source tree, checks how ProjectDirectory counts and parses it, then exercises
 * LineOfCode's token readers on short strings. The tree mixes comments, a string literal holding
 * two slashes, a partial class split across folders, a namespace on one line and files that must
 * not be read. The test asserts the resulting namespace, type and member tree in order.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace dotnetdoc.Tests
{
    public class SourceFileTests
    {
        [Fact]
        public void ProjectDirectoryReadsTypesMembersAndNamespacesOfEveryFile()
        {
            string source = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(source, "flat"));
            Directory.CreateDirectory(Path.Combine(source, "solid"));
            // The Url initializer contains two slashes inside quotes, which must not be taken as a
            // comment start.
            File.WriteAllText(Path.Combine(source, "Shape.cs"), @"namespace Shapes.Flat
{
    // The class that draws
    public class Shape
    {
        /// <summary>Edge count</summary>
        public int Sides; // edges
        public string Url = ""http://example"";
    }
    public enum Color { Red, Green }
    interface IDrawable
    {
        void Draw(int x, int y);
    }
}
namespace Shapes.Round { class Ball { } }
");
            // This partial class in a subfolder adds Scale to the same Shape, which the test
            // expects as Shape's third member under a single Shapes.Flat namespace.
            File.WriteAllText(Path.Combine(source, "flat", "Scale.cs"),
                "namespace Shapes.Flat { public partial class Shape { public void Scale(double f) { } } }");
            File.WriteAllText(Path.Combine(source, "solid", "Cube.cs"),
                "namespace Shapes.Solid{ public sealed class Cube { } //the class that ends it\n}");
            // The count of 3 expects neither the .txt file nor the upper-case .CS file to be read.
            File.WriteAllText(Path.Combine(source, "notes.txt"), "namespace Notes { class Note { } }");
            File.WriteAllText(Path.Combine(source, "Upper.CS"), "namespace Upper { class Loud { } }");

            ProjectDirectory projectDirectory = new ProjectDirectory(source);
            Assert.Equal(3, projectDirectory.GetSourceFileCount());
            List<DocElement> namespaces = projectDirectory.ParseCode();

            // Two namespaces come from Shape.cs and one from Cube.cs; Scale.cs adds no fourth.
            Assert.Equal(3, namespaces.Count);
            Assert.Equal("Shapes.Flat", namespaces[0].DocElementFullName);
            List<DocElement> types = namespaces[0].Members;
            Assert.Equal(3, types.Count);
            Assert.Equal(DocElement.Type.Class, types[0].DocElementType);
            Assert.Equal("Shape", types[0].DocElementFullName);
            Assert.Equal(DocElement.Modifier.Public, types[0].DocElementModifier);
            Assert.Equal(DocElement.Type.Enum, types[1].DocElementType);
            Assert.Equal("Color", types[1].DocElementFullName);
            Assert.Equal(DocElement.Type.Interface, types[2].DocElementType);
            Assert.Equal("IDrawable", types[2].DocElementFullName);

            List<DocElement> members = types[0].Members;
            Assert.Equal(3, members.Count);
            Assert.Equal("Sides", members[0].DocElementFullName);
            Assert.Equal("int", members[0].ReturnType);
            Assert.Equal("Url", members[1].DocElementFullName);
            Assert.Equal("string", members[1].ReturnType);
            Assert.Equal(DocElement.Type.Method, members[2].DocElementType);
            Assert.Equal("Scale", members[2].DocElementFullName);
            // Enum values Red and Green are not members.
            Assert.Empty(types[1].Members);
            Assert.Single(types[2].Members);
            Assert.Equal(DocElement.Type.Method, types[2].Members[0].DocElementType);
            Assert.Equal("Draw", types[2].Members[0].DocElementFullName);
            Assert.Equal("void", types[2].Members[0].ReturnType);

            Assert.Equal("Shapes.Round", namespaces[1].DocElementFullName);
            Assert.Equal("Ball", Assert.Single(namespaces[1].Members).DocElementFullName);
            Assert.Equal("Shapes.Solid", namespaces[2].DocElementFullName);
            // The trailing comment naming a class must not add a second type.
            Assert.Single(namespaces[2].Members);
            Assert.Equal("Cube", namespaces[2].Members[0].DocElementFullName);
            Assert.True(namespaces[2].Members[0].Sealed);
        }

        [Fact]
        public void LineOfCodeReadersSplitKeywordsLiteralsAndDelimiters()
        {
            LineOfCode classic = new LineOfCode("classic class Foo");
            // NextToken must return the standalone class, not the start of classic, and an empty
            // string once nothing more is found.
            Assert.Equal("class", classic.NextToken());
            Assert.Equal("", classic.NextToken());
            Assert.Equal("(", new LineOfCode("Go(int x)").NextToken());

            LineOfCode literal = new LineOfCode("\"say \\\"hi\\\"\";");
            // The literal with escaped quotes comes back whole, quotes included, with the
            // semicolon as the next token.
            Assert.Equal("\"say \\\"hi\\\"\"", literal.NextSingle());
            Assert.Equal(";", literal.NextSingle());

            LineOfCode brace = new LineOfCode("Foo{");
            // NextSingle splits a name from a brace with no space between them.
            Assert.Equal("Foo", brace.NextSingle());
            Assert.Equal("{", brace.NextSingle());
        }
    }
}
