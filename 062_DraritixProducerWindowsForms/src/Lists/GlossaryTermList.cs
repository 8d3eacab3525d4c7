/*
 * Builds the glossary-term list screen the same way as the glossary list: a static set of six
 * view-field columns and the name "fenladex_glossary_terms" go to ListBase. The overrides supply
 * the help topic, icon, translated title and the term summary and edit forms. Unlike the glossary
 * list, it adds no context-menu entries and does not override the default fields. Its document
 * initialization only performs a privilege lookup for "Glossaries", and any exception from that
 * lookup goes to the shared exception handler.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Exceptions;
using Draritix.Data;
using Draritix.Producer.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms.Lists {
  /// <summary>
  /// List screen for glossary terms. It binds the shared column set and the "fenladex_glossary_terms"
  /// name to the base list, and supplies the term summary and edit forms.
  /// </summary>
  public class GlossaryTermList : ListBase<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations>
  {
    /// <summary>
    /// Every instance shares this collection, which the static constructor fills once.
    /// </summary>
    static private ColumnDefinitionCollection columnDefinitions;

    /// <summary>
    /// Runs once before the type is first used, so the collection is ready before any constructor
    /// passes it to the base. Each of the six Add calls passes a view field and then 23 option
    /// arguments that are all null, zero, false or an empty Nullable. The columns therefore differ
    /// only in their field, and four of those fields are the gtm_ ones.
    /// </summary>
    static GlossaryTermList () {
        columnDefinitions = new ColumnDefinitionCollection();
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.apn_code,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.gsy_code,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.gtm_term,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.gtm_definition,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
    columnDefinitions.Add(FenladexGlossaryTermsVFields.Current.gtm_documentation,
     (string)null,
    (string)null,
     (string)null,
    default(int?),
    0,
    (string)null,
    new Nullable<bool>(),
  false,
      false,
      false,
      (CustomDataFilterEventHandler)null,
      (string)null, 
      (Type)null, 
      (GetDataSourceEventHandler)null, 
      (IFactory)null, 
       (string)null, 
      (string)null, 
      (EntityField)null,
      (EntityField)null,
      (GetListFilterObjectEventHandler)null,
      (EntityField)null,
      (System.Drawing.Image)null,
      new Nullable<bool>()
     );
        }
        
    /// <summary>
    /// Every instance hands the same static column collection and list name to the base.
    /// </summary>
    public GlossaryTermList()
      : base(columnDefinitions, "fenladex_glossary_terms")
    {
    }

    public override string HelpTopic
    {
      get
      {
        return "Glossary_terms";
      }
    }        

    /// <summary>
    /// A new summary form is created on every call, so no form instance is shared between calls.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new GlossaryTermSummaryForm();
    }

    /// <summary>
    /// A new edit form is created on every call, so no edit state carries over from a previous
    /// call.
    /// </summary>
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new GlossaryTermEditForm();
    }

    /// <summary>
    /// Nothing here changes the context menu, so no custom buttons are registered.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool hasGroupPrivilege;
        UtilityBase.Current.IsUserPrivileged("Glossaries", out hasGroupPrivilege);
      }
      catch(Exception e)
      {
        // An exception from the privilege lookup goes to the shared handler and does not escape
        // initialization.
        UtilityBase.Current.HandleUnexpectedException(e, false);
      }
    }

    public override System.Drawing.Image IconSmall
    {
      get
      {
        // The small icon comes from the compiled resources, separate from the glossary list's
        // icon.
        return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_gtm_all;
      }
    }

    public override string BaseTitle
    {
      get
      {
        // The title is read from the current translations on every get.
        return DataContext.Current.Translations.fenladex_glossary_terms;
      }
    }
  }
}
#pragma warning restore 1591
