/*
 * Configures the details screen for a glossary record on top of the generic details base. A static
 * constructor builds one cell-definition collection, shared by all instances, whose default group
 * lists six fields with options read from embedded data. Each instance passes that collection and
 * an embedded name string to the base, supplies a help topic, an icon and edit and summary form
 * factories, and checks the user's privilege for that same name when the document initialises.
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
  /// Details of a 'glossary'.
  /// The details list the characteristics of 'glossary'.
  /// </summary>
  public class GlossaryDetails 
    : DetailsBase<
          FenladexGlossariesVCollection, 
          FenladexGlossariesVEntity, 
          FenladexGlossariesVFactory, 
          FenladexGlossariesVFields, 
          FenladexGlossariesVRelations>
  {
    #region Details Definitions

    /// <summary>
    /// Filled once by the static constructor and shared by every instance; readonly fixes the
    /// reference, not the contents.
    /// </summary>
    private static readonly DetailsCellDefinitionCollection
      cellDefinitions;

    /// <summary>
    /// Runs once before the first instance is created or a static member is used, so the
    /// definitions exist before the instance constructor hands them on.
    /// </summary>
    static GlossaryDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();

      DetailsColumnDefinition defaultGroup = 
        cellDefinitions.DefaultGroup.Add();

      // Each field is added with only its options set, cast from an integer read from embedded
      // data; the other ten arguments are null. The read keys rise by four per field, from 25660
      // to 25680.
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.apn_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25660),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.gsy_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25664),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.gsy_description,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25668),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.lge_code,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25672),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.gsy_copyright,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25676),
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        null);
      defaultGroup.Add(
        FenladexGlossariesVFields.Current.gsy_documentation,
        null,
        null,
        (DetailsFieldOptions)EmbeddedDataReader.ReadInt32(25680),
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
    /// The string read with key 41420 is read again in InitializeDocument, so the base and the
    /// privilege check use the same name.
    /// </summary>
    public GlossaryDetails()
      : base(
            cellDefinitions,
            EmbeddedStringReader.ReadString(41420))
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
        return EmbeddedStringReader.ReadString(41357);
      }
    }

    public override Image IconSmall
    {
      get
      {
        return Resources.glossary_16;
      }
    }

    /// <summary>
    /// Returns a new form on each call; this class keeps no reference to it.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new GlossaryEditForm();
    }

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new GlossarySummaryForm();
    }

    #region InitializeDocument

    protected override void InitializeDocument()
    {
      try
      {
        bool saveAs;

        bool isGranted =
          UtilityBase.Current.IsUserPrivileged(
            EmbeddedStringReader.ReadString(41420),
            out saveAs);
      }
      catch (Exception exception)
      {
        // Exceptions from the string read or the privilege query stop here. The two flags are true
        // when their embedded integers are nonzero, and StringHolder.Value goes in as the last
        // argument.
        UtilityBase.Current.HandleUnexpectedException(
          exception,
          EmbeddedDataReader.ReadInt32(25652) != 0,
          null,
          EmbeddedDataReader.ReadInt32(25656) != 0,
          StringHolder.Value);
      }
    }

    #endregion

    #endregion
  }
}
