/*
 * Defines a details view over view-element rows that shows eleven fields, each flagged read-only,
 * in a single column of the default group. The static constructor builds this cell-definition
 * collection once for the type, and every instance passes that shared collection, together with
 * the View privilege, to the generic DetailsBase constructor. The class gives the base its help
 * topic, its small icon and factories that build a new edit or summary form on each call.
 * InitializeDocument looks up the View privilege inside a try block and sends any exception to the
 * central handler, rethrowing only when that handler returns true.
 */
using Draritix.Producer.Data;

using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Data.Attributes;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using System;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Entity details.
    /// </summary>
    public class ViewElementDetails : DetailsBase<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations>
    {
        /// <summary>
        /// Definition of details.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initializes the type definition.
        /// </summary>
        static ViewElementDetails()
        {
            // The static constructor runs once, before the first instance is created or any static
            // member is read. So the collection is complete by the time the instance constructor
            // hands it to the base. Nothing in this class reassigns it afterwards, so all
            // instances share one definition.
            cellDefinitions = new DetailsCellDefinitionCollection();

            // One column definition is taken from the default group, and every following Add call
            // appends to it, so all eleven fields end up in that same column.
            DetailsColumnDefinition detailsColumnDefinition =
                cellDefinitions.DefaultGroup.Add();

            // Each call passes a field descriptor from the FenladexViewElementsVFields.Current
            // singleton, DetailsFieldOptions.ReadOnly as the fourth argument, and null for the
            // other ten arguments.
            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_seq,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,    // ro
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            // The same call shape repeats for every remaining field, and only the field descriptor
            // changes. Adding or removing a field therefore means adding or removing one whole
            // call, keeping the ReadOnly option in fourth position.
            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.apn_tbe_code,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);



            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.tbe_code,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_alias,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_column_name,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_tbe_joined_code,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_joined_column_name,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            // This call and the next keep the same argument layout as the others. They differ only
            // in the field they register.
            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_additional_where_clause,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,    // ro
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);
            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_ref_columns,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,    // ro
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);
            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_left_outer_join_flag,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);

            detailsColumnDefinition.Add(FenladexViewElementsVFields.Current.vet_documentation,
                                        null,
                                        null,
                                        DetailsFieldOptions.ReadOnly,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ViewElementDetails()
            : base(ViewElementDetails.cellDefinitions,
                   Privilege.ImplementedEntity.View)
        {
        }

        /// <summary>
        /// Help topic.
        /// </summary>
        public override string HelpTopic => "DRARITIX_PRODUCER_VIEW_ELEMENT";

        /// <summary>
        /// Creates the edit form.
        /// </summary>
        /// <returns>New edit form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // A new ViewElementEditForm is built on every call and nothing is cached in this
            // class. So two calls yield two separate form instances.
            return new ViewElementEditForm();
        }

        /// <summary>
        /// Creates the summary form.
        /// </summary>
        /// <returns>New summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // As with the edit form, each call returns a new ViewElementSummaryForm instance
            // rather than a shared one.
            return new ViewElementSummaryForm();
        }

        /// <summary>
        /// Initializes the document after loading.
        /// </summary>
        protected override void InitializeDocument()
        {
            // The privilege lookup runs inside this try block, so an exception from UtilityBase is
            // caught below instead of leaving the override directly.
            try
                {
                // The out argument of the next call assigns this flag. It only carries meaning
                // when that call returns true.
                bool isPrivilegedForView = false;

                // The return value tells whether the privilege could be determined at all. The out
                // flag tells whether the current user holds the View privilege. The two are
                // checked separately below.
                bool getPrivilegeResult = UtilityBase.Current.IsUserPrivileged(Privilege.ImplementedEntity.View,
                                                                                 out isPrivilegedForView);

                if (getPrivilegeResult)
                    {
                    if (!isPrivilegedForView)
                        {
                        // Far out of scope.
                        }
                    }
                else
                    {
                    // Not retrievable, so don't know.
                    }
                }
            catch (Exception ex)
                {
                // The central handler receives the exception with fixed arguments for this call
                // site, and its return value decides whether the exception should propagate.
                bool isRethrow = UtilityBase.Current.HandleUnexpectedException(ex,
                                                                                false,
                                                                                null,
                                                                                false);

                // When the handler returns false, the exception is swallowed and the method
                // returns normally. When it returns true, the bare throw rethrows the same
                // exception object with its original stack trace.
                if (isRethrow)
                    {
                    throw;
                    }
                }
        }

        /// <summary>
        /// Small icon.
        /// </summary>
        public override System.Drawing.Image IconSmall => Draritix.Producer.Windows.Forms.Properties.Resources.view_element_16;
    }
}
