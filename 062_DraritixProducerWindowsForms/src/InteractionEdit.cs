/*
 * Defines the details editor for interaction records, using the same pattern as the index editor.
 * A static constructor builds one shared set of nine field definitions: logon code, module,
 * machine, query, action, interaction number, time, last transaction number and session id. Each
 * instance passes that set and an embedded string to DetailsEditBase. None of these fields has a
 * picklist, and each field's options and boolean argument come from embedded integers. The
 * overrides supply a help anchor and an icon, return null for null or failing data-item
 * conversion, and run a privilege check keyed by the constructor's string.
 */
using System;

using Draritix.Producer.Data;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Draritix.Data;
using Draritix.Windows.Forms;

using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    //*****************************************************************************
    //
    // Purpose:		class to support an object of type: "fenladex_interaction".
    //				Edit.
    //
    //*****************************************************************************
    public class InteractionEdit : DetailsEditBase<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations>
    {

        /// <summary>
        /// One collection for all InteractionEdit instances. It is written only by the static
        /// constructor and read by the instance constructor.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        static InteractionEdit()
        {
            // Runs once before the first instance exists, so the collection is ready by the time
            // the instance constructor hands it to the base.
            cellDefinitions =															// create the cells to displa
                new DetailsEditCellDefinitionCollection();

            // Field definitions for the ian_logon_code column cell and the following columns

            DetailsEditColumnDefinition detailsEditColumnDefinition = cellDefinitions.DefaultGroup.Add();
            // As in every Add below, an embedded integer is cast to DetailsEditFieldOptions, and a
            // second embedded integer becomes a boolean through a nonzero test: 0 gives false and
            // any other value gives true.
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_logon_code,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27264),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27268) != 0,
               null,
               null);
            // Every field here passes null as the final argument, so none gets a picklist, unlike
            // the code fields of the index editor.
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_module,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27272),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27276) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_machine,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27280),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27284) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_query,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27288),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27292) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_action,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27296),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27300) != 0,
               null,
               null);
            // The two numeric interaction fields are added in the same way as the text fields.
            // Their types do not change the arguments passed.
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_interaction_number,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27304),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27308) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_time,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27312),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27316) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_last_transaction_number,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27320),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27324) != 0,
               null,
               null);
            // ian_sessionid is the last of the nine fields appended to the single column
            // definition.
            detailsEditColumnDefinition.Add(
               FenladexInteractionsVFields.Current.ian_sessionid,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27328),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27332) != 0,
               null,
               null);
        }

        
        /// <summary>
        /// Passes the shared definitions and the embedded string with id 43170, which differs from
        /// the index editor's 43068. InitializeDocument reads the same id, so the two uses must
        /// stay in step.
        /// </summary>
        public InteractionEdit()
            : base(cellDefinitions, EmbeddedStringReader.ReadString(43170))
        { }

        //*****************************************************************************
        //
        // Purpose:		Locatie in de helpfile op internet. Nu maar voor alle properties
        //              op dit object zoeken: niet voor elke column een aparte help.
        //
        //*****************************************************************************
        public override string HelpTopic
        {
            get
            {
                // The #sessie anchor selects a section within the page that the index editor also
                // uses.
                return "Draritix.BaseFramework/UserEntity.aspx#sessie";
            }
        }


        //*****************************************************************************
        //
        // Purpose:		Opbouwen van de inhoud gegenereerd aan de hand van een DataItem.
        //
        //*****************************************************************************
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // Exceptions from the base conversion are reported through HandleUnexpectedException,
            // and control reaches the trailing return null.
            try
            {
                // A null data item yields null without calling the base.
                if (dataItem == null)
                    return null;

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
            return null;
        }

        //*****************************************************************************
        //
        // Purpose:		Document nog eens opbouwen
        //
        //*****************************************************************************
        protected override void InitializeDocument()
        {
            try
            {
                // IsUserPrivileged must assign this out argument, so the initial true never
                // survives the call.
                bool schrijfrechtenExecuted = true;
                // The check is keyed by the same embedded string id as the constructor, 43170.
                bool schrijfrechten =
                   UtilityBase.Current.IsUserPrivileged(
                      EmbeddedStringReader.ReadString(43170),
                      out schrijfrechtenExecuted);
            }
            catch (Exception ex)
            {
                // A failing privilege lookup is reported and swallowed, so InitializeDocument
                // never throws.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Small icon.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                // Returns the interaction_16 image from the project resources.
                return Draritix.Producer.Windows.Forms.Properties.Resources.interaction_16;
            }
        }
    }
}
