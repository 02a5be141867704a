/*
 * Feeds single declaration signatures to DocElement.Parse and checks the kind, name, return type,
 * modifier flags and parameter lists it derives, covering methods, a constructor, a field, an
 * event and an enum.
 */
using Xunit;

namespace dotnetdoc.Tests
{
    public class DocElementTests
    {
        static DocElement Parse(string signature)
        {
            // Parse reads DocElementFullSignature, so the signature is set first.
            DocElement element = new DocElement();
            element.DocElementFullSignature = signature;
            element.Parse();
            return element;
        }

        [Fact]
        public void ParseReadsKindNameAndParameters()
        {
            DocElement add = Parse("public static int Add(int a, int b)");
            Assert.Equal(DocElement.Type.Method, add.DocElementType);
            Assert.Equal("Add", add.DocElementFullName);
            Assert.Equal("int", add.ReturnType);
            Assert.True(add.Static);
            Assert.Equal(DocElement.Modifier.Public, add.DocElementModifier);
            Assert.Equal(new string[] { "int", "int" }, add.ParameterTypes);
            Assert.Equal(new string[] { "a", "b" }, add.ParameterNames);

            // With no return type before the name, the signature is read as a constructor.
            DocElement shape = Parse("public Shape(string name, int count)");
            Assert.Equal(DocElement.Type.Constructor, shape.DocElementType);
            Assert.Equal("Shape", shape.DocElementFullName);
            Assert.Equal(new string[] { "string", "int" }, shape.ParameterTypes);
            Assert.Equal(new string[] { "name", "count" }, shape.ParameterNames);

            // ref and params stay with their types, and array brackets stay on the type, leaving
            // only the last word as the name.
            DocElement resize = Parse("public void Resize(ref int size, params string[] names)");
            Assert.Equal(new string[] { "ref int", "params string[]" }, resize.ParameterTypes);
            Assert.Equal(new string[] { "size", "names" }, resize.ParameterNames);

            DocElement area = Parse("public abstract double Area()");
            Assert.Equal(DocElement.Type.Method, area.DocElementType);
            Assert.Equal("Area", area.DocElementFullName);
            Assert.True(area.Abstract);
            // Empty parentheses must give empty lists rather than null, since Assert.Empty fails
            // on null.
            Assert.Empty(area.ParameterNames);
            Assert.Empty(area.ParameterTypes);

            // Two modifiers before the return type still leave string as the return type and
            // ToString as the name.
            DocElement text = Parse("public sealed override string ToString()");
            Assert.Equal("ToString", text.DocElementFullName);
            Assert.Equal("string", text.ReturnType);
            Assert.True(text.Sealed);

            // The initializer after = is dropped from the name, and a declaration without
            // parentheses is a field.
            DocElement sides = Parse("protected int sides = 3");
            Assert.Equal(DocElement.Type.Field, sides.DocElementType);
            Assert.Equal("sides", sides.DocElementFullName);
            Assert.Equal("int", sides.ReturnType);
            Assert.Equal(DocElement.Modifier.Protected, sides.DocElementModifier);

            // For an event the type after the event keyword is reported as ReturnType.
            DocElement changed = Parse("public event EventHandler Changed");
            Assert.Equal(DocElement.Type.Event, changed.DocElementType);
            Assert.Equal("Changed", changed.DocElementFullName);
            Assert.Equal("EventHandler", changed.ReturnType);

            DocElement color = Parse("public enum Color");
            Assert.Equal(DocElement.Type.Enum, color.DocElementType);
            Assert.Equal("Color", color.DocElementFullName);
        }
    }
}
