/*
 * xUnit tests that run small fragments through Host.Run in a chosen language and compare what each
 * VisionRecipeSourceFragment helper returns with the expected text. Each nested fragment yields
 * one string per helper call, and the expected arrays list the results in that same order. Two
 * checks run through RunInGermanCulture, where the decimal separator is a comma, to show that
 * numbers still come out with a point. Declarations compares its C# and Cpp output with the same
 * cStyle array.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration;
using Xunit;

namespace VisionCodeGeneration.Tests
{
    public class HelperTests
    {
        private class Arrays : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                yield return this.GetDoubleArrayStr("doubles");
                yield return this.GetByteArrayStr("bytes");
                yield return this.GetIntArrayStr("ints");
                yield return this.GetUintArrayStr("uints");
                yield return this.GetDoubleArrayStr("empty");
                // The last three byte buffers show how bytes are grouped at zero into string
                // literals; the expected strings sit in the assertion below.
                yield return this.GetStringArrayStr("ab0c");
                yield return this.GetStringArrayStr("a0");
                yield return this.GetStringArrayStr("a");
            }
        }

        private class Enums : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                // The number is read as a position in the enum's declared order: index 1 of
                // ImageType is Grayscale16, and index 3 of MeasurementType is CenterY.
                yield return this.GetEnumValueName("ImageType", "1");
                yield return this.GetEnumValueName("MeasurementType", "3");
                // ColorMode is not one of the enums that are searched, so the expected result is
                // the raw "2".
                yield return this.GetEnumValueName("ColorMode", "2");
                yield return this.GetMeasurementsArrayStr("measurements");
                yield return this.GetEnumArrayStr("images", "ImageType");
            }
        }

        private class ControlFlow : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                // In VB each operator is swapped for its keyword (== to =, && to And, != to <>, ||
                // to Or, ^ to Xor), while C# keeps the text as written.
                yield return this.AddIfStatement("a == b && c != d || e ^ f");
                yield return this.AddElseIfStatement("x == 1");
                yield return this.AddElse();
                yield return this.AddTernaryOperator("a != b", "1", "2");
                // VB's To is inclusive, so the literal end 10 becomes 9; the non-literal end
                // "count" on the next line becomes "count - 1" instead.
                yield return this.AddForStatement("i", "0", "10", "1");
                // A step of 2 gives "Step 2" in VB and "i += 2" in C#; a step of 1 gives ++i in C#
                // and no Step clause in VB.
                yield return this.AddForStatement("i", "0", "count", "2");
                yield return this.AddForEachStatement("int", "v", "values");
                yield return this.AddSwitch("mode");
                // A case of type string is quoted, int is left bare, and the type "other" is
                // expected to give the default label.
                yield return this.AddCase("on", "string");
                yield return this.AddCase("3", "int");
                yield return this.AddCase("x", "other");
                // AddCaseBreak, AddOpenBracket and AddCloseBracket("while") are expected to be
                // empty in VB, and only the FOR close gives "Next" there.
                yield return this.AddCaseBreak();
                yield return this.AddOpenBracket();
                yield return this.AddCloseBracket("FOR");
                yield return this.AddCloseBracket("while");
            }
        }

        private class Declarations : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                yield return this.DeclareVariable("", "int", "n");
                yield return this.DeclareVariable("array", "double", "d");
                yield return this.DeclareVariable("CONST", "int", "k");
                yield return this.DeclareVariable("new", "VisionImage", "image");
                // "Public Static" becomes "Public Shared" in VB and is kept as is in C#, but a
                // lone "static" is expected to give "INVALID SPECIFIER" in both.
                yield return this.DeclareVariable("Public Static", "bool", "b");
                yield return this.DeclareVariable("static", "int", "x");
                yield return this.FormatType("List<int>");
                yield return this.CastVariable("char", "c");
                yield return this.CastVariable("uint", "v");
                yield return this.AddCollection("float");
                yield return this.AddUsingImage("image", this.GetEnumValueName("ImageType", "0"), "3");
                // In VB the concatenation is just "Nothing", which shows that AddOut and
                // AddSemicolon are empty there; C# gives "out null;".
                yield return this.AddOut() + this.AddNull() + this.AddSemicolon();
                yield return this.CollectionBrackets("i");
                // The expected results are False for "0" and True for an empty string.
                yield return this.IntToBoolStr("0") + " " + this.IntToBoolStr("");
                yield return this.Floor();
                yield return this.GetDocumentationDelimiter();
            }
        }

        private class Expressions : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                yield return this.Bitwise("a", "&", "b");
                yield return this.Bitwise("a", "Or", "b");
                yield return this.Bitwise("a", "<<", "2");
                // "+" is not a bitwise operator, so the expected result is "INVALID OPERATOR";
                // "Or" on the line above is accepted and becomes "|" in C#.
                yield return this.Bitwise("a", "+", "b");
                // Traced from the two calls: a first argument of 1 gives RotationInvariant and 0
                // gives ShiftInvariant, a second of 1 adds ScaleInvariant, and a third of 1 adds
                // OcclusionInvariant.
                yield return this.AddGeometricMatchingMode("1", "0", "1");
                yield return this.AddGeometricMatchingMode("0", "1", "0");
                yield return this.GetCenterPoint("10", "20", "30", "40");
                // Changing the last argument from 40 to 41 moves the first coordinate from 40 to
                // 40.5, and the C# run under de-DE still prints it with a point.
                yield return this.GetCenterPoint("10", "20", "30", "41");
            }
        }

        [Fact]
        public void ArrayInitializersKeepTheInvariantCultureAndSplitByteBuffersAtZero()
        {
            // Each key matches a name that Arrays reads, and each value is typed to fit its
            // helper: double, byte, int or uint arrays.
            Template template = new Template
            {
                ["doubles"] = new[] { 1.5, 2, -0.25 },
                ["bytes"] = new byte[] { 0, 255 },
                ["ints"] = new[] { -1, 2 },
                ["uints"] = new uint[] { 4000000000 },
                ["empty"] = new double[0],
                ["ab0c"] = new byte[] { (byte) 'a', (byte) 'b', 0, (byte) 'c' },
                ["a0"] = new byte[] { (byte) 'a', 0 },
                ["a"] = new byte[] { (byte) 'a' },
            };
            // The uint 4000000000, which is larger than int.MaxValue, is kept whole, and an empty
            // double array gives "{}".
            Assert.Equal(
                new[] { "{1.5, 2, -0.25}", "{0, 255}", "{-1, 2}", "{4000000000}", "{}", "{\"ab\", \"c\"}", "{\"a\", \"\"}", "{\"\"}" },
                RunInGermanCulture(new Arrays(), template));
        }

        [Fact]
        public void EnumValuesAreNamedByTheirVisionTypeOrLeftRaw()
        {
            // measurements {0, 2} name MeasurementType.Area and CenterX, and images {3, 0} name
            // ImageType.Color and Grayscale8.
            Template template = new Template { ["measurements"] = new[] { 0, 2 }, ["images"] = new[] { 3, 0 } };

            Assert.Equal(
                new[] { "ImageType.Grayscale16", "MeasurementType.CenterY", "2", "{MeasurementType.Area, MeasurementType.CenterX}", "{ImageType.Color, ImageType.Grayscale8}" },
                Host.Run(new Enums(), LanguageType.VB, template));
        }

        [Fact]
        public void ControlFlowFollowsTheLanguage()
        {
            // A null template makes Host.Run add an empty one, since none of these helpers reads a
            // parameter.
            Assert.Equal(
                new[]
                {
                    "If a = b And c <> d Or e Xor f Then ", "ElseIf x = 1 Then ", "Else", "IIf(a <> b, 1, 2)",
                    "For i As Integer = 0 To 9 ", "For i As Integer = 0 To count - 1 Step 2", "For Each v As Integer In values",
                    "Select Case mode", "Case \"on\"", "Case 3", "Case Else", "", "", "Next", "",
                },
                Host.Run(new ControlFlow(), LanguageType.VB, null));
            Assert.Equal(
                new[]
                {
                    "if (a == b && c != d || e ^ f)", "else if (x == 1)", "else", "a != b ? 1 : 2",
                    "for(int i = 0; i < 10; ++i)", "for(int i = 0; i < count; i += 2)", "foreach(int v in values)",
                    "switch (mode)", "case \"on\":", "case 3:", "default:", "break", "{", "}", "}",
                },
                Host.Run(new ControlFlow(), LanguageType.CSharp, null));
        }

        [Fact]
        public void DeclarationsAndTypesFollowTheLanguage()
        {
            Assert.Equal(
                new[]
                {
                    "Dim n As Integer", "Dim d() As double", "Const k As Integer", "Dim image As New VisionImage",
                    "Public Shared b As Boolean", "INVALID SPECIFIER", "List(Of Integer)", "ChrW(c)", "CType(v, UInteger)",
                    "Collection(Of Single)", "Using image As New VisionImage(ImageType.Grayscale8, 3)", "Nothing", "(i)",
                    "False True", "Decimal.Floor", "'",
                },
                Host.Run(new Declarations(), LanguageType.VB, null));
            // C# and Cpp share this array, so the C# and C++ output of these helpers must stay
            // identical.
            string[] cStyle =
            {
                "int n", "double[] d", "int k", "VisionImage image = new VisionImage",
                "Public Static bool b", "INVALID SPECIFIER", "List<int>", "(char)c", "(uint)v",
                "Collection<float>", "using (VisionImage image = new VisionImage(ImageType.Grayscale8, 3))", "out null;", "[i]",
                "false true", "Math.Floor", "// ",
            };
            Assert.Equal(cStyle, Host.Run(new Declarations(), LanguageType.CSharp, null));
            Assert.Equal(cStyle, Host.Run(new Declarations(), LanguageType.Cpp, null));
        }

        [Fact]
        public void ExpressionsFollowTheLanguage()
        {
            Assert.Equal(
                new[]
                {
                    "a And b", "a Or b", "a << 2", "INVALID OPERATOR",
                    "GeometricMatchModes.RotationInvariant Or GeometricMatchModes.OcclusionInvariant",
                    "GeometricMatchModes.ShiftInvariant Or GeometricMatchModes.ScaleInvariant", "40, 25", "40.5, 25",
                },
                Host.Run(new Expressions(), LanguageType.VB, null));
            Assert.Equal(
                new[]
                {
                    "a & b", "a | b", "a << 2", "INVALID OPERATOR",
                    "GeometricMatchModes.RotationInvariant | GeometricMatchModes.OcclusionInvariant",
                    "GeometricMatchModes.ShiftInvariant | GeometricMatchModes.ScaleInvariant", "40, 25", "40.5, 25",
                },
                RunInGermanCulture(new Expressions(), null));
        }

        /// <summary>
        /// Runs the fragment as C# under de-DE, whose decimal separator is a comma.
        /// </summary>
        private static string[] RunInGermanCulture(Fragment fragment, Template template)
        {
            // The old culture is saved so that the finally block can restore it, even if Run
            // throws, and de-DE does not carry over into other tests on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                return Host.Run(fragment, LanguageType.CSharp, template);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
