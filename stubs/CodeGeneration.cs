// Stand-in for the code-generation host framework, which cannot be had: only the members that
// VisionRecipeSourceFragment calls, and what a host needs to fill them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration
{
    public enum LanguageType
    {
        CSharp,
        VB,
        Cpp
    }

    /// <summary>
    /// Holds its parameter values by name.
    /// </summary>
    public class Template
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public object this[string name]
        {
            get
            {
                return this._parameters[name];
            }
            set
            {
                this._parameters[name] = value;
            }
        }
    }

    /// <summary>
    /// Holds its templates in order.
    /// </summary>
    public class Recipe
    {
        private readonly List<Template> _templates = new List<Template>();

        public List<Template> Templates
        {
            get
            {
                return this._templates;
            }
        }
    }

    public class TemplateParameterFormatter
    {
        private readonly LanguageType _language;

        public TemplateParameterFormatter(LanguageType language)
        {
            this._language = language;
        }

        public LanguageType Language
        {
            get
            {
                return this._language;
            }
        }

        public object GetParameter(Template template, string name)
        {
            return template[name];
        }

        /// <summary>
        /// Gives the value as source text for Language: a string quoted and escaped, a bool as the
        /// language's literal, anything else, numbers among them, in the invariant culture.
        /// </summary>
        public string FormatParameterValue(object value)
        {
            string text = value as string;
            if (text != null)
            {
                if (this._language == LanguageType.VB)
                {
                    return "\"" + text.Replace("\"", "\"\"") + "\"";
                }
                return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            if (value is bool)
            {
                bool flag = (bool) value;
                if (this._language == LanguageType.VB)
                {
                    return flag ? "True" : "False";
                }
                return flag ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The page that the host renders into one generated source file. The host sets FileName,
    /// Recipe and Formatter before it processes the page.
    /// </summary>
    public class RecipeSourceFile : System.Web.UI.Page
    {
        public string FileName { get; set; }

        public Recipe Recipe { get; set; }

        public TemplateParameterFormatter Formatter { get; set; }
    }
}
