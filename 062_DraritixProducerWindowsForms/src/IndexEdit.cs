/*
 * Defines the details editor for index records. A static constructor builds one shared set of
 * field definitions: table code and application code, each with a picklist, then name, unique flag
 * and create flag. Each instance passes that set and an embedded string to the DetailsEditBase
 * constructor. Each field's options and its boolean argument come from integers in embedded data
 * rather than inline literals. The overrides supply a help path and an icon, turn null input or
 * any conversion exception into a null result, and run a user privilege check keyed by the same
 * embedded string as the constructor.
 */
using System;
using System.Windows.Forms;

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
    // Purpose:		class to support an object of type: "fenladex_indexes".
    //
    //*****************************************************************************

    public class IndexEdit : DetailsEditBase<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations>
    {
        /// <summary>
        /// Shared by every IndexEdit instance and filled once in the static constructor. The
        /// runtime runs that constructor before the first instance is created, so the base
        /// constructor always receives a populated collection.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        //*****************************************************************************
        //
        // Purpose:		Static constructor
        //
        //*****************************************************************************
        static IndexEdit()
        {
            cellDefinitions =															// create the cells to displa
                new DetailsEditCellDefinitionCollection();

            // Field definitions for the tbe_code column cell

            DetailsEditColumnDefinition detailsEditColumnDefinition = cellDefinitions.DefaultGroup.Add();
            // All five fields are appended to the one column definition taken from the default
            // group. The options argument is an embedded integer cast to DetailsEditFieldOptions.
            // The later boolean is true for any nonzero embedded integer, so 0 gives false while 1
            // or -1 give true.
            detailsEditColumnDefinition.Add(
               FenladexIndexesVFields.Current.tbe_code,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27204),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27208) != 0,
               null,
               new PicklistOptions(
                  Draritix.Producer.Data.DataContext.Current.FenladexTbePicklistRFactory,
                  FenladexTbePicklistRFields.Current.tbe_label,
                  FenladexTbePicklistRFields.Current.tbe_code
                  ));

            // Field definitions for the application column

            detailsEditColumnDefinition.Add(
               FenladexIndexesVFields.Current.apn_code,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27212),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27216) != 0,
               null,
               new PicklistOptions(
                  Draritix.Producer.Data.DataContext.Current.FenladexApnPicklistRFactory,
                  FenladexApnPicklistRFields.Current.apn_label,
                  FenladexApnPicklistRFields.Current.apn_code
                  ));

            // Field definitions for the idx_name column

            detailsEditColumnDefinition.Add(
               FenladexIndexesVFields.Current.idx_name,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27220),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27224) != 0,
               null,
               null);
            // The flag fields, like idx_name, pass null as the final argument, so they get no
            // picklist.
            detailsEditColumnDefinition.Add(
               FenladexIndexesVFields.Current.idx_unique_flag,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27228),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27232) != 0,
               null,
               null);
            detailsEditColumnDefinition.Add(
               FenladexIndexesVFields.Current.idx_create_flag,
               null, null, null,
               (DetailsEditFieldOptions)EmbeddedDataReader.ReadInt32(27236),
               null, null, null, null, null, null,
               EmbeddedDataReader.ReadInt32(27240) != 0,
               null,
               null);
        }

        //*****************************************************************************
        //
        // Purpose:		Constructor
        //
        //*****************************************************************************
        public IndexEdit() : base(cellDefinitions, EmbeddedStringReader.ReadString(43068))
        {
        }

        //*****************************************************************************
        //
        // Purpose:		Locatie in de helpfile op internet.
        //
        //*****************************************************************************
        public override string HelpTopic
        {
            get
            {
                // The same page is used by the interaction editor, which adds an anchor to this
                // path.
                return "Draritix.BaseFramework/UserEntity.aspx";
            }
        }

        //*****************************************************************************
        //
        // Purpose:		Opbouwen van de inhoud gegenereerd aan de hand van een DataItem.
        //
        //*****************************************************************************
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // Any exception from the base conversion is reported through HandleUnexpectedException
            // and then falls through to the final return null, so callers get null rather than an
            // exception.
            try
            {
                // A null item returns early without calling the base conversion.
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
                // An out argument must be assigned by IsUserPrivileged, so this initial true is
                // always overwritten.
                bool schrijfrechtenExecuted = true;
                // The key matches the embedded string given to the base in the constructor;
                // changing one without the other makes this check use a different string.
                bool schrijfrechten =
                   UtilityBase.Current.IsUserPrivileged(
                      EmbeddedStringReader.ReadString(43068),
                      out schrijfrechtenExecuted);
            }
            catch (Exception ex)
            {
                // Privilege lookup failures are reported here and not rethrown, so document
                // initialization continues.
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
                // Returns the index_16 image from the project resources.
                return Draritix.Producer.Windows.Forms.Properties.Resources.index_16;
            }
        }
    } // of class
} // of namespace
