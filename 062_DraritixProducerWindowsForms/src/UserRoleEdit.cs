/*
 * Defines a details edit page for user-role rows with three editable cells: user code, role code
 * and documentation. The cells are described once in a static constructor, and every instance
 * passes them to the generic base. The user and role cells get picklists backed by their own
 * picklist factories, while the documentation cell uses generic UI options. Field options, flags,
 * the help topic and the privilege string are read at run time from embedded data and string
 * tables. Data-item conversion and document initialization each catch any exception and pass it to
 * the shared unexpected-exception handler.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Edit page for current user roles.
    /// </summary>
    public class UserRoleEdit : DetailsEditBase<FenladexUserRolesVCollection, FenladexUserRolesVEntity, FenladexUserRolesVFactory, FenladexUserRolesVFields, FenladexUserRolesVRelations>
    {
        #region CELL DEFINITIONS

        /// <summary>
        /// Shared by every instance. The static constructor fills it once, before any instance is
        /// built, so the base always receives the finished collection.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        static UserRoleEdit()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            // All three cells go into one column of the default group, in the order they are added
            // below.
            DetailsEditColumnDefinition columnGroup = cellDefinitions.DefaultGroup.Add();

            int? usrCodeSize1 = null;
            // Each size and label prefix starts as null and is passed by reference to a reset
            // helper. Whatever the helper leaves in it is what reaches the cell, and the same
            // pattern repeats for each field.
            NullableIntReset.ResetNullableInt(ref usrCodeSize1);
            int? usrCodeSize2 = null;
            NullableIntReset.ResetNullableInt(ref usrCodeSize2);
            LabelPrefixImageType? usrCodeLabelPrefix = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref usrCodeLabelPrefix);
            // Embedded integers become the field options and a flag, where zero means false and
            // any other value means true. The picklist draws from the user picklist factory and is
            // given its label and code fields.
            columnGroup.Add(FenladexUserRolesVFields.Current.usr_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(29276), usrCodeSize1, usrCodeSize2, null, null, null, null, (EmbeddedDataReader.ReadInt32(29280) == 0 ? false : true),
                usrCodeLabelPrefix, new PicklistOptions(DataContext.Current.FenladexUsrPicklistRFactory, FenladexUsrPicklistRFields.Current.usr_label, FenladexUsrPicklistRFields.Current.usr_code, null, null, 
                    null, null, ImageHolder.Value));

            int? rleCodeSize1 = null;
            NullableIntReset.ResetNullableInt(ref rleCodeSize1);
            int? rleCodeSize2 = null;
            NullableIntReset.ResetNullableInt(ref rleCodeSize2);
            LabelPrefixImageType? rleCodeLabelPrefix = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref rleCodeLabelPrefix);
            // Built the same way as the user cell, except that the picklist comes from the role
            // picklist factory.
            columnGroup.Add(FenladexUserRolesVFields.Current.rle_code, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(29284), rleCodeSize1, rleCodeSize2, null, null, null, null, (EmbeddedDataReader.ReadInt32(29288) == 0 ? false : true),
                rleCodeLabelPrefix, new PicklistOptions(DataContext.Current.FenladexRlePicklistRFactory, FenladexRlePicklistRFields.Current.rle_label, FenladexRlePicklistRFields.Current.rle_code, null, null, 
                    null, null, ImageHolder.Value));

            int? documentationSize1 = null;
            NullableIntReset.ResetNullableInt(ref documentationSize1);
            int? documentationSize2 = null;
            NullableIntReset.ResetNullableInt(ref documentationSize2);
            LabelPrefixImageType? documentationLabelPrefix = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref documentationLabelPrefix);
            // This cell has no picklist, so the shared generic UI options object is passed
            // instead.
            columnGroup.Add(FenladexUserRolesVFields.Current.ure_documentation, null, null, null, (DetailsEditFieldOptions) EmbeddedDataReader.ReadInt32(29292), documentationSize1, documentationSize2, null, null, null, null, (EmbeddedDataReader.ReadInt32(29296) == 0 ? false : true),
                documentationLabelPrefix, GenericUIOptionsHolder.Value);
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public UserRoleEdit()
            : base(cellDefinitions, EmbeddedStringReader.ReadString(45015))
        { }

        #endregion

        public override string HelpTopic
        {
            get
            {
                // Read from the embedded string table on each access.
                return EmbeddedStringReader.ReadString(44956);
            }
        }   

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null item maps to the shared filter object and never reaches the base
                // conversion.
                if (null == dataItem)
                    return FilterObjectHolder.Value;
                else
                    return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(29256) == 0 ? false : true, null, EmbeddedDataReader.ReadInt32(29260) == 0 ? false : true, StringHolder.Value);
            }

            // Reached only when an exception was caught and the handler returned, so the caller
            // then gets null.
            return null;
        }
    
        protected override void InitializeDocument( )
        {
            try
            {
                // The embedded value sets the initial flag, with zero meaning false.
                bool isCreateEnabled = EmbeddedDataReader.ReadInt32(29264) == 0 ? false : true;

                // Reads the same embedded string that the constructor passes to the base.
                UtilityBase.Current.IsUserPrivileged(EmbeddedStringReader.ReadString(45015), out isCreateEnabled);
            }
            catch (Exception ex)
            {
                // Both handler flags come from embedded integers, with zero meaning false.
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(29268) == 0 ? false : true, null, EmbeddedDataReader.ReadInt32(29272) == 0 ? false : true, StringHolder.Value);
            }
        }

        public override System.Drawing.Image IconSmall
        {
            get
            {
                // The small icon is a compiled-in project resource.
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.frm_ure_all;
            }
        }
    }
}
