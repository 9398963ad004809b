/*
 * Test host that mimics the code-generation host. Host.Run wraps a control in a RecipeSourceFile
 * page with a one-template recipe and a formatter for the given language, processes the page
 * through IHttpHandler, and splits the response into lines. Fragment holds the lines that Generate
 * yields during ProcessRecipe and writes them out in Render.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration;
using NationalInstruments.MeasurementStudio.Tools.Vision.CodeGeneration;

namespace VisionCodeGeneration.Tests
{
    /// <summary>
    /// A fragment that picks the recipe's first template in LoadRecipe, collects the lines of
    /// Generate in ProcessRecipe and renders each followed by '\n'.
    /// </summary>
    public abstract class Fragment : VisionRecipeSourceFragment
    {
        /// <summary>
        /// Filled in ProcessRecipe and read in Render, so the lines only exist if ProcessRecipe
        /// runs before Render.
        /// </summary>
        private readonly List<string> _lines = new List<string>();

        protected override void LoadRecipe()
        {
            this.SelectedTemplate = this.ConfigurationRecipe.Templates[0];
        }

        protected override void ProcessRecipe()
        {
            // Generate is enumerated here, so each helper call in it runs during ProcessRecipe and
            // not when Render runs.
            this._lines.AddRange(this.Generate());
        }

        protected abstract IEnumerable<string> Generate();

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            foreach (string line in this._lines)
            {
                // Each line ends with '\n', which is why Run drops the last empty element after
                // the split.
                writer.Write(line + "\n");
            }
        }
    }

    public static class Host
    {
        /// <summary>
        /// Processes the page as the host does; returns the lines it wrote.
        /// </summary>
        public static string[] Run(System.Web.UI.Page page)
        {
            StringWriter writer = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("Recipe.aspx", "http://localhost/Recipe.aspx", ""), new HttpResponse(writer));
            ((IHttpHandler) page).ProcessRequest(context);

            // Output "a\nb\n" splits into "a", "b" and "", so removing the last element leaves
            // exactly the lines written; an empty fragment gives an empty array.
            List<string> lines = new List<string>(writer.ToString().Split('\n'));
            lines.RemoveAt(lines.Count - 1);
            return lines.ToArray();
        }

        public static string[] Run(System.Web.UI.Control control, LanguageType language, Template template)
        {
            Recipe recipe = new Recipe();
            // A null template is replaced with an empty one, so LoadRecipe's Templates[0] always
            // exists.
            recipe.Templates.Add(template ?? new Template());
            RecipeSourceFile page = new RecipeSourceFile();
            page.FileName = "Recipe.txt";
            page.Recipe = recipe;
            page.Formatter = new TemplateParameterFormatter(language);
            page.Controls.Add(control);
            return Run(page);
        }
    }
}
