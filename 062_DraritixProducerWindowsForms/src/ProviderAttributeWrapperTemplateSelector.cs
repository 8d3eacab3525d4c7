/*
 * Chooses which WPF data template displays a ProviderAttributeWrapper, based on its display
 * security level, value type and value kind. SelectTemplate works through a fixed order of cases
 * and returns the first match. Hidden values get no template. Booleans and types accepted by
 * IsIntegerType get their own templates when shown. Shown values may get a directory,
 * directory-list, choice or fraction template. Anything left falls back to the default or password
 * template. An unset directory, directory-list, choice or fraction template lets the selection
 * fall through to a later case.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ProviderAttributeWrapperTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Shared by all instances and created once when the type initialises; it and
        /// _executionOptions are used only to build the exceptions thrown for unsupported
        /// combinations.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForAuto();

        /// <summary>
        /// Built from _owner, so it must stay declared after it, because static fields initialise
        /// in text order.
        /// </summary>
        private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_owner, null);

        public DataTemplate DefaultTemplate { get; set; }

        public DataTemplate PasswordTemplate { get; set; }

        public DataTemplate BooleanTemplate { get; set; }

        public DataTemplate IntegerTemplate { get; set; }

        public DataTemplate DirectoryTemplate { get; set; }

        public DataTemplate DirectoryListTemplate { get; set; }

        public DataTemplate ChoiceTemplate { get; set; }

        public DataTemplate FractionTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ProviderAttributeWrapper pa)
            {
                if (pa.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Hide)
                {
                    return null;
                }

                if (pa.Type == typeof(bool)
                    || pa.Type == typeof(bool?))
                {
                    switch (pa.ValueDisplaySecurityLevel)
                    {
                        case ProviderAttributeValueDisplaySecurityLevel.Show:
                            return BooleanTemplate;

                        case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:
                            throw new DraritixSystemException(_owner,
                                                               _executionOptions,
                                                               "itgenpwr001",
                                                               "Obfuscated boolean not supported.");

                        default:
                            // Skip.
                            break;
                    }
                }

                // Kind-based templates apply only to shown values whose type IsIntegerType
                // rejects; a kind whose template is unset breaks out and goes on to the fraction
                // and default checks.
                if (pa.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Show
                    && !IsIntegerType(pa.Type))
                {
                    switch (pa.ValueKind)
                    {
                        case ProviderAttributeValueKind.Directory:
                        case ProviderAttributeValueKind.ACCESS_SPECIFIC_DIRECTORY_PATH:
                            if (DirectoryTemplate != null)
                            {
                                return DirectoryTemplate;
                            }

                            break;

                        case ProviderAttributeValueKind.DirectoryList:
                        case ProviderAttributeValueKind.ACCESS_SPECIFIC_DIRECTORY_PATH_LIST:
                            if (DirectoryListTemplate != null)
                            {
                                return DirectoryListTemplate;
                            }

                            break;

                        case ProviderAttributeValueKind.Choice:
                            // With null or empty AllowedValues there is nothing to choose from, so
                            // the attribute falls through to the fraction or default template.
                            if (ChoiceTemplate != null
                                && pa.AllowedValues != null
                                && pa.AllowedValues.Length > 0)
                            {
                                return ChoiceTemplate;
                            }

                            break;
                    }
                }

                // Runs before the integer check, so a type accepted by both
                // FractionTextUtility.IsFractional and IsIntegerType gets FractionTemplate
                // whenever it is set.
                if (FractionTemplate != null
                    && pa.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Show
                    && FractionTextUtility.IsFractional(pa.Type))
                {
                    return FractionTemplate;
                }

                if (IsIntegerType(pa.Type))
                {
                    switch (pa.ValueDisplaySecurityLevel)
                    {
                        case ProviderAttributeValueDisplaySecurityLevel.Show:
                            return IntegerTemplate;

                        case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:
                            throw new DraritixSystemException(_owner,
                                                               _executionOptions,
                                                               "itgenpwr002",
                                                               "Obfuscated integer not supported.");

                        default:
                            // Skip.
                            break;
                    }
                }

                // PasswordTemplate is reached only for types that are neither boolean nor accepted
                // by IsIntegerType, because those threw above.
                switch (pa.ValueDisplaySecurityLevel)
                {
                    case ProviderAttributeValueDisplaySecurityLevel.Show:
                        return DefaultTemplate;

                    case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:
                        return PasswordTemplate;

                    default:
                        // Skip.
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Unwraps Nullable first, so int? matches like int; besides the eight integral types,
        /// float, double and decimal also match.
        /// </summary>
        private static bool IsIntegerType(Type pa)
        {
            var t = Nullable.GetUnderlyingType(pa) ?? pa;

            return t == typeof(byte)
                   || t == typeof(sbyte)
                   || t == typeof(short)
                   || t == typeof(ushort)
                   || t == typeof(int)
                   || t == typeof(uint)
                   || t == typeof(long)
                   || t == typeof(ulong)
                   || t == typeof(float)
                   || t == typeof(double)
                   || t == typeof(decimal);
        }
    }
}
