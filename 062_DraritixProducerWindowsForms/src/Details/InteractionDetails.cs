/*
 * Shows the details of one interaction record by describing its fields to the shared details base
 * class. The static constructor builds, once for the type, a single column of nine fields from the
 * interactions view, and each new instance passes that same set, with the "Interaction" key, to
 * the base constructor. The base then calls back into the overrides here for the help page, the
 * icon, the edit and summary forms, and the setup step. In that setup step the privilege check
 * runs inside a handler, so a failure is reported instead of propagating.
 */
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
    /// The interaction details form.
    /// </summary>
    public class InteractionDetails : DetailsBase<
          FenladexInteractionsVCollection
        , FenladexInteractionsVEntity
        , FenladexInteractionsVFactory
        , FenladexInteractionsVFields
        , FenladexInteractionsVRelations
        >
    {
        /// <summary>
        /// Shared by every instance and filled only by the static constructor, so each form gets
        /// this same collection object rather than its own copy.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        #region Constructors and destructor

        #region : static InteractionDetails()

        // Static constructor.
        static InteractionDetails()
        {
            // The runtime runs the static constructor once, before the first instance is created,
            // so the collection is already filled when the public constructor hands it to the
            // base.
            cellDefinitions = new DetailsCellDefinitionCollection();

            #region Default Group

            // A single column in the default group, into which the nine fields below are placed in
            // the order they are added.
            DetailsColumnDefinition col = cellDefinitions.DefaultGroup.Add();

            // Columns
            col.Add(
                   FenladexInteractionsVFields.Current.ian_logon_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48688), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            // Each entry reads its field options as an Int32 from the embedded data and casts it
            // to DetailsFieldOptions; the offsets rise by 4, one Int32 per field, from 48688 for
            // the first field to 48720 for the last.
            col.Add(
                   FenladexInteractionsVFields.Current.ian_module, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48692), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_machine, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48696), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_query, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48700), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_action, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48704), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_interaction_number, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48708), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_time, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48712), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_last_transaction_number, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48716), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            col.Add(
                   FenladexInteractionsVFields.Current.ian_sessionid, null, null, (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(48720), null,
                CreateEmptyNullableInt(), CreateEmptyNullableInt(), null, null, null, null, CreateEmptyLabelPrefixImageType()
            );

            #endregion // Default Group
        }

        #endregion // : static InteractionDetails()

        #region : public InteractionDetails()

        /// <summary>
        /// Initializes a new instance of the InteractionDetails class.
        /// </summary>
        public InteractionDetails()
            : base(cellDefinitions, "Interaction")
        {
        }

        #endregion // : public InteractionDetails()

        #endregion // Constructors and destructor

        #region Methods & properties

        /// <summary>
        /// Gets an empty optional number for a field definition.
        /// </summary>
        private static int? CreateEmptyNullableInt()
        {
            int? value = null;
            // The value starts as null and goes to the reset helper by reference, so whatever the
            // helper leaves in it is returned; each call yields a separate value for each argument
            // slot.
            NullableIntReset.ResetNullableInt(ref value);
            return value;
        }

        /// <summary>
        /// Gets an empty optional label prefix image type for a field definition.
        /// </summary>
        private static LabelPrefixImageType? CreateEmptyLabelPrefixImageType()
        {
            LabelPrefixImageType? value = null;
            // Same pattern as the number helper: start from null and return whatever the reset
            // helper leaves in the reference.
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
                // A verbatim literal naming the help page; changing it changes which page the form
                // links to.
                return @"ig_frm_FenladexInteractions.html";
            }
        }

        /// <summary>   
        /// Creates an instance of the edit form (this will be opened if the user selects Edit).
        /// </summary>
        /// <returns>An instance of InteractionEditForm.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // A new edit form is built on every call, with no cached instance kept here.
            return new InteractionEditForm();
        }

        /// <summary>
        /// Creates an instance of the summary form.
        /// </summary>
        /// <returns>An instance of InteractionSummaryForm.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // Likewise a fresh summary form on each call.
            return new InteractionSummaryForm();
        }

        /// <summary>
        /// Initializes this document.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception from the privilege lookup is caught here and passed to the shared
            // handler, so it does not escape setup.
            try
            {
                // Check the user's privileges.
                bool isDisabled          = false;
                // The lookup uses the same "Interaction" key that the constructor passes to the
                // base.
                bool userIsPrivileged    = UtilityBase.Current.IsUserPrivileged("Interaction", out isDisabled);
            }
            catch (Exception ex)
            {
                // Both flags come from Int32 values read at offsets 48680 and 48684; any nonzero
                // value gives true.
                UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.ReadInt32(48680) != 0, null, EmbeddedDataReader.ReadInt32(48684) != 0, StringHolder.Value);
            }
        }

        /// <summary>
        /// Returns the project resource image each time the property is read.
        /// </summary>
        public override System.Drawing.Image IconSmall { get { return global::Draritix.Producer.Windows.Forms.Properties.Resources.interaction_16; } }

        #endregion // Methods & properties
    } // public class InteractionDetails
} // namespace Draritix.Producer.Windows.Forms.Details
