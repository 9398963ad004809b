/*
 * Tests of how a VisionRecipeSourceFragment is hosted. They check the order in which its lifecycle
 * methods run on a RecipeSourceFile page, that parameter reads go through the selected template
 * and the page's formatter, and the error raised when the fragment sits on a plain Page. Recorder
 * logs each step, Parameters reads values, and Reader runs a given property read during
 * LoadRecipe.
 */
using System;
using System.Collections.Generic;
using System.Web;
using NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration;
using NationalInstruments.MeasurementStudio.Tools.Vision.CodeGeneration;
using Xunit;

namespace VisionCodeGeneration.Tests
{
    public class HostingTests
    {
        private class Recorder : VisionRecipeSourceFragment
        {
            public readonly List<string> Steps = new List<string>();

            protected override void LoadRecipe()
            {
                this.Steps.Add("LoadRecipe " + this.FileName);
                // Picks the second template, so the ProcessRecipe step must report "second" if it
                // reads the selected template.
                this.SelectedTemplate = this.ConfigurationRecipe.Templates[1];
            }

            protected override void GetPrototype()
            {
                this.Steps.Add("GetPrototype");
            }

            protected override void ProcessRecipe()
            {
                this.Steps.Add("ProcessRecipe " + this.GetValueStr("name"));
            }
        }

        private class Parameters : Fragment
        {
            protected override IEnumerable<string> Generate()
            {
                yield return this.GetValue("count").GetType().Name;
                yield return this.GetValueStr("count");
                yield return this.GetValueStr("flag");
            }
        }

        private class Reader : VisionRecipeSourceFragment
        {
            /// <summary>
            /// Run during LoadRecipe so the property read happens while the page is processed and
            /// its exception reaches Host.Run.
            /// </summary>
            public Func<VisionRecipeSourceFragment, object> Read;

            protected override void LoadRecipe()
            {
                this.Read(this);
            }
        }

        [Fact]
        public void LoadRunsLoadRecipeThenGetPrototypeAndPreRenderRunsProcessRecipeOnTheTemplatePicked()
        {
            Recipe recipe = new Recipe();
            recipe.Templates.Add(new Template { ["name"] = "first" });
            recipe.Templates.Add(new Template { ["name"] = "second" });
            RecipeSourceFile page = new RecipeSourceFile { FileName = "Inspect.vb", Recipe = recipe, Formatter = new TemplateParameterFormatter(LanguageType.VB) };
            Recorder recorder = new Recorder();
            // The sibling is added after the recorder, so its Load runs later; it marks where the
            // fragment's Load phase ends.
            System.Web.UI.Control sibling = new System.Web.UI.Control();
            sibling.Load += (sender, e) => recorder.Steps.Add("sibling Load");
            page.Controls.Add(recorder);
            page.Controls.Add(sibling);

            Host.Run(page);

            // LoadRecipe and GetPrototype run before the sibling's Load, and ProcessRecipe runs
            // after it, with the value quoted by the VB formatter.
            Assert.Equal(new[] { "LoadRecipe Inspect.vb", "GetPrototype", "sibling Load", "ProcessRecipe \"second\"" }, recorder.Steps);
        }

        [Fact]
        public void GetValueAndGetValueStrReadTheSelectedTemplateThroughThePageFormatter()
        {
            Template template = new Template { ["count"] = 3, ["flag"] = true };

            // GetValue gives the stored Int32 as is, and GetValueStr formats it; the bool becomes
            // True in VB and true in C#.
            Assert.Equal(new[] { "Int32", "3", "True" }, Host.Run(new Parameters(), LanguageType.VB, template));
            Assert.Equal(new[] { "Int32", "3", "true" }, Host.Run(new Parameters(), LanguageType.CSharp, template));
        }

        [Fact]
        public void APageThatIsNotARecipeSourceFileGivesInvalidOperationException()
        {
            // Each of these three properties is expected to need a RecipeSourceFile page, so each
            // one is tried on a plain Page.
            Func<VisionRecipeSourceFragment, object>[] reads = { f => f.Formatter, f => f.FileName, f => f.ConfigurationRecipe };
            foreach (Func<VisionRecipeSourceFragment, object> read in reads)
            {
                System.Web.UI.Page page = new System.Web.UI.Page();
                page.Controls.Add(new Reader { Read = read });

                // Page.ProcessRequest wraps an exception thrown during its lifecycle in
                // HttpUnhandledException, so the real error is checked as the InnerException.
                HttpUnhandledException thrown = Assert.Throws<HttpUnhandledException>(() => Host.Run(page));

                InvalidOperationException inner = Assert.IsType<InvalidOperationException>(thrown.InnerException);
                Assert.Equal("The control must be placed on a RecipeSourceFile page.", inner.Message);
            }
        }
    }
}
