/*
 * LanguageEdit is a details editor for records of the languages view, built on the generic
 * DetailsEditBase. A static constructor builds one cell definition collection of seven language
 * fields, which every instance passes to the base constructor along with a name string. The class
 * also overrides how a data item becomes a filter entity, runs a privilege check for that same
 * name when the document initializes, and supplies its own help topic and icon. Exceptions in the
 * overridden methods go to UtilityBase.Current.HandleUnexpectedException instead of propagating.
 */
using Lookups;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The generic arguments tie the base editor to the languages view's collection, entity,
    /// factory, fields and relations types.
    /// </summary>
    public class LanguageEdit : DetailsEditBase<FenladexLanguagesVCollection, FenladexLanguagesVEntity, FenladexLanguagesVFactory, FenladexLanguagesVFields, FenladexLanguagesVRelations>
    {
        /// <summary>
        /// Static, so one definition set is shared by all instances; the static constructor fills
        /// it before the first instance constructor hands it to the base.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Adds one group to the default group and then adds the seven fields in the order written.
        /// Each field's option flags and nullable bool come from embedded data, and most other
        /// arguments are null.
        /// </summary>
        static LanguageEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            var group1 = cellDefinitions.DefaultGroup.Add();
            // Offsets go up by four per value: 27356 holds the option flags, and 27360 is turned
            // into a bool by comparing it with zero, and so on through 27408.
            group1.Add(FenladexLanguagesVFields.Current.lge_code, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27356), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27360) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_description, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27364), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27368) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27372), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27376) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27380), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27384) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_language, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27388), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27392) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_oracle_nls_territory, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27396), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27400) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
            group1.Add(FenladexLanguagesVFields.Current.lge_documentation, null, null, null, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27404), CreateEmptyInt(), CreateEmptyInt(), null, null, null, null, new bool?(EmbeddedDataReader.ReadInt32(27408) != 0), CreateEmptyImageType(), GenericUIOptionsHolder.Value);
        }

        /// <summary>
        /// Starts from null and passes the value by reference to the reset helper, so the result is
        /// whatever that helper leaves in it. It supplies both int? arguments of every cell.
        /// </summary>
        private static int? CreateEmptyInt()
        {
            int? value = null;
            NullableIntReset.ResetNullableInt(ref value);
            return value;
        }

        /// <summary>
        /// Follows the same pattern as CreateEmptyInt, giving the image type argument of each cell.
        /// </summary>
        private static LabelPrefixImageType? CreateEmptyImageType()
        {
            LabelPrefixImageType? value = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref value);
            return value;
        }

        /// <summary>
        /// The name read here, 43278, is the same string InitializeDocument passes to the privilege
        /// check.
        /// </summary>
        public LanguageEdit()
            : base(cellDefinitions, EmbeddedStringReader.ReadString(43278))
        {

        }

        public override string HelpTopic => EmbeddedStringReader.ReadString(43221);

        /// <summary>
        /// A null item returns the shared FilterObjectHolder.Value instead of calling the base. If
        /// anything throws, the exception goes to the handler and null is returned.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                if (dataItem == null)
                {
                    return FilterObjectHolder.Value;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(27336) != 0, null, EmbeddedDataReader.ReadInt32(27340) != 0, StringHolder.Value);
            }

            return null;
        }

        /// <summary>
        /// Any exception from the privilege check is passed to the handler and not rethrown, so
        /// initialization returns normally.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool writable;

                UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(43278), out writable);
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(27348) != 0, null, EmbeddedDataReader.ReadInt32(27352) != 0, StringHolder.Value);
            }
        }

        /// <summary>
        /// The small icon comes from the project's resources.
        /// </summary>
        public override Image IconSmall => Draritix.Producer.Windows.Forms.Properties.Resources.frm_lge_all;
    }
}
