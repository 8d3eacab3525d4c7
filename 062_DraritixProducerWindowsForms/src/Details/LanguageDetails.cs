/*
 * Provides the details view for language records, built on a generic base class that takes the
 * language collection, entity, factory, fields and relations types. A static constructor builds
 * one cell-definition collection that every instance shares: a single default group of seven
 * read-only, searchable fields. Each instance hands that collection and the key "tsa_languages" to
 * the base class. Overrides supply the help topic and new edit and summary forms. Document
 * initialization asks the utility layer for the user's privilege on the same key and passes any
 * exception to the central handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Providers;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinSchedule;
using Draritix.Data;
using Draritix.Data.Logging;
using Draritix.Windows.Forms.Logging;
namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// Selects and views <see cref="Draritix.Producer.Data.FenladexLanguagesVEntity"/> objects.
  /// </summary>
  public class LanguageDetails : DetailsBase<FenladexLanguagesVCollection, FenladexLanguagesVEntity, FenladexLanguagesVFactory, FenladexLanguagesVFields, FenladexLanguagesVRelations>
  {
  
    /// <summary>
    /// Defines which columns and fields will be visualized, and in what way.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Static constructor, used to define what is shown in the main cells for an individual row.
    /// </summary>
    static LanguageDetails()
    {
      // The static constructor runs once, before the first instance is built, so cellDefinitions
      // is already filled when the instance constructor passes it to the base class.
      cellDefinitions = new DetailsCellDefinitionCollection();

      DetailsColumnDefinition group1;
      group1 = cellDefinitions.DefaultGroup.Add();
      // All seven Add calls differ only in the field. Each passes null for both middle arguments
      // and the same flags: read-only, searchable, and parsed for HTML, URLs, email addresses and
      // phone numbers.
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_code, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_description, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_language, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_territory, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
      group1.Add(Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_documentation, null, null, DetailsFieldOptions.ReadOnly | DetailsFieldOptions.ParseHtml | DetailsFieldOptions.ParseUrl | DetailsFieldOptions.ParseEmail | DetailsFieldOptions.ParsePhoneNumber | DetailsFieldOptions.Searchable);
    }
    /// <summary>
    /// The key "tsa_languages" also appears in HelpTopic and in the privilege check, so all three
    /// stay tied to the same name.
    /// </summary>
    public LanguageDetails() : base(cellDefinitions, "tsa_languages")
    {
    }

    public override string HelpTopic
    {
      get { return "tsa_languages"; }
    }

    /// <summary>
    /// Returns a fresh edit form on each call, so no form instance is shared between calls.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new LanguageEditForm();
    }

    /// <summary>
    /// Like CreateEditForm, this builds a new summary form each time it is called.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new LanguageSummaryForm();
    }

    protected override void InitializeDocument()
    {
      try
      {
          // show starts as true, and the call below assigns it through the out parameter.
          bool show = true;
          UtilityBase.Current.IsUserPrivileged("tsa_languages", out show);
      }
      catch (Exception exc)
      {
          // The exception is passed to the central handler and not rethrown, so InitializeDocument
          // returns normally even when the privilege check fails.
          UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, Lookups.StringHolder.Empty2);
      }
    }
  }
}
