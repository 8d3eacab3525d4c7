/*
 * Configures the details screen for a glossary term record through the generic details base. A
 * static constructor fills one shared cell-definition collection with a single default-group
 * column of six fields, whose display options come from embedded integers. Each instance gives
 * that collection and an embedded name to the base class and overrides the help topic, small icon
 * and form factories. InitializeDocument then asks for the user's privilege under the same name,
 * passing any exception to the shared handler.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Lookups;
using System;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Details of a 'glossary term'.
  /// The details list the characteristics of 'glossary term'.
  /// </summary>
  public class GlossaryTermDetails 
    : DetailsBase<
          FenladexGlossaryTermsVCollection, 
          FenladexGlossaryTermsVEntity, 
          FenladexGlossaryTermsVFactory, 
          FenladexGlossaryTermsVFields, 
          FenladexGlossaryTermsVRelations>
  {
    #region Details Definitions

    /// <summary>
    /// Shared by all instances; it is assigned and populated only in the static constructor below.
    /// </summary>
    private static readonly DetailsCellDefinitionCollection
      cellDefinitions;

    /// <summary>
    /// Executes once per application domain, before the first instance exists, so every instance
    /// sees the completed definitions.
    /// </summary>
    static GlossaryTermDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      // One column is created in the default group, and all six term fields are added to it.
      DetailsColumnDefinition defaultGroup = 
        cellDefinitions.DefaultGroup.Add();

      // Only the options argument carries a value, an integer from embedded data cast to
      // DetailsFieldOptions; the ten other arguments are null. Keys go up by four per field, 25624
      // through 25644.
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.gsy_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25624),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.apn_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25628),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.gtm_term,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25632),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25636),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.gtm_definition,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25640),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossaryTermsVFields.Current.gtm_documentation,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25644),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
    }

    #endregion

    /// <summary>
    /// Key 41302 also names the privilege checked in InitializeDocument; changing one read without
    /// the other separates the two.
    /// </summary>
    public GlossaryTermDetails()
      : base(
            cellDefinitions,
            EmbeddedStringReader.ReadString(41302))
    {
    }

    #region Screen specifications

    /// <summary>
    /// The topic in the support library.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        // The string is fetched on each access; no value is cached.
        return EmbeddedStringReader.ReadString(41231);
      }
    }

    public override Image IconSmall
    {
      get
      {
        return Resources.glossary_term_16;
      }
    }

    /// <summary>
    /// Each call creates a fresh edit form, as CreateSummaryForm does for the summary form.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new GlossaryTermEditForm();
    }

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new GlossaryTermSummaryForm();
    }

    #region InitializeDocument

    protected override void InitializeDocument()
    {
      try
      {
        bool saveAs;

        bool isGranted =
          UtilityBase.Current.IsUserPrivileged(
            EmbeddedStringReader.ReadString(41302),
            out saveAs);
      }
      catch (Exception exception)
      {
        // Any exception from the privilege query lands here. Both booleans come from embedded
        // integers and are true only when nonzero; the third argument is null.
        UtilityBase.Current.HandleUnexpectedException(
          exception,
          EmbeddedDataReader.ReadInt32(25616) != 0,
          null,
          EmbeddedDataReader.ReadInt32(25620) != 0,
          StringHolder.Value);
      }
    }

    #endregion

    #endregion
  }
}
