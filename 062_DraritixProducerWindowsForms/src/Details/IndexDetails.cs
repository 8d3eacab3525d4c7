using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

using Infragistics.Win;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// The index details form.
    /// </summary>
    public class IndexDetails : DetailsBase<
          FenladexIndexesVCollection
        , FenladexIndexesVEntity
        , FenladexIndexesVFactory
        , FenladexIndexesVFields
        , FenladexIndexesVRelations
        >
    {
        /// <summary>
        /// Built once by the static constructor and shared by every IndexDetails instance, so a
        /// change to it affects all open index screens.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        #region Constructors and destructor

        #region : static IndexDetails()

        // Static constructor.
        static IndexDetails()
        {
            // Runs once per AppDomain before the first instance is created, so the definitions
            // exist when the instance constructor passes them to the base.
            cellDefinitions = new DetailsCellDefinitionCollection();

            #region Default Group

            // All five fields go into a single column of the default group; they appear in the
            // order they are added below.
            DetailsColumnDefinition col = cellDefinitions.DefaultGroup.Add();

            // Columns
            col.Add(
                FenladexIndexesVFields.Current.tbe_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48656), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            // Each field's display options come from its own embedded Int32 cast to
            // DetailsFieldOptions, so changing how a field shows means changing the stored value,
            // not this call.
            col.Add(
                   FenladexIndexesVFields.Current.apn_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48660), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexIndexesVFields.Current.idx_name, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48664), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexIndexesVFields.Current.idx_unique_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48668), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexIndexesVFields.Current.idx_create_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48672), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            #endregion // Default Group
        }

        #endregion // : static IndexDetails()

        #region : public IndexDetails()

        /// <summary>
        /// Initializes a new instance of the IndexDetails class.
        /// </summary>
        public IndexDetails()
            : base(cellDefinitions, "Index")
        {
        }

        #endregion // : public IndexDetails()

        #endregion // Constructors and destructor

        #region Methods & properties

        /// <summary>
        /// Gets an empty optional number for a field definition.
        /// </summary>
        private static int? CreateEmptyNullableInt()
        {
            // Starts from null and lets NullableIntReset decide the final value, so every field
            // definition gets the same empty number from one place.
            int? value = null;
            NullableIntReset.ResetNullableInt(ref value);
            return value;
        }

        /// <summary>
        /// Gets an empty optional label prefix image type for a field definition.
        /// </summary>
        private static LabelPrefixImageType? CreateEmptyLabelPrefixImageType()
        {
            // Same pattern as the number helper: the reset call sets the value that counts as
            // empty for the label prefix image.
            LabelPrefixImageType? value = null;
            LabelPrefixImageTypeReset.ResetLabelPrefixImageType(ref value);
            return value;
        }

        /// <summary>
        /// Gets help topic that is relevant to this form.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // Verbatim literal naming the help page for this screen; it must match the help
                // file's page name.
                return @"ig_frm_FenladexIndexes.html";
            }
        }

        /// <summary>   
        /// Creates an instance of the edit form (this will be opened if the user selects Edit).
        /// </summary>
        /// <returns>An instance of IndexEditForm.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // A new edit form is created on each call, so no state carries over between edits.
            return new IndexEditForm();
        }

        /// <summary>
        /// Creates an instance of the summary form.
        /// </summary>
        /// <returns>An instance of IndexSummaryForm.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new IndexSummaryForm();
        }

        /// <summary>
        /// Initializes this document.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception in the privilege check goes to the shared handler instead of escaping
            // and stopping the form from opening.
            try
            {
                // Check the user's privileges.
                bool isDisabled          = false;
                // The "Index" key matches the name passed to the base constructor, so privileges
                // and the form use the same identifier.
                bool userIsPrivileged    = UtilityBase.Current.IsUserPrivileged("Index", out isDisabled);
            }
            catch (Exception ex)
            {
                // The two flags come from embedded Int32 values, where any non-zero value means
                // true.
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(48648) != 0, null, EmbeddedDataReader.ReadInt32(48652) != 0, StringHolder.Value);
            }
        }

        public override System.Drawing.Image IconSmall { get { return global::Draritix.Producer.Windows.Forms.Properties.Resources.index_16; } }

        #endregion // Methods & properties
    } // public class IndexDetails
} // namespace Draritix.Producer.Windows.Forms.Details
