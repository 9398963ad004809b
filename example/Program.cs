// Plays the code-generation host: builds a recipe, places one fragment on a RecipeSourceFile page
// for the language named on the command line, processes the page and prints what it generates.
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration;
using NationalInstruments.MeasurementStudio.Tools.Vision.CodeGeneration;

namespace VisionCodeGeneration.Example
{
    /// <summary>
    /// Renders a short loop that prints imagePath for each scale above threshold. Each helper
    /// returns text in the language of the page's formatter.
    /// </summary>
    public class InspectionFragment : VisionRecipeSourceFragment
    {
        protected override void LoadRecipe()
        {
            // The helpers that read values use the template picked here. Templates[0] throws
            // ArgumentOutOfRangeException if the recipe holds no template.
            this.SelectedTemplate = this.ConfigurationRecipe.Templates[0];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // For VB this is an empty string, so the same lines serve every language.
            string end = this.AddSemicolon();
            this.WriteLine(writer, "", this.GetDocumentationDelimiter() + "Generated into " + this.FileName);
            this.WriteLine(writer, "", this.DeclareVariable("const", "int", "threshold") + " = " + this.GetValueStr("threshold") + end);
            this.WriteLine(writer, "", this.DeclareVariable("", "string", "imagePath") + " = " + this.GetValueStr("imagePath") + end);
            this.WriteLine(writer, "", this.DeclareVariable("array", "double", "scales") + " = " + this.GetDoubleArrayStr("scales") + end);
            this.WriteLine(writer, "", this.DeclareVariable("array", "MeasurementType", "measurements") + " = " + this.GetMeasurementsArrayStr("measurements") + end);
            // In C# this ends at i < scales.Length. In VB a named bound becomes "To scales.Length
            // - 1".
            this.WriteLine(writer, "", this.AddForStatement("i", "0", "scales.Length", "1"));
            this.WriteLine(writer, "", this.AddOpenBracket());
            this.WriteLine(writer, "    ", this.AddIfStatement("scales" + this.CollectionBrackets("i") + " > threshold"));
            this.WriteLine(writer, "    ", this.AddOpenBracket());
            this.WriteLine(writer, "        ", "Console.WriteLine(imagePath)" + end);
            this.WriteLine(writer, "    ", this.AddCloseBracket("if"));
            this.WriteLine(writer, "", this.AddCloseBracket("for"));
        }

        private void WriteLine(HtmlTextWriter writer, string indent, string code)
        {
            // Some helpers give an empty string for VB, such as AddOpenBracket. Skipping those
            // keeps blank lines out of the output.
            if (code.Length > 0)
            {
                // TrimEnd removes the trailing space that some VB forms end with, such as "For i
                // As Integer = 0 To 9 ".
                writer.WriteLine(indent + code.TrimEnd());
            }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- VB|CSharp|Cpp");
                return 1;
            }
            // Matching ignores case, so "vb" or "csharp" works. Enum.Parse also accepts a number.
            // An unknown name throws ArgumentException, which ends the program unhandled.
            LanguageType language = (LanguageType) Enum.Parse(typeof(LanguageType), args[0], true);

            Template template = new Template();
            template["threshold"] = 3;
            template["imagePath"] = "parts.png";
            // Rendered in the invariant culture as {0.5, 1, 2.5}, whatever the machine's culture.
            template["scales"] = new[] { 0.5, 1, 2.5 };
            // Rendered as MeasurementType names by value, e.g. 0 as Area and 2 as CenterX.
            template["measurements"] = new[] { 0, 2, 3 };
            Recipe recipe = new Recipe();
            recipe.Templates.Add(template);

            RecipeSourceFile page = new RecipeSourceFile();
            // Every language other than VB and CSharp, which means Cpp, gets "cpp".
            page.FileName = "Inspection." + (language == LanguageType.VB ? "vb" : language == LanguageType.CSharp ? "cs" : "cpp");
            page.Formatter = new TemplateParameterFormatter(language);
            page.Recipe = recipe;
            // The fragment must sit on a RecipeSourceFile page. On any other page, reading
            // Formatter, FileName or ConfigurationRecipe throws InvalidOperationException.
            page.Controls.Add(new InspectionFragment());

            // ProcessRequest runs the whole page lifecycle, and the response writes the rendered
            // text into output.
            StringWriter output = new StringWriter();
            ((IHttpHandler) page).ProcessRequest(new HttpContext(new HttpRequest(page.FileName, "http://localhost/" + page.FileName, ""), new HttpResponse(output)));
            Console.Write(output.ToString());
            return 0;
        }
    }
}
