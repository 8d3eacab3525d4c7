/*
 * Defines a details view over web-service cache rows that shows seven fields, each flagged
 * read-only, in one column of the default group. A static constructor fills the shared
 * cell-definition collection once. Each instance passes that collection and the WsCache privilege
 * to the generic DetailsBase constructor. The class also supplies a help topic and factories for
 * new edit and summary forms. InitializeDocument checks the same WsCache privilege and routes any
 * exception to the central handler, rethrowing only on its request.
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
    public class WsCacheDetails : DetailsBase<FenladexWsCacheVCollection, FenladexWsCacheVEntity, FenladexWsCacheVFactory, FenladexWsCacheVFields, FenladexWsCacheVRelations>
    {
        /// <summary>
        /// Definition of details.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initializes the type definition.
        /// </summary>
        static WsCacheDetails()
        {
            // Built once per type before the first instance exists, so the collection passed to
            // the base constructor is always fully populated. All instances share it.
            cellDefinitions = new DetailsCellDefinitionCollection();

            // A single column definition is taken from the default group, and all seven fields are
            // appended to it.
            DetailsColumnDefinition detailsColumnDefinition =
                cellDefinitions.DefaultGroup.Add();

            // Every call passes a field descriptor from FenladexWsCacheVFields.Current with
            // DetailsFieldOptions.ReadOnly as the fourth argument and null everywhere else. Only
            // the field descriptor differs between calls.
            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_seq,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_request_url,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_request,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_response_code,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_answer,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_date_answer_valid_till,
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

            detailsColumnDefinition.Add(FenladexWsCacheVFields.Current.wce_checksum,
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
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WsCacheDetails()
            : base(WsCacheDetails.cellDefinitions,
                   Privilege.ImplementedEntity.WsCache)
        {
        }

        /// <summary>
        /// Help topic.
        /// </summary>
        public override string HelpTopic =>"DRARITIX_PRODUCER_WEBSERVICE_CACHE";

        /// <summary>
        /// Creates the edit form.
        /// </summary>
        /// <returns>New edit form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            // Returns a new WsCacheEditForm on each call, and no instance is kept in this class.
            return new WsCacheEditForm();
        }

        /// <summary>
        /// Creates the summary form.
        /// </summary>
        /// <returns>New summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // Returns a new WsCacheSummaryForm on each call.
            return new WsCacheSummaryForm();
        }

        /// <summary>
        /// Initializes the document after loading.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
                {
                // The out argument of the following call assigns this flag. It only carries
                // meaning when that call returns true.
                bool isPrivilegedForView = false;

                // The privilege checked here is the same WsCache privilege passed to the base
                // constructor. The return value says whether the lookup succeeded, and the out
                // flag says whether the user holds it.
                bool getPrivilegeResult = UtilityBase.Current.IsUserPrivileged(Privilege.ImplementedEntity.WsCache,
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
                // The exception goes to the central handler with fixed arguments, and that
                // handler's boolean result alone decides whether the exception propagates.
                bool isRethrow = UtilityBase.Current.HandleUnexpectedException(ex,
                                                                                false,
                                                                                null,
                                                                                false);

                // On false, the exception is swallowed and the method returns normally. On true,
                // the bare throw rethrows the caught exception and keeps its original stack trace.
                if (isRethrow)
                    {
                    throw;
                    }
                }
        }
    }
}
