/*
 * A details editor for code records builds its field layout once, in the static constructor, and
 * every instance shares it through the base constructor. Each field's options and a boolean flag
 * come from integer keys read through EmbeddedDataReader, not from literals. Data-item conversion
 * and document initialization both catch exceptions and pass them to
 * UtilityBase.Current.HandleUnexpectedException, with its flags also read from embedded keys. As a
 * result, failures end in a null entity or an unfinished initialization rather than an exception
 * reaching the caller.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Details editor for codes.
    /// </summary>
    public class CodeEdit : DetailsEditBase<FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations>
    {
        /// <summary>
        /// The cell definitions shared by all code editors.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        static CodeEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();

            // Only the application code field gets a picklist, which shows apn_label and stores
            // apn_code from the picklist factory; the other four fields pass null options.
            IFactory picklistFactory = DataContext.Current.FenladexApnPicklistRFactory;
            EntityField noField = null;
            GetFilterObjectEventHandler noFilterHandler = null;
            FilterObject noFilter = null;
            Image noImage = null;
            IGenericUIComponentOptions applicationPicklist = new PicklistOptions(picklistFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code, noField, noFilterHandler, noFilter, noImage, noImage);

            // Fields are added to the single default-group column in this call order, each with
            // its own pair of option and flag keys.
            AddCodeField(column, FenladexCodesVFields.Current.apn_code, 50728, 50732, applicationPicklist);
            AddCodeField(column, FenladexCodesVFields.Current.cde_code, 50736, 50740, null);
            AddCodeField(column, FenladexCodesVFields.Current.cde_description, 50744, 50748, null);
            AddCodeField(column, FenladexCodesVFields.Current.cde_icon_url, 50752, 50756, null);
            AddCodeField(column, FenladexCodesVFields.Current.cde_documentation, 50760, 50764, null);
        }

        /// <summary>
        /// Adds a field to the column using the options and flag stored under the given keys.
        /// </summary>
        private static DetailsEditFieldDefinition AddCodeField(DetailsEditColumnDefinition column, EntityField field, int optionsKey, int flagKey, IGenericUIComponentOptions componentOptions)
        {
            string noText = null;
            int? noSize = null;
            GetContentEventHandler noContentHandler = null;
            GetDataSourceEventHandler noDataSourceHandler = null;
            LabelPrefixImageType? noLabelPrefixImageType = null;
            // Any nonzero embedded integer gives true and zero gives false, so the flag is never
            // null despite its nullable type.
            bool? flag = EmbeddedDataReader.ReadInt32(flagKey) != 0;

            // The integer read for the options key is cast straight to DetailsEditFieldOptions, so
            // it must match that enumeration's values.
            return column.Add(field, noText, noText, noText, (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(optionsKey), noSize, noSize, noText, noText, noContentHandler, noDataSourceHandler, flag, noLabelPrefixImageType, componentOptions);
        }

        public CodeEdit()
            : base(cellDefinitions, EmbeddedStringReader.ReadString(65694))
        {
        }

        public override string HelpTopic
        {
            get { return EmbeddedStringReader.ReadString(68357); }
        }

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null data item returns null at once, without calling the base conversion.
                if (dataItem == null)
                {
                    return null;
                }
                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                string noText = null;
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(50708) != 0, noText, EmbeddedDataReader.ReadInt32(50712) != 0, noText);
            }
            // Reached only after an exception has been handled, so callers get null both for null
            // input and for a failed conversion.
            return null;
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool isReadOnly;
                UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(65694), out isReadOnly);
            }
            catch (Exception ex)
            {
                string noText = null;
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(50720) != 0, noText, EmbeddedDataReader.ReadInt32(50724) != 0, noText);
            }
        }

        public override Image IconSmall
        {
            get { return Draritix.Producer.Windows.Forms.Properties.Resources.code_16; }
        }
    }
}
