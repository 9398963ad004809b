/*
 * Builds the text of generated Visual Basic or C-style source code for a web user control that
 * renders a code recipe, so that one template can produce either language. The control gets its
 * recipe, parameter formatter and file name from the host page, which must be a RecipeSourceFile.
 * It reads parameter values from whichever template is currently selected. Most helpers test only
 * whether the formatter's language is VB; every other language, including Cpp, gets the C# form. A
 * small resource class supplies the error message for a wrong host page, and an assembly-info
 * class checks whether the clock lies inside a fixed date window.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace NationalInstruments.MeasurementStudio.Tools.Vision.CodeGeneration
{
    /// <summary>
    /// Subclasses override the three virtual recipe steps, and their markup calls the protected
    /// helpers to write language-specific statements. Every helper that reads Formatter throws
    /// InvalidOperationException when the control is not hosted on a RecipeSourceFile page.
    /// </summary>
    public class VisionRecipeSourceFragment : System.Web.UI.UserControl
    {
        /// <summary>
        /// Template whose parameters GetValue and the array helpers read; it stays null until a
        /// caller assigns SelectedTemplate.
        /// </summary>
        private NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.Template _selectedTemplate;

        public VisionRecipeSourceFragment()
        {
            this._selectedTemplate = null;
        }

        /// <summary>
        /// Runs LoadRecipe and then GetPrototype during Load, after the base handlers.
        /// ProcessRecipe runs later at PreRender, so it can rely on both Load steps having finished
        /// for every control on the page.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.LoadRecipe();
            this.GetPrototype();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            this.ProcessRecipe();
        }

        /// <summary>
        /// Turns an integer string into "Type.Member" text by finding the enum type by name. It
        /// tries the NationalInstruments.Vision namespace in VisionImage's assembly, then
        /// NationalInstruments.Vision.Analysis in MatchPatternOptions' assembly, then
        /// NationalInstruments.Vision.WindowsForms in VisionImage's assembly.
        /// </summary>
        protected string GetEnumValueName(string enumType, string value)
        {
            Type type = typeof(NationalInstruments.Vision.VisionImage).Assembly.GetType($"NationalInstruments.Vision.{enumType}");
            if (type == null)
            {
                type = typeof(NationalInstruments.Vision.Analysis.MatchPatternOptions).Assembly.GetType($"NationalInstruments.Vision.Analysis.{enumType}");
                if (type == null)
                {
                    type = typeof(NationalInstruments.Vision.VisionImage).Assembly.GetType($"NationalInstruments.Vision.WindowsForms.{enumType}");
                    if (type == null)
                    {
                        // If no namespace holds the type, the raw value goes out unchanged, so an
                        // unknown enum name still yields the bare number in the generated code.
                        return value;
                    }
                }
            }
            // value must be integer text, because int.Parse throws otherwise. If enumType "E" is
            // found and value "2" matches member "B", the result is "E.B".
            return $"{enumType}.{Enum.GetName(type, int.Parse(value))}";
        }

        /// <summary>
        /// Reads one named parameter from the currently selected template through the host page's
        /// formatter, so SelectedTemplate must be set before any GetValue-based helper runs.
        /// </summary>
        protected object GetValue(string param)
        {
            return this.Formatter.GetParameter(this.SelectedTemplate, param);
        }

        protected string GetValueStr(string param)
        {
            return this.Formatter.FormatParameterValue(this.GetValue(param));
        }

        /// <summary>
        /// Maps the flag text to a boolean literal in the target language's casing. Only the exact
        /// string "0" gives false; any other text, including "" or "00", gives true.
        /// </summary>
        protected string IntToBoolStr(string param)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return (param == "0") ? "False" : "True";
            }
            else
            {
                return (param == "0") ? "false" : "true";
            }
        }

        /// <summary>
        /// Wraps an index in parentheses for VB and square brackets otherwise, so "3" becomes "(3)"
        /// or "[3]".
        /// </summary>
        protected string CollectionBrackets(string param)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return $"({param})";
            }
            else
            {
                return $"[{param}]";
            }
        }

        /// <summary>
        /// Casts the parameter to double[], so the template must hold exactly that array type or
        /// the cast throws. InvariantCulture keeps '.' as the decimal separator: {1.5, 2} gives
        /// "{1.5, 2}", and an empty array gives "{}". The same brace form is used for both
        /// languages.
        /// </summary>
        protected string GetDoubleArrayStr(string param)
        {
            double[] numArray = (double[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < numArray.Length; i++)
            {
                builder.Append(string.Format(CultureInfo.InvariantCulture, "{0}", numArray[i]));
                // Adds a separator after every element except the last, so no trailing comma is
                // written.
                if (i < (numArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Does the same as GetDoubleArrayStr for a byte[] parameter, writing each byte as a
        /// decimal number.
        /// </summary>
        protected string GetByteArrayStr(string param)
        {
            byte[] bArray = (byte[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < bArray.Length; i++)
            {
                builder.Append(string.Format(CultureInfo.InvariantCulture, "{0}", bArray[i]));
                if (i < (bArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Reads a byte[] in which zero bytes separate strings and writes a quoted string array,
        /// copying each nonzero byte as one ASCII character.
        /// </summary>
        protected string GetStringArrayStr(string param)
        {
            byte[] bArray = (byte[]) this.GetValue(param);
            int index = 0;
            StringBuilder builder = new StringBuilder("{\"");
            // An array of zero or one byte yields a single empty string, "{\"\"}", whatever that
            // byte holds.
            if (bArray.Length <= 1)
            {
                builder.Append("\"}");
                return builder.ToString();
            }
            else
            {
                // Each zero byte closes the current quoted string and opens the next. Bytes
                // 'a','b',0,'c',0 trace to {"ab", "c", ""}: the final zero still opens a string,
                // which the closing quote then ends empty.
                for (index = 0; index < bArray.Length; index++)
                {
                    if (bArray[index] != 0)
                    {
                        builder.Append(Encoding.ASCII.GetChars(bArray, index, 1));
                    }
                    else
                    {
                        builder.Append("\", \"");
                    }
                }
                builder.Append("\"}");
                return builder.ToString();
            }
        }

        /// <summary>
        /// Writes an int[] parameter as a brace list, with the same separator rule and invariant
        /// formatting as the double version.
        /// </summary>
        protected string GetIntArrayStr(string param)
        {
            int[] numArray = (int[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < numArray.Length; i++)
            {
                builder.Append(string.Format(CultureInfo.InvariantCulture, "{0}", numArray[i]));
                if (i < (numArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Writes a uint[] parameter as a brace list in the same way.
        /// </summary>
        protected string GetUintArrayStr(string param)
        {
            uint[] numArray = (uint[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < numArray.Length; i++)
            {
                builder.Append(string.Format(CultureInfo.InvariantCulture, "{0}", numArray[i]));
                if (i < (numArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Writes an int[] parameter as a list of MeasurementType member names, one
        /// GetEnumValueName lookup per element. It is the same as GetEnumArrayStr with the enum
        /// name fixed.
        /// </summary>
        protected string GetMeasurementsArrayStr(string param)
        {
            int[] numArray = (int[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < numArray.Length; i++)
            {
                builder.Append(this.GetEnumValueName("MeasurementType", string.Format(CultureInfo.InvariantCulture, "{0}", numArray[i])));
                if (i < (numArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Writes an int[] parameter as a list of qualified enum member names of enumType. Any
        /// element whose type lookup fails stays a plain number.
        /// </summary>
        protected string GetEnumArrayStr(string param, string enumType)
        {
            int[] numArray = (int[]) this.GetValue(param);
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < numArray.Length; i++)
            {
                builder.Append(this.GetEnumValueName(enumType, string.Format(CultureInfo.InvariantCulture, "{0}", numArray[i])));
                if (i < (numArray.Length - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Returns the C# "out " modifier with its trailing space. VB passes by reference without a
        /// call-site keyword, so it gets an empty string.
        /// </summary>
        protected string AddOut()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "";
            }
            else
            {
                return "out ";
            }
        }

        protected string AddSemicolon()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "";
            }
            else
            {
                return ";";
            }
        }

        /// <summary>
        /// Returns the null literal of the target language.
        /// </summary>
        protected string AddNull()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "Nothing";
            }
            else
            {
                return "null";
            }
        }

        /// <summary>
        /// VB blocks need no opening token, so only C-style output gets "{". The matching closer
        /// comes from AddCloseBracket called with the block kind.
        /// </summary>
        protected string AddOpenBracket()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "";
            }
            else
            {
                return "{";
            }
        }

        /// <summary>
        /// For C-style output every kind closes with "}". For VB the kind is matched
        /// case-insensitively to its end keyword, and an unknown kind gives an empty string, which
        /// leaves the VB block unclosed.
        /// </summary>
        protected string AddCloseBracket(string type)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                switch (type.ToLower())
                {
                    case "for":
                        return "Next";

                    case "function":
                        return "End Function";

                    case "if":
                        return "End If";

                    case "sub":
                        return "End Sub";

                    case "switch":
                        return "End Select";

                    case "using":
                        return "End Using";
                }
                return "";
            }
            else
            {
                return "}";
            }
        }

        /// <summary>
        /// Converts C# type names to VB names. Only int, uint, float and bool are renamed,
        /// case-insensitively; any other name passes through unchanged.
        /// </summary>
        protected string FormatType(string type)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (type.ToLower() == "int")
                {
                    return "Integer";
                }
                else if (type.ToLower() == "uint")
                {
                    return "UInteger";
                }
                else if (type.ToLower() == "float")
                {
                    return "Single";
                }
                else if (type.ToLower() == "bool")
                {
                    return "Boolean";
                }
                else if ((type.ToLower().IndexOf("list<") >= 0) || (type.ToLower().IndexOf("collection<") >= 0))
                {
                    int open = type.IndexOf("<");
                    int close = type.IndexOf(">");
                    return $"{type.Substring(0, open)}(Of {this.FormatType(type.Substring(open + 1, (close - open) - 1))})";
                }
                else
                {
                    return type;
                }
            }
            else
            {
                return type;
            }
        }

        /// <summary>
        /// Writes a cast expression. For VB, exactly "char" (case-sensitive) uses ChrW; any other
        /// type, including "Char", uses CType with the VB type name. C-style output writes
        /// "(type)variable".
        /// </summary>
        protected string CastVariable(string type, string variable)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (string.Compare(type, "char") != 0)
                {
                    return $"CType({variable}, {this.FormatType(type)})";
                }
                else
                {
                    return $"ChrW({variable})";
                }
            }
            else
            {
                return $"({this.FormatType(type)}){variable}";
            }
        }

        /// <summary>
        /// Names a generic Collection of the converted element type in the target language's
        /// generic syntax.
        /// </summary>
        protected string AddCollection(string type)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return $"Collection(Of {this.FormatType(type)})";
            }
            else
            {
                return $"Collection<{this.FormatType(type)}>";
            }
        }

        /// <summary>
        /// Writes a declaration without its terminator or initializer. Recognised specifiers,
        /// matched case-insensitively, are "", "array", "const", "new" and "public static"; any
        /// other specifier gives the literal text "INVALID SPECIFIER".
        /// </summary>
        protected string DeclareVariable(string specifier, string type, string variableName)
        {
            string result;
            string formattedType = this.FormatType(type);
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                string lowerSpecifier = specifier.ToLower();
                if (lowerSpecifier != null)
                {
                    if (lowerSpecifier == "")
                    {
                        return $"Dim {variableName} As {formattedType}";
                    }
                    else if (lowerSpecifier == "array")
                    {
                        return $"Dim {variableName}() As {formattedType}";
                    }
                    else if (lowerSpecifier == "const")
                    {
                        return $"Const {variableName} As {formattedType}";
                    }
                    else if (lowerSpecifier == "new")
                    {
                        // For VB, "new" gives "Dim x As New T", so the object is built as part of
                        // the declaration.
                        return $"Dim {variableName} As New {formattedType}";
                    }
                    else if (lowerSpecifier == "public static")
                    {
                        return $"Public Shared {variableName} As {formattedType}";
                    }
                }
                result = "INVALID SPECIFIER";
            }
            else
            {
                string lowerSpecifier = specifier.ToLower();
                if (lowerSpecifier != null)
                {
                    if (lowerSpecifier == "array")
                    {
                        return $"{formattedType}[] {variableName}";
                    }
                    else if ((lowerSpecifier == "") || (lowerSpecifier == "const"))
                    {
                        return $"{formattedType} {variableName}";
                    }
                    else if (lowerSpecifier == "new")
                    {
                        // In C-style output, "new" ends at "= new T", so any constructor arguments
                        // or parentheses are left to the surrounding template text.
                        return $"{formattedType} {variableName} = new {formattedType}";
                    }
                    else if (lowerSpecifier == "public static")
                    {
                        // The specifier text is written back with the caller's original casing,
                        // not the lowered copy used for matching.
                        return $"{specifier} {formattedType} {variableName}";
                    }
                }
                result = "INVALID SPECIFIER";
            }
            return result;
        }

        /// <summary>
        /// Opens a using block that creates a VisionImage from the given type and border-size
        /// expressions. The block needs AddCloseBracket("using") to close it, which gives "End
        /// Using" in VB and "}" in C-style output.
        /// </summary>
        protected string AddUsingImage(string imageName, string imageType, string borderSize)
        {
            string str;
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                str = $"Using {imageName} As New VisionImage({imageType}, {borderSize})";
            }
            else
            {
                str = $"using (VisionImage {imageName} = new VisionImage({imageType}, {borderSize}))";
            }
            return str;
        }

        /// <summary>
        /// Writes a loop header that counts from startValue up to, but not including, endBefore.
        /// </summary>
        protected string AddForStatement(string iterator, string startValue, string endBefore, string step)
        {
            StringBuilder builder = new StringBuilder();
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                // VB's For ... To bound is inclusive, so the exclusive end must be lowered by one.
                builder.AppendFormat("For {0} As Integer = {1} To ", iterator, startValue);
                try
                {
                    // A numeric end is lowered right away, so "10" gives "To 9". Any text that
                    // fails to parse, such as "n", falls to the catch and is written as "n - 1".
                    int last = int.Parse(endBefore);
                    last--;
                    builder.AppendFormat("{0} ", last);
                }
                catch (Exception)
                {
                    builder.AppendFormat("{0} - 1 ", endBefore);
                }
                // A step of exactly "1" is left out; any other text, including "+1", is written as
                // an explicit Step clause.
                if (step != "1")
                {
                    builder.AppendFormat("Step {0}", step);
                }
            }
            else
            {
                // Example: iterator "i", start "0", end "10", step "1" gives "for(int i = 0; i <
                // 10; ++i)", and step "2" gives "i += 2)" instead.
                builder.AppendFormat("for(int {0} = {1}; {0} < {2}; ", iterator, startValue, endBefore);
                if (step != "1")
                {
                    builder.AppendFormat("{0} += {1})", iterator, step);
                }
                else
                {
                    builder.AppendFormat("++{0})", iterator);
                }
            }
            return builder.ToString();
        }

        protected string AddForEachStatement(string type, string variable, string collection)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return $"For Each {variable} As {this.FormatType(type)} In {collection}";
            }
            else
            {
                return $"foreach({this.FormatType(type)} {variable} in {collection})";
            }
        }

        /// <summary>
        /// Writes an if header. For VB, C-style operators are swapped by plain text replacement, so
        /// "a == b &amp;&amp; c != d" becomes "If a = b And c &lt;&gt; d Then ", trailing space
        /// included.
        /// </summary>
        protected string AddIfStatement(string condition)
        {
            string str;
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (condition.ToLower().IndexOf("==") >= 0)
                {
                    // "==" is replaced before "!=", and since "!=" holds only one '=', the first
                    // replacement leaves it intact for its own step.
                    condition = condition.Replace("==", "=");
                }
                if (condition.ToLower().IndexOf("!=") >= 0)
                {
                    condition = condition.Replace("!=", "<>");
                }
                if (condition.ToLower().IndexOf("&&") >= 0)
                {
                    condition = condition.Replace("&&", "And");
                }
                if (condition.ToLower().IndexOf("||") >= 0)
                {
                    condition = condition.Replace("||", "Or");
                }
                if (condition.ToLower().IndexOf("^") >= 0)
                {
                    condition = condition.Replace("^", "Xor");
                }
                str = $"If {condition} Then ";
            }
            else
            {
                str = $"if ({condition})";
            }
            return str;
        }

        /// <summary>
        /// Writes an else-if header with the same operator conversion as AddIfStatement, and the
        /// same trailing space after Then.
        /// </summary>
        protected string AddElseIfStatement(string condition)
        {
            string str;
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (condition.ToLower().IndexOf("==") >= 0)
                {
                    condition = condition.Replace("==", "=");
                }
                if (condition.ToLower().IndexOf("!=") >= 0)
                {
                    condition = condition.Replace("!=", "<>");
                }
                if (condition.ToLower().IndexOf("&&") >= 0)
                {
                    condition = condition.Replace("&&", "And");
                }
                if (condition.ToLower().IndexOf("||") >= 0)
                {
                    condition = condition.Replace("||", "Or");
                }
                if (condition.ToLower().IndexOf("^") >= 0)
                {
                    condition = condition.Replace("^", "Xor");
                }
                str = $"ElseIf {condition} Then ";
            }
            else
            {
                str = $"else if ({condition})";
            }
            return str;
        }

        protected string AddElse()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "Else";
            }
            else
            {
                return "else";
            }
        }

        protected string AddSwitch(string param)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return $"Select Case {param}";
            }
            else
            {
                return $"switch ({param})";
            }
        }

        /// <summary>
        /// Writes a case label. "string" quotes the value and "int" writes it as it is, both
        /// matched case-insensitively. Any other type gives the default branch and ignores param.
        /// </summary>
        protected string AddCase(string param, string type)
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (type.ToLower() == "string")
                {
                    return $"Case \"{param}\"";
                }
                else if (type.ToLower() == "int")
                {
                    return $"Case {param}";
                }
                else
                {
                    return "Case Else";
                }
            }
            else if (type.ToLower() == "string")
            {
                return $"case \"{param}\":";
            }
            else if (type.ToLower() == "int")
            {
                return $"case {param}:";
            }
            else
            {
                return "default:";
            }
        }

        /// <summary>
        /// Returns the break keyword for C-style output and nothing for VB, whose Case blocks do
        /// not fall through. No semicolon is included.
        /// </summary>
        protected string AddCaseBreak()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "";
            }
            else
            {
                return "break";
            }
        }

        /// <summary>
        /// Names the floor function to call in the generated code for each language.
        /// </summary>
        protected string Floor()
        {
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                return "Decimal.Floor";
            }
            else
            {
                return "Math.Floor";
            }
        }

        protected string NoOp()
        {
            return "";
        }

        /// <summary>
        /// Writes a bitwise expression. Operators are accepted as symbols or as words,
        /// case-insensitively. VB maps them to And, Or, Xor and Not; C-style output maps them to
        /// symbols. Shifts pass through unchanged, and any other operator gives the literal text
        /// "INVALID OPERATOR".
        /// </summary>
        protected string Bitwise(string left, string op, string right)
        {
            string str;
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                string lowerOp = op.ToLower();
                if (lowerOp != null)
                {
                    if ((lowerOp == "&") || (lowerOp == "and"))
                    {
                        str = $"{left} And {right}";
                    }
                    else if ((lowerOp == "|") || (lowerOp == "or"))
                    {
                        str = $"{left} Or {right}";
                    }
                    else if ((lowerOp == "^") || (lowerOp == "xor"))
                    {
                        str = $"{left} Xor {right}";
                    }
                    else if ((lowerOp == "~") || (lowerOp == "not"))
                    {
                        str = $"{left} Not {right}";
                    }
                    else if (lowerOp == "<<")
                    {
                        str = $"{left} << {right}";
                    }
                    else if (lowerOp == ">>")
                    {
                        str = $"{left} >> {right}";
                    }
                    else
                    {
                        str = "INVALID OPERATOR";
                    }
                }
                else
                {
                    str = "INVALID OPERATOR";
                }
            }
            else
            {
                string lowerOp = op.ToLower();
                if (lowerOp != null)
                {
                    if ((lowerOp == "&") || (lowerOp == "and"))
                    {
                        str = $"{left} & {right}";
                    }
                    else if ((lowerOp == "|") || (lowerOp == "or"))
                    {
                        str = $"{left} | {right}";
                    }
                    else if ((lowerOp == "^") || (lowerOp == "xor"))
                    {
                        str = $"{left} ^ {right}";
                    }
                    else if ((lowerOp == "~") || (lowerOp == "not"))
                    {
                        str = $"{left} ~ {right}";
                    }
                    else if (lowerOp == "<<")
                    {
                        str = $"{left} << {right}";
                    }
                    else if (lowerOp == ">>")
                    {
                        str = $"{left} >> {right}";
                    }
                    else
                    {
                        str = "INVALID OPERATOR";
                    }
                }
                else
                {
                    str = "INVALID OPERATOR";
                }
            }
            return str;
        }

        /// <summary>
        /// Returns the rectangle centre as "x, y", with x first even though the parameters start
        /// with top. For example, top 10, left 20, height 30, width 40 gives "40, 25". Parsing uses
        /// the current culture; formatting uses InvariantCulture, so the generated source keeps '.'
        /// as the decimal separator whatever the server culture.
        /// </summary>
        protected string GetCenterPoint(string topStr, string leftStr, string heightStr, string widthStr)
        {
            double left = double.Parse(leftStr);
            double top = double.Parse(topStr);
            double width = double.Parse(widthStr);
            double height = double.Parse(heightStr);
            double centerX = left + (width / 2.0);
            double centerY = top + (height / 2.0);
            return (centerX.ToString(CultureInfo.InvariantCulture) + ", " + centerY.ToString(CultureInfo.InvariantCulture));
        }

        protected virtual void LoadRecipe()
        {
        }

        protected virtual void GetPrototype()
        {
        }

        protected virtual void ProcessRecipe()
        {
        }

        /// <summary>
        /// Reads the file name from the host page, which must be a RecipeSourceFile; otherwise the
        /// getter throws with a message loaded from the resources.
        /// </summary>
        public string FileName
        {
            get
            {
                NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile page = this.Page as NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile;
                if (page == null)
                {
                    throw new InvalidOperationException(Resources.PageIsNotRecipeSourceFile);
                }
                return page.FileName;
            }
        }

        /// <summary>
        /// Returns the host page's recipe, with the same host-page check as FileName.
        /// </summary>
        public NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.Recipe ConfigurationRecipe
        {
            get
            {
                NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile page = this.Page as NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile;
                if (page == null)
                {
                    throw new InvalidOperationException(Resources.PageIsNotRecipeSourceFile);
                }
                return page.Recipe;
            }
        }

        /// <summary>
        /// Every language test in the helpers reads this property, so each one repeats the
        /// host-page check and throws when the control sits on any other page.
        /// </summary>
        public NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.TemplateParameterFormatter Formatter
        {
            get
            {
                NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile page = this.Page as NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.RecipeSourceFile;
                if (page == null)
                {
                    throw new InvalidOperationException(Resources.PageIsNotRecipeSourceFile);
                }
                return page.Formatter;
            }
        }

        /// <summary>
        /// Must be assigned before GetValue or any of the array helpers runs, because they read
        /// parameters from this template.
        /// </summary>
        public NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.Template SelectedTemplate
        {
            get
            {
                return this._selectedTemplate;
            }
            set
            {
                this._selectedTemplate = value;
            }
        }

        /// <summary>
        /// Holds the line-comment prefix for each target language: C++ and C# use "// " with a
        /// trailing space, and VB uses "'".
        /// </summary>
        private static class DocumentationDelimiter
        {
            public const string Cpp = "// ";
            public const string CSharp = "// ";
            public const string VB = "'";
        }

        /// <summary>
        /// Returns the comment prefix for the formatter's language. A language value outside the
        /// three cases gives an empty string.
        /// </summary>
        protected string GetDocumentationDelimiter()
        {
            string str = string.Empty;
            switch (this.Formatter.Language)
            {
                case NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.Cpp:
                    str = DocumentationDelimiter.Cpp;
                    break;

                case NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.CSharp:
                    str = DocumentationDelimiter.CSharp;
                    break;

                case NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB:
                    str = DocumentationDelimiter.VB;
                    break;
            }
            return str;
        }

        /// <summary>
        /// Writes a conditional expression. For VB, C-style operators in the condition are
        /// converted as in AddIfStatement and the result uses IIf; otherwise it writes "expr ? a :
        /// b" without parentheses.
        /// </summary>
        protected string AddTernaryOperator(string expression, string truepart, string falsePart)
        {
            string str;
            if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
            {
                if (expression.ToLower().IndexOf("==") >= 0)
                {
                    expression = expression.Replace("==", "=");
                }
                if (expression.ToLower().IndexOf("!=") >= 0)
                {
                    expression = expression.Replace("!=", "<>");
                }
                if (expression.ToLower().IndexOf("&&") >= 0)
                {
                    expression = expression.Replace("&&", "And");
                }
                if (expression.ToLower().IndexOf("||") >= 0)
                {
                    expression = expression.Replace("||", "Or");
                }
                if (expression.ToLower().IndexOf("^") >= 0)
                {
                    expression = expression.Replace("^", "Xor");
                }
                str = $"IIf({expression}, {truepart}, {falsePart})";
            }
            else
            {
                str = $"{expression} ? {truepart} : {falsePart}";
            }
            return str;
        }

        /// <summary>
        /// Builds a GeometricMatchModes flag expression from three flag strings, where only "0"
        /// counts as off. Rotation "1", scale "0" and occlusion "1" give
        /// "GeometricMatchModes.RotationInvariant | GeometricMatchModes.OcclusionInvariant", with "
        /// Or " in place of " | " for VB.
        /// </summary>
        protected string AddGeometricMatchingMode(string rotation, string scale, string occlusion)
        {
            StringBuilder builder = new StringBuilder("");
            // Exactly one of ShiftInvariant or RotationInvariant always starts the expression, so
            // the later parts can always be joined with an operator.
            if (rotation == "0")
            {
                builder.Append("GeometricMatchModes.ShiftInvariant");
            }
            else
            {
                builder.Append("GeometricMatchModes.RotationInvariant");
            }
            if (scale != "0")
            {
                if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
                {
                    builder.Append(" Or ");
                }
                else
                {
                    builder.Append(" | ");
                }
                builder.Append("GeometricMatchModes.ScaleInvariant");
            }
            if (occlusion != "0")
            {
                if (this.Formatter.Language == NationalInstruments.MeasurementStudio.AssistantFramework.CodeGeneration.LanguageType.VB)
                {
                    builder.Append(" Or ");
                }
                else
                {
                    builder.Append(" | ");
                }
                builder.Append("GeometricMatchModes.OcclusionInvariant");
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// Gives typed access to the assembly's embedded string resources, used here for the
    /// wrong-host-page error message.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use and cached in a static field. There is no
                // lock, so two threads arriving together may each build one, and the last one
                // written is kept.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("NationalInstruments.MeasurementStudio.Tools.Vision.CodeGeneration.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string PageIsNotRecipeSourceFile
        {
            get
            {
                return ResourceManager.GetString("PageIsNotRecipeSourceFile", resourceCulture);
            }
        }
    }

    /// <summary>
    /// The members have no explicit values, so they are numbered 0 through 5 in declaration order,
    /// and reordering them changes the number each one stands for.
    /// </summary>
    public enum ColorMode
    {
        Rgb,
        Hsl,
        Hsv,
        Hsi,
        CieLab,
        CieXyz
    }
}

namespace NationalInstruments.Internal
{
    /// <summary>
    /// Holds the fixed start and expiry dates of a usage window and checks the current time against
    /// them.
    /// </summary>
    internal class MStudioAssemblyInfo
    {
        internal static readonly DateTime ExpireDate = new DateTime(2004, 12, 1);
        internal static readonly DateTime StartDate = new DateTime(2003, 12, 1);
        public const string Version = "8.8.20.202";

        /// <summary>
        /// Returns true outside the half-open window from StartDate up to ExpireDate: a time equal
        /// to StartDate counts as inside, and a time equal to ExpireDate counts as expired. It
        /// compares DateTime.Now, so it uses the machine's local clock and time zone.
        /// </summary>
        public static bool IsBetaExpired()
        {
            DateTime now = DateTime.Now;
            return ((now >= ExpireDate) || (now < StartDate));
        }
    }
}
