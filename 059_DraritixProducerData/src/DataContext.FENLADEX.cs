/*
 * Connects the shared Draritix data context to this producer's database objects. It supplies
 * default collaborators, a set of fixed names that callers read through overrides, and one typed
 * factory accessor per table or view. Callers normally reach it through the static Current
 * property, which creates a DataContext on first use and replaces a stored context of any other
 * type. Each factory property hands a lower-case object name to the base GetFactory.
 * MapTableNameToFactory answers the reverse question, turning a name of any case into a factory
 * type, and passes names it does not know, including null, to the base map.
 */
using System;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public class DataContext : DataContextBase
  {
    /// <summary>
    /// Lets a subclass inject its own collaborators. The typed accessors below cast the stored
    /// values back to ActionProcedures, Translations and TranslationKeys. A subclass that passes an
    /// object of none of those types (or their subclasses) therefore gets an InvalidCastException
    /// from the matching accessor, not from this constructor. The integration manager has no typed
    /// accessor in this class, so any IIntegrationManager passes through uncast.
    /// </summary>
    protected DataContext(ActionProceduresBase actionProcedures, IIntegrationManager integrationManager, ITranslations translations, ITranslationKeys translationKeys)
      : base(actionProcedures, integrationManager, translations, translationKeys)
    {}

    /// <summary>
    /// Wires a fresh default implementation of each collaborator. Because this constructor is
    /// private, only code inside this class can call it, and Current is where that happens. Outside
    /// code cannot write new DataContext(); subclasses must go through the protected constructor
    /// and choose their own collaborators.
    /// </summary>
    private DataContext()
      : base(new ActionProcedures(), new IntegrationManager(), new Translations(), new TranslationKeys())
    {}

    /// <summary>
    /// Hides the base static property with a typed one. Static members are not virtual, so code
    /// that reads DataContextBase.Current directly gets whatever is stored there without the checks
    /// below. Only reads through DataContext.Current create or replace the instance, and the first
    /// such read decides which object later base-typed reads see.
    /// </summary>
    public new static DataContext Current
    {
      get
      {
        // First use: nothing is stored yet, so a default context is built and placed in the shared
        // base slot, where readers of DataContextBase.Current also find it.
        if (DataContextBase.Current == null)
        {
          DataContextBase.Current = new DataContext();
        }

        // Catches a slot that holds some other DataContextBase subclass. The as-cast yields null
        // for such an object, so it is replaced with a fresh default DataContext built by the
        // private constructor. Code that already holds the old object keeps its reference, because
        // nothing here disposes or alters it. After this swap, base-typed readers see the new
        // object.
        if (DataContextBase.Current as DataContext == null)
        {
          DataContextBase.Current = new DataContext();
        }

        // The base property is typed as DataContextBase, so a cast is needed to return the derived
        // type. After the two checks the stored value is a DataContext as long as the base setter
        // keeps what was assigned to it.
        return (DataContext) DataContextBase.Current;
      }
    }

    /// <summary>
    /// Gives callers the concrete ActionProcedures without a cast at each call site. The explicit
    /// cast throws InvalidCastException when the base holds an ActionProceduresBase of another
    /// type, which can only come through the protected constructor. A null stored value casts to
    /// null without error.
    /// </summary>
    public new ActionProcedures ActionProcedures
    {
      get
      {
        return (ActionProcedures) base.ActionProcedures;
      }
    }

    /// <summary>
    /// Same pattern as ActionProcedures, applied to the ITranslations collaborator. Only an
    /// instance of Translations or of a type derived from it passes the cast. The default context
    /// built by the private constructor supplies new Translations(), so it satisfies the cast.
    /// </summary>
    public new Translations Translations
    {
      get
      {
        return (Translations) base.Translations;
      }
    }

    /// <summary>
    /// Returns the key collaborator cast to the concrete TranslationKeys. The private constructor
    /// passes new TranslationKeys(), so the default context satisfies this cast. A subclass
    /// supplying another ITranslationKeys implementation fails here on first read, not at
    /// construction.
    /// </summary>
    public new TranslationKeys TranslationKeys
    {
      get
      {
        return (TranslationKeys) base.TranslationKeys;
      }
    }

    /// <summary>
    /// Fixed identifier of this context, written as a literal copy of the fully qualified type
    /// name. Renaming or moving the class does not change it, and changing it does not rename the
    /// class.
    /// </summary>
    public override string SystemName
    {
      get { return "Draritix.Producer.Data.DataContext"; }
    }

    public override string Version
    {
      get { return "ver 2014.1.6.0 (2014-05-06.0)  Copyright 2014 Draritix"; }
    }

    /// <summary>
    /// Stands on its own rather than being cut out of Version. The two overrides share no code, so
    /// a caller comparing them sees only what each literal holds.
    /// </summary>
    public override string CopyrightText
    {
      get { return "Copyright 2014 Draritix"; }
    }

    /// <summary>
    /// Each procedure-name override from here down returns a database object name as a plain
    /// literal. Because they are overrides, any caller reading one of these properties through a
    /// DataContextBase reference gets these strings by virtual dispatch. A rename on the database
    /// side therefore needs the matching literal changed here, because the class does not validate
    /// the strings.
    /// </summary>
    public override string TimeTravelProcedure
    {
      get { return "FENLADEX_INTERACTION"; }
    }

    /// <summary>
    /// Part of a set of three session-info names, with the password variant and the unset name
    /// below. They are independent literals, so changing one does not change the others.
    /// </summary>
    public override string SetSessionInfoProcedure
    {
      get { return "SET_DB_SESSION_INFO"; }
    }

    /// <summary>
    /// Differs from the plain set-session name only by its suffix. A caller choosing between the
    /// two properties picks a different database object and does not get a parameter switch.
    /// </summary>
    public override string SetSessionInfoWithPasswordProcedure
    {
      get { return "SET_DB_SESSION_INFO_WITH_PASSWORD"; }
    }

    /// <summary>
    /// Counterpart to the set-session names above. The three names share no code, so they must be
    /// kept in step with the database by hand.
    /// </summary>
    public override string UnsetSessionInfoProcedure
    {
      get { return "UNSET_DB_SESSION_INFO"; }
    }

    /// <summary>
    /// Unlike most names in this group, this one has no underscore. A search for the others' naming
    /// pattern will not turn it up.
    /// </summary>
    public override string TranslateKeysProcedure
    {
      get { return "TRANSLATE"; }
    }

    /// <summary>
    /// Returned as a bare literal with no schema prefix, so resolving it is left to whatever
    /// executes it.
    /// </summary>
    public override string GetLastIdProcedure
    {
      get { return "LAST_ID"; }
    }

    /// <summary>
    /// Distinct from TimeTravelProcedure although both names end in INTERACTION. Swapping the two
    /// literals would send each caller to the other database object.
    /// </summary>
    public override string RegisterInteractionProcedure
    {
      get { return "UDF_INTERACTION"; }
    }

      /// <summary>
      /// Every factory property below follows the same pattern. It asks the base class for the
      /// factory of the given type under a lower-case table or view name. That string must match
      /// the case label that maps to the same type in MapTableNameToFactory, so a lookup by
      /// property and a lookup by name agree. A new table or view therefore needs both a property
      /// here and a case label there. The unqualified type names resolve in Draritix.Producer.Data
      /// before the imported Draritix.Data, because the enclosing namespace is searched first.
      /// </summary>
      public FenladexActiveSessionsRFactory FenladexActiveSessionsRFactory
      {
        get
        {
          // The literal is already lower case, so it matches its case label in
          // MapTableNameToFactory without change. For example, a caller passing
          // "Fenladex_Active_Sessions_R" to that method is lowered to this exact text and gets the
          // same type that this property requests.
          return GetFactory<FenladexActiveSessionsRFactory>(@"fenladex_active_sessions_r");
        }
      }

      public FenladexAlePicklistRFactory FenladexAlePicklistRFactory
      {
        get
        {
          // The name is only ever passed as a literal to GetFactory. A typo in it would not be
          // caught at compile time, only when the factory is requested.
          return GetFactory<FenladexAlePicklistRFactory>(@"fenladex_ale_picklist_r");
        }
      }

      public FenladexApnLanguagesVFactory FenladexApnLanguagesVFactory
      {
        get
        {
          // Shares the apn segment with the picklist below but uses the _v suffix. The two names
          // map to different types, so the suffix is part of the match.
          return GetFactory<FenladexApnLanguagesVFactory>(@"fenladex_apn_languages_v");
        }
      }

      public FenladexApnPicklistRFactory FenladexApnPicklistRFactory
      {
        get
        {
          // Differs from the languages view above in everything after the apn segment. Each name
          // is a separate case label, so neither resolves to the other's factory.
          return GetFactory<FenladexApnPicklistRFactory>(@"fenladex_apn_picklist_r");
        }
      }

      public FenladexApplicationUsersVFactory FenladexApplicationUsersVFactory
      {
        get
        {
          // Not to be confused with fenladex_applications_v below. The longer name is not a prefix
          // match of the shorter, and each has its own case label and factory type.
          return GetFactory<FenladexApplicationUsersVFactory>(@"fenladex_application_users_v");
        }
      }

      public FenladexApplicationsVFactory FenladexApplicationsVFactory
      {
        get
        {
          // The string switch compares whole strings, so "fenladex_applications_v" and
          // "fenladex_application_users_v" never collide even though they share a stem.
          return GetFactory<FenladexApplicationsVFactory>(@"fenladex_applications_v");
        }
      }

      public FenladexAttributeRulesVFactory FenladexAttributeRulesVFactory
      {
        get
        {
          // Its case label in MapTableNameToFactory returns FenladexAttributeRulesVFactory, the
          // same type requested here, so the lookups by property and by name agree.
          return GetFactory<FenladexAttributeRulesVFactory>(@"fenladex_attribute_rules_v");
        }
      }

      public FenladexAurPicklistRFactory FenladexAurPicklistRFactory
      {
        get
        {
          // One of the _picklist_r accessors. Each picklist name has its own factory type, so no
          // shared picklist factory is involved.
          return GetFactory<FenladexAurPicklistRFactory>(@"fenladex_aur_picklist_r");
        }
      }

      public FenladexCdePicklistRFactory FenladexCdePicklistRFactory
      {
        get
        {
          // The three-letter segment is copied exactly into both the literal and the type name.
          // Renaming one without the other breaks the link between property and case label.
          return GetFactory<FenladexCdePicklistRFactory>(@"fenladex_cde_picklist_r");
        }
      }

      public FenladexCodeValuesVFactory FenladexCodeValuesVFactory
      {
        get
        {
          // Pairs with fenladex_codes_v below. The values view and the codes view map to different
          // factory types even though their names overlap.
          return GetFactory<FenladexCodeValuesVFactory>(@"fenladex_code_values_v");
        }
      }

      public FenladexCodesVFactory FenladexCodesVFactory
      {
        get
        {
          // Shorter sibling of the code values view. Because matching is whole-string,
          // "fenladex_codes_v" never resolves to the values factory.
          return GetFactory<FenladexCodesVFactory>(@"fenladex_codes_v");
        }
      }

      public FenladexColumnsRFactory FenladexColumnsRFactory
      {
        get
        {
          // The plain columns name, separate from the gui, mve, index, table and view column names
          // further down. Each of these maps to its own factory type.
          return GetFactory<FenladexColumnsRFactory>(@"fenladex_columns_r");
        }
      }

      public FenladexCompositionExtensionsRFactory FenladexCompositionExtensionsRFactory
      {
        get
        {
          // First of four composition accessors. Each has its own literal and case label, so
          // adding a fifth needs both a property and a label.
          return GetFactory<FenladexCompositionExtensionsRFactory>(@"fenladex_composition_extensions_r");
        }
      }

      public FenladexCompositionModelsRFactory FenladexCompositionModelsRFactory
      {
        get
        {
          // Resolves to FenladexCompositionModelsRFactory. A caller passing
          // "FENLADEX_COMPOSITION_MODELS_R" is lowered to this literal and gets the same type.
          return GetFactory<FenladexCompositionModelsRFactory>(@"fenladex_composition_models_r");
        }
      }

      public FenladexCompositionTemplatesRFactory FenladexCompositionTemplatesRFactory
      {
        get
        {
          // Distinct from the tmpl_s_r name below. The full templates name and the shortened one
          // are separate case labels returning different types.
          return GetFactory<FenladexCompositionTemplatesRFactory>(@"fenladex_composition_templates_r");
        }
      }

      public FenladexCompositionTmplSRFactory FenladexCompositionTmplSRFactory
      {
        get
        {
          // The segment "tmpl_s" appears in the type name as TmplS, so the literal and the type
          // name follow the same spelling rule as the others.
          return GetFactory<FenladexCompositionTmplSRFactory>(@"fenladex_composition_tmpl_s_r");
        }
      }

      public FenladexContentsVFactory FenladexContentsVFactory
      {
        get
        {
          // Plain view accessor. Its case label in MapTableNameToFactory returns the same
          // FenladexContentsVFactory type requested here.
          return GetFactory<FenladexContentsVFactory>(@"fenladex_contents_v");
        }
      }

      public FenladexContextSettingsVFactory FenladexContextSettingsVFactory
      {
        get
        {
          // Shares the word settings with fenladex_settings_v further down, but the two are
          // separate names and separate types.
          return GetFactory<FenladexContextSettingsVFactory>(@"fenladex_context_settings_v");
        }
      }

      public FenladexControlExtensionsRFactory FenladexControlExtensionsRFactory
      {
        get
        {
          // First of three control accessors, which mirror the composition group above.
          // Extensions, templates and tmpl_s each map to their own factory type.
          return GetFactory<FenladexControlExtensionsRFactory>(@"fenladex_control_extensions_r");
        }
      }

      public FenladexControlTemplatesRFactory FenladexControlTemplatesRFactory
      {
        get
        {
          // Whole-string matching keeps this name apart from fenladex_control_tmpl_s_r, even
          // though both describe control templates.
          return GetFactory<FenladexControlTemplatesRFactory>(@"fenladex_control_templates_r");
        }
      }

      public FenladexControlTmplSRFactory FenladexControlTmplSRFactory
      {
        get
        {
          // Parallel to the composition tmpl_s name. The two differ only in the control versus
          // composition segment, and each maps to its own type.
          return GetFactory<FenladexControlTmplSRFactory>(@"fenladex_control_tmpl_s_r");
        }
      }

      public FenladexCurrentBlockingLocksRFactory FenladexCurrentBlockingLocksRFactory
      {
        get
        {
          // The longest word sequence among the _r names here. The literal must match its case
          // label character for character after lowering.
          return GetFactory<FenladexCurrentBlockingLocksRFactory>(@"fenladex_current_blocking_locks_r");
        }
      }

      public FenladexCvePicklistRFactory FenladexCvePicklistRFactory
      {
        get
        {
          // Another picklist accessor. Its three-letter segment differs from cde above by one
          // letter, so a typo here could silently select another object name.
          return GetFactory<FenladexCvePicklistRFactory>(@"fenladex_cve_picklist_r");
        }
      }

      public FenladexDatasetMappingsVFactory FenladexDatasetMappingsVFactory
      {
        get
        {
          // First of three dataset accessors. Mappings, rows and the datasets view each have their
          // own case label and factory type.
          return GetFactory<FenladexDatasetMappingsVFactory>(@"fenladex_dataset_mappings_v");
        }
      }

      public FenladexDatasetRowsVFactory FenladexDatasetRowsVFactory
      {
        get
        {
          // Resolves by name to FenladexDatasetRowsVFactory. "fenladex_dataset_rows_v" and
          // "fenladex_datasets_v" share a stem, but each is matched as a whole string.
          return GetFactory<FenladexDatasetRowsVFactory>(@"fenladex_dataset_rows_v");
        }
      }

      public FenladexDatasetsVFactory FenladexDatasetsVFactory
      {
        get
        {
          // The plural datasets view. It is separate from the singular-stem dataset mappings and
          // rows names above.
          return GetFactory<FenladexDatasetsVFactory>(@"fenladex_datasets_v");
        }
      }

      public FenladexDbCtxRFactory FenladexDbCtxRFactory
      {
        get
        {
          // Shares the db prefix with the sessions name below. Each maps to its own type, so the
          // prefix alone selects nothing.
          return GetFactory<FenladexDbCtxRFactory>(@"fenladex_db_ctx_r");
        }
      }

      public FenladexDbSessionsRFactory FenladexDbSessionsRFactory
      {
        get
        {
          // Separate from fenladex_active_sessions_r at the top. Both mention sessions but resolve
          // to different factory types.
          return GetFactory<FenladexDbSessionsRFactory>(@"fenladex_db_sessions_r");
        }
      }

      public FenladexDocumentsRFactory FenladexDocumentsRFactory
      {
        get
        {
          // Plain _r accessor. Its case label returns FenladexDocumentsRFactory, matching the type
          // requested here.
          return GetFactory<FenladexDocumentsRFactory>(@"fenladex_documents_r");
        }
      }

      public FenladexDssPicklistRFactory FenladexDssPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its literal differs from dte below by one letter, so the exact
          // spelling decides which factory is returned.
          return GetFactory<FenladexDssPicklistRFactory>(@"fenladex_dss_picklist_r");
        }
      }

      public FenladexDtePicklistRFactory FenladexDtePicklistRFactory
      {
        get
        {
          // Paired by shape with the dss picklist above. Both follow the
          // three-letter-segment-plus-_picklist_r form.
          return GetFactory<FenladexDtePicklistRFactory>(@"fenladex_dte_picklist_r");
        }
      }

      public FenladexDualVFactory FenladexDualVFactory
      {
        get
        {
          // Its case label returns FenladexDualVFactory, so a lookup by the name "fenladex_dual_v"
          // and this property agree.
          return GetFactory<FenladexDualVFactory>(@"fenladex_dual_v");
        }
      }

      public FenladexFtnPicklistRFactory FenladexFtnPicklistRFactory
      {
        get
        {
          // Picklist accessor. It is distinct from fenladex_functions_v below even though the two
          // sit next to each other in both lists.
          return GetFactory<FenladexFtnPicklistRFactory>(@"fenladex_ftn_picklist_r");
        }
      }

      public FenladexFunctionsVFactory FenladexFunctionsVFactory
      {
        get
        {
          // Separate from the role, my and web function names further down. Each of those has its
          // own literal and type.
          return GetFactory<FenladexFunctionsVFactory>(@"fenladex_functions_v");
        }
      }

      public FenladexGlossariesVFactory FenladexGlossariesVFactory
      {
        get
        {
          // Plural glossaries view, kept apart from the glossary terms view below by whole-string
          // matching.
          return GetFactory<FenladexGlossariesVFactory>(@"fenladex_glossaries_v");
        }
      }

      public FenladexGlossaryTermsVFactory FenladexGlossaryTermsVFactory
      {
        get
        {
          // Resolves to FenladexGlossaryTermsVFactory. A lookup with "FENLADEX_GLOSSARY_TERMS_V"
          // is lowered to this literal first.
          return GetFactory<FenladexGlossaryTermsVFactory>(@"fenladex_glossary_terms_v");
        }
      }

      public FenladexGsyPicklistRFactory FenladexGsyPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment is copied into the type name as Gsy, following the same
          // casing rule as the other picklists.
          return GetFactory<FenladexGsyPicklistRFactory>(@"fenladex_gsy_picklist_r");
        }
      }

      public FenladexGuiColumnsRFactory FenladexGuiColumnsRFactory
      {
        get
        {
          // One of several column accessors. The gui prefix is part of the match, so this name
          // never resolves to the plain columns factory.
          return GetFactory<FenladexGuiColumnsRFactory>(@"fenladex_gui_columns_r");
        }
      }

      public FenladexIndexColumnsVFactory FenladexIndexColumnsVFactory
      {
        get
        {
          // Pairs with the indexes view below. The column view and the index view map to separate
          // types.
          return GetFactory<FenladexIndexColumnsVFactory>(@"fenladex_index_columns_v");
        }
      }

      public FenladexIndexesVFactory FenladexIndexesVFactory
      {
        get
        {
          // Sibling of the index columns view. Because matching is whole-string,
          // "fenladex_indexes_v" cannot be mistaken for it.
          return GetFactory<FenladexIndexesVFactory>(@"fenladex_indexes_v");
        }
      }

      public FenladexInstallationsRFactory FenladexInstallationsRFactory
      {
        get
        {
          // Plain _r accessor. Its case label sits in the same position in the switch as this
          // property sits here, though the order has no effect on matching.
          return GetFactory<FenladexInstallationsRFactory>(@"fenladex_installations_r");
        }
      }

      public FenladexInteractionsVFactory FenladexInteractionsVFactory
      {
        get
        {
          // Separate from the TimeTravelProcedure and RegisterInteractionProcedure names above.
          // Those are procedure names and are not looked up through the factory map.
          return GetFactory<FenladexInteractionsVFactory>(@"fenladex_interactions_v");
        }
      }

      public FenladexDraritixNewsRFactory FenladexDraritixNewsRFactory
      {
        get
        {
          // Placed after interactions rather than in strict alphabetical order, here and in the
          // switch. Neither property lookup nor string-switch matching depends on order.
          return GetFactory<FenladexDraritixNewsRFactory>(@"fenladex_draritix_news_r");
        }
      }

      public FenladexLanguagesVFactory FenladexLanguagesVFactory
      {
        get
        {
          // Separate from fenladex_apn_languages_v and fenladex_module_languages_v. All three
          // mention languages but resolve to different types.
          return GetFactory<FenladexLanguagesVFactory>(@"fenladex_languages_v");
        }
      }

      public FenladexLceUsageRFactory FenladexLceUsageRFactory
      {
        get
        {
          // Plain _r accessor. Its case label returns FenladexLceUsageRFactory, the same type
          // requested here.
          return GetFactory<FenladexLceUsageRFactory>(@"fenladex_lce_usage_r");
        }
      }

      public FenladexLgePicklistRFactory FenladexLgePicklistRFactory
      {
        get
        {
          // Distinct from fenladex_my_lge_picklist_r further down. The my_ prefix is part of the
          // match, so each name has its own factory.
          return GetFactory<FenladexLgePicklistRFactory>(@"fenladex_lge_picklist_r");
        }
      }

      public FenladexLggParameterValuesVFactory FenladexLggParameterValuesVFactory
      {
        get
        {
          // Resolves by name to FenladexLggParameterValuesVFactory. The three-letter segment
          // spelled lgg differs from lge above by one letter.
          return GetFactory<FenladexLggParameterValuesVFactory>(@"fenladex_lgg_parameter_values_v");
        }
      }

      public FenladexLicensesVFactory FenladexLicensesVFactory
      {
        get
        {
          // Plain view accessor. A lookup with "Fenladex_Licenses_V" is lowered to this literal
          // and returns the same type.
          return GetFactory<FenladexLicensesVFactory>(@"fenladex_licenses_v");
        }
      }

      public FenladexLoggingVFactory FenladexLoggingVFactory
      {
        get
        {
          // Separate from the lov logging level name below. One is a view and the other an _r
          // source, and they map to different types.
          return GetFactory<FenladexLoggingVFactory>(@"fenladex_logging_v");
        }
      }

      public FenladexLovAreActionMomentRFactory FenladexLovAreActionMomentRFactory
      {
        get
        {
          // First of eight lov accessors, which run down to fenladex_lov_tbe_data_r. The action
          // moment name is longer than the action name below, and whole-string matching keeps them
          // apart.
          return GetFactory<FenladexLovAreActionMomentRFactory>(@"fenladex_lov_are_action_moment_r");
        }
      }

      public FenladexLovAreActionRFactory FenladexLovAreActionRFactory
      {
        get
        {
          // Shorter sibling of the action moment name. "fenladex_lov_are_action_r" matches only
          // its own case label, never the longer one.
          return GetFactory<FenladexLovAreActionRFactory>(@"fenladex_lov_are_action_r");
        }
      }

      public FenladexLovAreEventRFactory FenladexLovAreEventRFactory
      {
        get
        {
          // Third name under the lov_are stem. It maps to its own type like the two action names
          // above.
          return GetFactory<FenladexLovAreEventRFactory>(@"fenladex_lov_are_event_r");
        }
      }

      public FenladexLovDataTypeRFactory FenladexLovDataTypeRFactory
      {
        get
        {
          // Lov accessor. Its case label returns FenladexLovDataTypeRFactory, matching the type
          // requested here.
          return GetFactory<FenladexLovDataTypeRFactory>(@"fenladex_lov_data_type_r");
        }
      }

      public FenladexLovDeleteRuleRFactory FenladexLovDeleteRuleRFactory
      {
        get
        {
          // Lov accessor. A name lookup with upper-case letters is lowered before matching, so
          // "FENLADEX_LOV_DELETE_RULE_R" returns this same type.
          return GetFactory<FenladexLovDeleteRuleRFactory>(@"fenladex_lov_delete_rule_r");
        }
      }

      public FenladexLovEvtCategoryRFactory FenladexLovEvtCategoryRFactory
      {
        get
        {
          // Lov accessor. Its evt segment is copied into the type name as Evt.
          return GetFactory<FenladexLovEvtCategoryRFactory>(@"fenladex_lov_evt_category_r");
        }
      }

      public FenladexLovLoggingLevelRFactory FenladexLovLoggingLevelRFactory
      {
        get
        {
          // Lov accessor, separate from fenladex_logging_v above.
          return GetFactory<FenladexLovLoggingLevelRFactory>(@"fenladex_lov_logging_level_r");
        }
      }

      public FenladexLovTbeDataRFactory FenladexLovTbeDataRFactory
      {
        get
        {
          // Last of the eight lov accessors. Its tbe segment also appears in
          // fenladex_tbe_picklist_r, but the two names map to different types.
          return GetFactory<FenladexLovTbeDataRFactory>(@"fenladex_lov_tbe_data_r");
        }
      }

      public FenladexMasterTablePerViewRFactory FenladexMasterTablePerViewRFactory
      {
        get
        {
          // Plain _r accessor. Its case label returns FenladexMasterTablePerViewRFactory.
          return GetFactory<FenladexMasterTablePerViewRFactory>(@"fenladex_master_table_per_view_r");
        }
      }

      public FenladexMdePicklistRFactory FenladexMdePicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment differs from mle below by one letter.
          return GetFactory<FenladexMdePicklistRFactory>(@"fenladex_mde_picklist_r");
        }
      }

      public FenladexMlePicklistRFactory FenladexMlePicklistRFactory
      {
        get
        {
          // Picklist accessor, paired by shape with the mde picklist above.
          return GetFactory<FenladexMlePicklistRFactory>(@"fenladex_mle_picklist_r");
        }
      }

      public FenladexModuleLanguagesVFactory FenladexModuleLanguagesVFactory
      {
        get
        {
          // First of four module accessors. Languages, parameters, view usages and the modules
          // view each map to their own type.
          return GetFactory<FenladexModuleLanguagesVFactory>(@"fenladex_module_languages_v");
        }
      }

      public FenladexModuleParametersVFactory FenladexModuleParametersVFactory
      {
        get
        {
          // Separate from fenladex_lgg_parameter_values_v above even though both involve
          // parameters.
          return GetFactory<FenladexModuleParametersVFactory>(@"fenladex_module_parameters_v");
        }
      }

      public FenladexModuleViewUsagesVFactory FenladexModuleViewUsagesVFactory
      {
        get
        {
          // The longest of the module names. Whole-string matching keeps it apart from
          // fenladex_modules_v.
          return GetFactory<FenladexModuleViewUsagesVFactory>(@"fenladex_module_view_usages_v");
        }
      }

      public FenladexModulesVFactory FenladexModulesVFactory
      {
        get
        {
          // Plural modules view. It does not match any of the longer module names above by prefix.
          return GetFactory<FenladexModulesVFactory>(@"fenladex_modules_v");
        }
      }

      public FenladexMveColumnsRFactory FenladexMveColumnsRFactory
      {
        get
        {
          // One of the column accessors. The mve segment is part of the match.
          return GetFactory<FenladexMveColumnsRFactory>(@"fenladex_mve_columns_r");
        }
      }

      public FenladexMyApplicationsPubRFactory FenladexMyApplicationsPubRFactory
      {
        get
        {
          // Differs from fenladex_my_applications_r below only by the _pub segment. The two map to
          // separate types, so swapping their literals would return the wrong factory.
          return GetFactory<FenladexMyApplicationsPubRFactory>(@"fenladex_my_applications_pub_r");
        }
      }

      public FenladexMyApplicationsRFactory FenladexMyApplicationsRFactory
      {
        get
        {
          // Shorter sibling of the _pub name above. It is matched as a whole string.
          return GetFactory<FenladexMyApplicationsRFactory>(@"fenladex_my_applications_r");
        }
      }

      public FenladexMyFunctionIdsRFactory FenladexMyFunctionIdsRFactory
      {
        get
        {
          // Pairs with fenladex_my_functions_r below. The ids name and the plain name resolve to
          // different types.
          return GetFactory<FenladexMyFunctionIdsRFactory>(@"fenladex_my_function_ids_r");
        }
      }

      public FenladexMyFunctionsRFactory FenladexMyFunctionsRFactory
      {
        get
        {
          // Separate from fenladex_web_my_functions_r further down. The web_ prefix makes that
          // name distinct.
          return GetFactory<FenladexMyFunctionsRFactory>(@"fenladex_my_functions_r");
        }
      }

      public FenladexMyLgePicklistRFactory FenladexMyLgePicklistRFactory
      {
        get
        {
          // My-prefixed picklist. It is kept apart from fenladex_lge_picklist_r by its my_
          // segment.
          return GetFactory<FenladexMyLgePicklistRFactory>(@"fenladex_my_lge_picklist_r");
        }
      }

      public FenladexMyRolesRFactory FenladexMyRolesRFactory
      {
        get
        {
          // Separate from fenladex_roles_v and fenladex_user_roles_v. All three mention roles but
          // map to different types.
          return GetFactory<FenladexMyRolesRFactory>(@"fenladex_my_roles_r");
        }
      }

      public FenladexObjectOriginRFactory FenladexObjectOriginRFactory
      {
        get
        {
          // Pairs with fenladex_objects_r below. The origin name and the plural objects name
          // resolve to different types.
          return GetFactory<FenladexObjectOriginRFactory>(@"fenladex_object_origin_r");
        }
      }

      public FenladexObjectsRFactory FenladexObjectsRFactory
      {
        get
        {
          // Separate from fenladex_object_usages_v, which is declared after MapTableNameToFactory
          // and has no case label there.
          return GetFactory<FenladexObjectsRFactory>(@"fenladex_objects_r");
        }
      }

      public FenladexPartitionUsersVFactory FenladexPartitionUsersVFactory
      {
        get
        {
          // Pairs with the partitions view below. Each has its own case label and type.
          return GetFactory<FenladexPartitionUsersVFactory>(@"fenladex_partition_users_v");
        }
      }

      public FenladexPartitionsVFactory FenladexPartitionsVFactory
      {
        get
        {
          // Plural partitions view. Whole-string matching keeps it apart from the partition users
          // view.
          return GetFactory<FenladexPartitionsVFactory>(@"fenladex_partitions_v");
        }
      }

      public FenladexPreLoadRFactory FenladexPreLoadRFactory
      {
        get
        {
          // Plain _r accessor. Its case label returns FenladexPreLoadRFactory.
          return GetFactory<FenladexPreLoadRFactory>(@"fenladex_pre_load_r");
        }
      }

      public FenladexQtViewlistRFactory FenladexQtViewlistRFactory
      {
        get
        {
          // Separate from the querytool templates name below, although both relate by name to the
          // same area.
          return GetFactory<FenladexQtViewlistRFactory>(@"fenladex_qt_viewlist_r");
        }
      }

      public FenladexQuerytoolTemplatesRFactory FenladexQuerytoolTemplatesRFactory
      {
        get
        {
          // Its case label returns FenladexQuerytoolTemplatesRFactory, matching the type requested
          // here.
          return GetFactory<FenladexQuerytoolTemplatesRFactory>(@"fenladex_querytool_templates_r");
        }
      }

      public FenladexRefConstraintsVFactory FenladexRefConstraintsVFactory
      {
        get
        {
          // Separate from fenladex_ref_constraints_vv_r below and from
          // fenladex_used_by_ref_constraints_v after the switch. Each is a distinct string.
          return GetFactory<FenladexRefConstraintsVFactory>(@"fenladex_ref_constraints_v");
        }
      }

      public FenladexRefConstraintsVvRFactory FenladexRefConstraintsVvRFactory
      {
        get
        {
          // The vv segment appears in the type name as Vv. This name has its own case label,
          // separate from the _v view above.
          return GetFactory<FenladexRefConstraintsVvRFactory>(@"fenladex_ref_constraints_vv_r");
        }
      }

      public FenladexRfnPicklistRFactory FenladexRfnPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment differs from rle below by one letter.
          return GetFactory<FenladexRfnPicklistRFactory>(@"fenladex_rfn_picklist_r");
        }
      }

      public FenladexRlePicklistRFactory FenladexRlePicklistRFactory
      {
        get
        {
          // Picklist accessor, paired by shape with the rfn picklist above.
          return GetFactory<FenladexRlePicklistRFactory>(@"fenladex_rle_picklist_r");
        }
      }

      public FenladexRoleFunctionsVFactory FenladexRoleFunctionsVFactory
      {
        get
        {
          // Separate from fenladex_functions_v and the my and web function names. It has its own
          // case label.
          return GetFactory<FenladexRoleFunctionsVFactory>(@"fenladex_role_functions_v");
        }
      }

      public FenladexRolesVFactory FenladexRolesVFactory
      {
        get
        {
          // Plural roles view, kept apart from role functions and user roles by whole-string
          // matching.
          return GetFactory<FenladexRolesVFactory>(@"fenladex_roles_v");
        }
      }

      public FenladexServerPagesVFactory FenladexServerPagesVFactory
      {
        get
        {
          // Resolves by name to FenladexServerPagesVFactory. The same fields type also backs the
          // FenladexServerPagesVFilterFactory near the end of the class.
          return GetFactory<FenladexServerPagesVFactory>(@"fenladex_server_pages_v");
        }
      }

      public FenladexSessionTraceRFactory FenladexSessionTraceRFactory
      {
        get
        {
          // Plain _r accessor. Its case label returns FenladexSessionTraceRFactory.
          return GetFactory<FenladexSessionTraceRFactory>(@"fenladex_session_trace_r");
        }
      }

      public FenladexSettingsVFactory FenladexSettingsVFactory
      {
        get
        {
          // Plain settings view, distinct from the context settings view and the stg picklist.
          return GetFactory<FenladexSettingsVFactory>(@"fenladex_settings_v");
        }
      }

      public FenladexSourceCodeRFactory FenladexSourceCodeRFactory
      {
        get
        {
          // Pairs with fenladex_sources_r below. The two names map to different types.
          return GetFactory<FenladexSourceCodeRFactory>(@"fenladex_source_code_r");
        }
      }

      public FenladexSourcesRFactory FenladexSourcesRFactory
      {
        get
        {
          // Plural sources name, matched as a whole string.
          return GetFactory<FenladexSourcesRFactory>(@"fenladex_sources_r");
        }
      }

      public FenladexStgPicklistRFactory FenladexStgPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its case label returns FenladexStgPicklistRFactory.
          return GetFactory<FenladexStgPicklistRFactory>(@"fenladex_stg_picklist_r");
        }
      }

      public FenladexTableColumnsVFactory FenladexTableColumnsVFactory
      {
        get
        {
          // One of the column accessors. The table_ prefix makes it distinct from the plain
          // columns name.
          return GetFactory<FenladexTableColumnsVFactory>(@"fenladex_table_columns_v");
        }
      }

      public FenladexTablesPhysicalRFactory FenladexTablesPhysicalRFactory
      {
        get
        {
          // Separate from fenladex_tables_v below. The physical and view names resolve to
          // different types.
          return GetFactory<FenladexTablesPhysicalRFactory>(@"fenladex_tables_physical_r");
        }
      }

      public FenladexTablesVFactory FenladexTablesVFactory
      {
        get
        {
          // Plural tables view, not matched by the longer tables_physical name.
          return GetFactory<FenladexTablesVFactory>(@"fenladex_tables_v");
        }
      }

      public FenladexTbePicklistRFactory FenladexTbePicklistRFactory
      {
        get
        {
          // Picklist accessor. Its tbe segment also appears in the lov tbe data name, but the two
          // map to different types.
          return GetFactory<FenladexTbePicklistRFactory>(@"fenladex_tbe_picklist_r");
        }
      }

      public FenladexTcnPicklistRFactory FenladexTcnPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment differs from tln below by one letter.
          return GetFactory<FenladexTcnPicklistRFactory>(@"fenladex_tcn_picklist_r");
        }
      }

      public FenladexTlnPicklistRFactory FenladexTlnPicklistRFactory
      {
        get
        {
          // Picklist accessor, paired by shape with the tcn picklist above.
          return GetFactory<FenladexTlnPicklistRFactory>(@"fenladex_tln_picklist_r");
        }
      }

      public FenladexTransactionsVFactory FenladexTransactionsVFactory
      {
        get
        {
          // Its case label returns FenladexTransactionsVFactory. The same fields type backs
          // FenladexTransactionsVFilterFactory near the end of the class.
          return GetFactory<FenladexTransactionsVFactory>(@"fenladex_transactions_v");
        }
      }

      public FenladexTranslationsRFactory FenladexTranslationsRFactory
      {
        get
        {
          // First of three translations names: _r, _smoke_r and _v. Each maps to its own factory
          // type.
          return GetFactory<FenladexTranslationsRFactory>(@"fenladex_translations_r");
        }
      }

      public FenladexTranslationsSmokeRFactory FenladexTranslationsSmokeRFactory
      {
        get
        {
          // Matched only as a whole string. "fenladex_translations_smoke_r" never resolves to the
          // plain _r factory above.
          return GetFactory<FenladexTranslationsSmokeRFactory>(@"fenladex_translations_smoke_r");
        }
      }

      public FenladexTranslationsVFactory FenladexTranslationsVFactory
      {
        get
        {
          // The view form of the translations names. It is separate from the Translations
          // collaborator property, which does not go through GetFactory.
          return GetFactory<FenladexTranslationsVFactory>(@"fenladex_translations_v");
        }
      }

      public FenladexUrePicklistRFactory FenladexUrePicklistRFactory
      {
        get
        {
          // Picklist accessor. Its case label returns FenladexUrePicklistRFactory.
          return GetFactory<FenladexUrePicklistRFactory>(@"fenladex_ure_picklist_r");
        }
      }

      public FenladexUserRolesVFactory FenladexUserRolesVFactory
      {
        get
        {
          // Separate from fenladex_users_v below. The roles segment is part of the match.
          return GetFactory<FenladexUserRolesVFactory>(@"fenladex_user_roles_v");
        }
      }

      public FenladexUsersVFactory FenladexUsersVFactory
      {
        get
        {
          // Plural users view. It is kept apart from the usr picklist and user roles names.
          return GetFactory<FenladexUsersVFactory>(@"fenladex_users_v");
        }
      }

      public FenladexUsrPicklistRFactory FenladexUsrPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment usr is separate from the users view above.
          return GetFactory<FenladexUsrPicklistRFactory>(@"fenladex_usr_picklist_r");
        }
      }

      public FenladexViewColumnsVFactory FenladexViewColumnsVFactory
      {
        get
        {
          // One of the column accessors. The view_ prefix is part of the match.
          return GetFactory<FenladexViewColumnsVFactory>(@"fenladex_view_columns_v");
        }
      }

      public FenladexViewElementsVFactory FenladexViewElementsVFactory
      {
        get
        {
          // First of several view accessors. Elements, relations, the views view and
          // views_with_dct each map to their own type.
          return GetFactory<FenladexViewElementsVFactory>(@"fenladex_view_elements_v");
        }
      }

      public FenladexViewRelationsRFactory FenladexViewRelationsRFactory
      {
        get
        {
          // Separate from fenladex_web_relations_r further down, even though both are relations
          // names.
          return GetFactory<FenladexViewRelationsRFactory>(@"fenladex_view_relations_r");
        }
      }

      public FenladexViewsVFactory FenladexViewsVFactory
      {
        get
        {
          // Plural views view. It is not matched by the longer views_with_dct name.
          return GetFactory<FenladexViewsVFactory>(@"fenladex_views_v");
        }
      }

      public FenladexViewsWithDctRFactory FenladexViewsWithDctRFactory
      {
        get
        {
          // Resolves by name to FenladexViewsWithDctRFactory.
          return GetFactory<FenladexViewsWithDctRFactory>(@"fenladex_views_with_dct_r");
        }
      }

      public FenladexViwPicklistRFactory FenladexViwPicklistRFactory
      {
        get
        {
          // Picklist accessor. Its segment viw is spelled as written and is distinct from view.
          return GetFactory<FenladexViwPicklistRFactory>(@"fenladex_viw_picklist_r");
        }
      }

      public FenladexWebMenuFunctionsRFactory FenladexWebMenuFunctionsRFactory
      {
        get
        {
          // First of four web accessors. Menu functions, my functions, relations and ui each map
          // to their own type.
          return GetFactory<FenladexWebMenuFunctionsRFactory>(@"fenladex_web_menu_functions_r");
        }
      }

      public FenladexWebMyFunctionsRFactory FenladexWebMyFunctionsRFactory
      {
        get
        {
          // Separate from fenladex_my_functions_r. The web_ prefix is part of the match.
          return GetFactory<FenladexWebMyFunctionsRFactory>(@"fenladex_web_my_functions_r");
        }
      }

      public FenladexWebRelationsRFactory FenladexWebRelationsRFactory
      {
        get
        {
          // Web relations name, kept apart from the view relations name above.
          return GetFactory<FenladexWebRelationsRFactory>(@"fenladex_web_relations_r");
        }
      }

      public FenladexWebUiRFactory FenladexWebUiRFactory
      {
        get
        {
          // Its case label returns FenladexWebUiRFactory.
          return GetFactory<FenladexWebUiRFactory>(@"fenladex_web_ui_r");
        }
      }

      public FenladexWsCacheVFactory FenladexWsCacheVFactory
      {
        get
        {
          // Last accessor before MapTableNameToFactory. Its name is also the last case label in
          // the switch.
          return GetFactory<FenladexWsCacheVFactory>(@"fenladex_ws_cache_v");
        }
      }

    /// <summary>
    /// Resolves a table or view name to its factory type. Names are compared in lower case, so
    /// "FENLADEX_USERS_V" and "fenladex_users_v" both resolve to FenladexUsersVFactory. Names not listed
    /// here go to the base implementation, and so do null and empty names.
    /// </summary>
    protected override Type MapTableNameToFactory(string tableName)
    {
      // The guard keeps ToLower from being called on null. An empty string skips it too, and
      // lowering it would change nothing anyway.
      if (!string.IsNullOrEmpty(tableName))
      {
        // string.ToLower() without arguments follows the current culture's casing rules. The value
        // is reassigned, so the lowered text is also what reaches the default branch.
        tableName = tableName.ToLower();
      }

      // C# matches string case labels by exact equality after the lowering above, and surrounding
      // spaces are not trimmed. For example, " fenladex_users_v" with a leading space matches no
      // label and reaches the base. Case labels must be unique, so adding a name twice fails to
      // compile.
      switch (tableName)
      {
              // Types are fully qualified here, so each label maps to the class in
              // Draritix.Producer.Data even if the imported Draritix.Data has a type of the same
              // simple name.
              case(@"fenladex_active_sessions_r"):
                return typeof(Draritix.Producer.Data.FenladexActiveSessionsRFactory);
              case(@"fenladex_ale_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexAlePicklistRFactory);
              case(@"fenladex_apn_languages_v"):
                return typeof(Draritix.Producer.Data.FenladexApnLanguagesVFactory);
              case(@"fenladex_apn_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexApnPicklistRFactory);
              case(@"fenladex_application_users_v"):
                return typeof(Draritix.Producer.Data.FenladexApplicationUsersVFactory);
              case(@"fenladex_applications_v"):
                return typeof(Draritix.Producer.Data.FenladexApplicationsVFactory);
              case(@"fenladex_attribute_rules_v"):
                return typeof(Draritix.Producer.Data.FenladexAttributeRulesVFactory);
              case(@"fenladex_aur_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexAurPicklistRFactory);
              case(@"fenladex_cde_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexCdePicklistRFactory);
              case(@"fenladex_code_values_v"):
                return typeof(Draritix.Producer.Data.FenladexCodeValuesVFactory);
              case(@"fenladex_codes_v"):
                return typeof(Draritix.Producer.Data.FenladexCodesVFactory);
              case(@"fenladex_columns_r"):
                return typeof(Draritix.Producer.Data.FenladexColumnsRFactory);
              case(@"fenladex_composition_extensions_r"):
                return typeof(Draritix.Producer.Data.FenladexCompositionExtensionsRFactory);
              case(@"fenladex_composition_models_r"):
                return typeof(Draritix.Producer.Data.FenladexCompositionModelsRFactory);
              case(@"fenladex_composition_templates_r"):
                return typeof(Draritix.Producer.Data.FenladexCompositionTemplatesRFactory);
              case(@"fenladex_composition_tmpl_s_r"):
                return typeof(Draritix.Producer.Data.FenladexCompositionTmplSRFactory);
              case(@"fenladex_contents_v"):
                return typeof(Draritix.Producer.Data.FenladexContentsVFactory);
              case(@"fenladex_context_settings_v"):
                return typeof(Draritix.Producer.Data.FenladexContextSettingsVFactory);
              case(@"fenladex_control_extensions_r"):
                return typeof(Draritix.Producer.Data.FenladexControlExtensionsRFactory);
              case(@"fenladex_control_templates_r"):
                return typeof(Draritix.Producer.Data.FenladexControlTemplatesRFactory);
              case(@"fenladex_control_tmpl_s_r"):
                return typeof(Draritix.Producer.Data.FenladexControlTmplSRFactory);
              case(@"fenladex_current_blocking_locks_r"):
                return typeof(Draritix.Producer.Data.FenladexCurrentBlockingLocksRFactory);
              case(@"fenladex_cve_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexCvePicklistRFactory);
              case(@"fenladex_dataset_mappings_v"):
                return typeof(Draritix.Producer.Data.FenladexDatasetMappingsVFactory);
              case(@"fenladex_dataset_rows_v"):
                return typeof(Draritix.Producer.Data.FenladexDatasetRowsVFactory);
              case(@"fenladex_datasets_v"):
                return typeof(Draritix.Producer.Data.FenladexDatasetsVFactory);
              case(@"fenladex_db_ctx_r"):
                return typeof(Draritix.Producer.Data.FenladexDbCtxRFactory);
              case(@"fenladex_db_sessions_r"):
                return typeof(Draritix.Producer.Data.FenladexDbSessionsRFactory);
              case(@"fenladex_documents_r"):
                return typeof(Draritix.Producer.Data.FenladexDocumentsRFactory);
              case(@"fenladex_dss_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexDssPicklistRFactory);
              case(@"fenladex_dte_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexDtePicklistRFactory);
              case(@"fenladex_dual_v"):
                return typeof(Draritix.Producer.Data.FenladexDualVFactory);
              case(@"fenladex_ftn_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexFtnPicklistRFactory);
              case(@"fenladex_functions_v"):
                return typeof(Draritix.Producer.Data.FenladexFunctionsVFactory);
              case(@"fenladex_glossaries_v"):
                return typeof(Draritix.Producer.Data.FenladexGlossariesVFactory);
              case(@"fenladex_glossary_terms_v"):
                return typeof(Draritix.Producer.Data.FenladexGlossaryTermsVFactory);
              case(@"fenladex_gsy_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexGsyPicklistRFactory);
              case(@"fenladex_gui_columns_r"):
                return typeof(Draritix.Producer.Data.FenladexGuiColumnsRFactory);
              case(@"fenladex_index_columns_v"):
                return typeof(Draritix.Producer.Data.FenladexIndexColumnsVFactory);
              case(@"fenladex_indexes_v"):
                return typeof(Draritix.Producer.Data.FenladexIndexesVFactory);
              case(@"fenladex_installations_r"):
                return typeof(Draritix.Producer.Data.FenladexInstallationsRFactory);
              case(@"fenladex_interactions_v"):
                return typeof(Draritix.Producer.Data.FenladexInteractionsVFactory);
              case(@"fenladex_draritix_news_r"):
                return typeof(Draritix.Producer.Data.FenladexDraritixNewsRFactory);
              case(@"fenladex_languages_v"):
                return typeof(Draritix.Producer.Data.FenladexLanguagesVFactory);
              case(@"fenladex_lce_usage_r"):
                return typeof(Draritix.Producer.Data.FenladexLceUsageRFactory);
              case(@"fenladex_lge_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexLgePicklistRFactory);
              case(@"fenladex_lgg_parameter_values_v"):
                return typeof(Draritix.Producer.Data.FenladexLggParameterValuesVFactory);
              case(@"fenladex_licenses_v"):
                return typeof(Draritix.Producer.Data.FenladexLicensesVFactory);
              case(@"fenladex_logging_v"):
                return typeof(Draritix.Producer.Data.FenladexLoggingVFactory);
              case(@"fenladex_lov_are_action_moment_r"):
                return typeof(Draritix.Producer.Data.FenladexLovAreActionMomentRFactory);
              case(@"fenladex_lov_are_action_r"):
                return typeof(Draritix.Producer.Data.FenladexLovAreActionRFactory);
              case(@"fenladex_lov_are_event_r"):
                return typeof(Draritix.Producer.Data.FenladexLovAreEventRFactory);
              case(@"fenladex_lov_data_type_r"):
                return typeof(Draritix.Producer.Data.FenladexLovDataTypeRFactory);
              case(@"fenladex_lov_delete_rule_r"):
                return typeof(Draritix.Producer.Data.FenladexLovDeleteRuleRFactory);
              case(@"fenladex_lov_evt_category_r"):
                return typeof(Draritix.Producer.Data.FenladexLovEvtCategoryRFactory);
              case(@"fenladex_lov_logging_level_r"):
                return typeof(Draritix.Producer.Data.FenladexLovLoggingLevelRFactory);
              case(@"fenladex_lov_tbe_data_r"):
                return typeof(Draritix.Producer.Data.FenladexLovTbeDataRFactory);
              case(@"fenladex_master_table_per_view_r"):
                return typeof(Draritix.Producer.Data.FenladexMasterTablePerViewRFactory);
              case(@"fenladex_mde_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexMdePicklistRFactory);
              case(@"fenladex_mle_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexMlePicklistRFactory);
              case(@"fenladex_module_languages_v"):
                return typeof(Draritix.Producer.Data.FenladexModuleLanguagesVFactory);
              case(@"fenladex_module_parameters_v"):
                return typeof(Draritix.Producer.Data.FenladexModuleParametersVFactory);
              case(@"fenladex_module_view_usages_v"):
                return typeof(Draritix.Producer.Data.FenladexModuleViewUsagesVFactory);
              case(@"fenladex_modules_v"):
                return typeof(Draritix.Producer.Data.FenladexModulesVFactory);
              case(@"fenladex_mve_columns_r"):
                return typeof(Draritix.Producer.Data.FenladexMveColumnsRFactory);
              case(@"fenladex_my_applications_pub_r"):
                return typeof(Draritix.Producer.Data.FenladexMyApplicationsPubRFactory);
              case(@"fenladex_my_applications_r"):
                return typeof(Draritix.Producer.Data.FenladexMyApplicationsRFactory);
              case(@"fenladex_my_function_ids_r"):
                return typeof(Draritix.Producer.Data.FenladexMyFunctionIdsRFactory);
              case(@"fenladex_my_functions_r"):
                return typeof(Draritix.Producer.Data.FenladexMyFunctionsRFactory);
              case(@"fenladex_my_lge_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexMyLgePicklistRFactory);
              case(@"fenladex_my_roles_r"):
                return typeof(Draritix.Producer.Data.FenladexMyRolesRFactory);
              case(@"fenladex_object_origin_r"):
                return typeof(Draritix.Producer.Data.FenladexObjectOriginRFactory);
              case(@"fenladex_objects_r"):
                return typeof(Draritix.Producer.Data.FenladexObjectsRFactory);
              case(@"fenladex_partition_users_v"):
                return typeof(Draritix.Producer.Data.FenladexPartitionUsersVFactory);
              case(@"fenladex_partitions_v"):
                return typeof(Draritix.Producer.Data.FenladexPartitionsVFactory);
              case(@"fenladex_pre_load_r"):
                return typeof(Draritix.Producer.Data.FenladexPreLoadRFactory);
              case(@"fenladex_qt_viewlist_r"):
                return typeof(Draritix.Producer.Data.FenladexQtViewlistRFactory);
              case(@"fenladex_querytool_templates_r"):
                return typeof(Draritix.Producer.Data.FenladexQuerytoolTemplatesRFactory);
              case(@"fenladex_ref_constraints_v"):
                return typeof(Draritix.Producer.Data.FenladexRefConstraintsVFactory);
              case(@"fenladex_ref_constraints_vv_r"):
                // Whole-string matching keeps this label apart from fenladex_ref_constraints_v two
                // lines up. A lookup for the _v name never lands here by prefix.
                return typeof(Draritix.Producer.Data.FenladexRefConstraintsVvRFactory);
              case(@"fenladex_rfn_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexRfnPicklistRFactory);
              case(@"fenladex_rle_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexRlePicklistRFactory);
              case(@"fenladex_role_functions_v"):
                return typeof(Draritix.Producer.Data.FenladexRoleFunctionsVFactory);
              case(@"fenladex_roles_v"):
                return typeof(Draritix.Producer.Data.FenladexRolesVFactory);
              case(@"fenladex_server_pages_v"):
                return typeof(Draritix.Producer.Data.FenladexServerPagesVFactory);
              case(@"fenladex_session_trace_r"):
                return typeof(Draritix.Producer.Data.FenladexSessionTraceRFactory);
              case(@"fenladex_settings_v"):
                return typeof(Draritix.Producer.Data.FenladexSettingsVFactory);
              case(@"fenladex_source_code_r"):
                return typeof(Draritix.Producer.Data.FenladexSourceCodeRFactory);
              case(@"fenladex_sources_r"):
                return typeof(Draritix.Producer.Data.FenladexSourcesRFactory);
              case(@"fenladex_stg_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexStgPicklistRFactory);
              case(@"fenladex_table_columns_v"):
                return typeof(Draritix.Producer.Data.FenladexTableColumnsVFactory);
              case(@"fenladex_tables_physical_r"):
                return typeof(Draritix.Producer.Data.FenladexTablesPhysicalRFactory);
              case(@"fenladex_tables_v"):
                return typeof(Draritix.Producer.Data.FenladexTablesVFactory);
              case(@"fenladex_tbe_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexTbePicklistRFactory);
              case(@"fenladex_tcn_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexTcnPicklistRFactory);
              case(@"fenladex_tln_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexTlnPicklistRFactory);
              case(@"fenladex_transactions_v"):
                return typeof(Draritix.Producer.Data.FenladexTransactionsVFactory);
              case(@"fenladex_translations_r"):
                return typeof(Draritix.Producer.Data.FenladexTranslationsRFactory);
              case(@"fenladex_translations_smoke_r"):
                // The smoke name sits between the plain _r and _v translations labels. Each of the
                // three returns a different type.
                return typeof(Draritix.Producer.Data.FenladexTranslationsSmokeRFactory);
              case(@"fenladex_translations_v"):
                return typeof(Draritix.Producer.Data.FenladexTranslationsVFactory);
              case(@"fenladex_ure_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexUrePicklistRFactory);
              case(@"fenladex_user_roles_v"):
                return typeof(Draritix.Producer.Data.FenladexUserRolesVFactory);
              case(@"fenladex_users_v"):
                return typeof(Draritix.Producer.Data.FenladexUsersVFactory);
              case(@"fenladex_usr_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexUsrPicklistRFactory);
              case(@"fenladex_view_columns_v"):
                return typeof(Draritix.Producer.Data.FenladexViewColumnsVFactory);
              case(@"fenladex_view_elements_v"):
                return typeof(Draritix.Producer.Data.FenladexViewElementsVFactory);
              case(@"fenladex_view_relations_r"):
                return typeof(Draritix.Producer.Data.FenladexViewRelationsRFactory);
              case(@"fenladex_views_v"):
                return typeof(Draritix.Producer.Data.FenladexViewsVFactory);
              case(@"fenladex_views_with_dct_r"):
                return typeof(Draritix.Producer.Data.FenladexViewsWithDctRFactory);
              case(@"fenladex_viw_picklist_r"):
                return typeof(Draritix.Producer.Data.FenladexViwPicklistRFactory);
              case(@"fenladex_web_menu_functions_r"):
                return typeof(Draritix.Producer.Data.FenladexWebMenuFunctionsRFactory);
              case(@"fenladex_web_my_functions_r"):
                return typeof(Draritix.Producer.Data.FenladexWebMyFunctionsRFactory);
              case(@"fenladex_web_relations_r"):
                return typeof(Draritix.Producer.Data.FenladexWebRelationsRFactory);
              case(@"fenladex_web_ui_r"):
                return typeof(Draritix.Producer.Data.FenladexWebUiRFactory);
              case(@"fenladex_ws_cache_v"):
                return typeof(Draritix.Producer.Data.FenladexWsCacheVFactory);
          // Unknown names reach the base map already lowered. The base sees "fenladex_x" even when
          // the caller passed "FENLADEX_X", and it receives null or empty names as they came in.
          default:
            return base.MapTableNameToFactory(tableName);
      }
    }

      /// <summary>
      /// The name "fenladex_business_objects_v" has no case label in MapTableNameToFactory. A
      /// lookup by that name goes to the base map, while this property asks GetFactory for the type
      /// directly.
      /// </summary>
      public FenladexBusinessObjectsVFactory FenladexBusinessObjectsVFactory
      {
        get
        {
          return GetFactory<FenladexBusinessObjectsVFactory>(@"fenladex_business_objects_v");
        }
      }

      /// <summary>
      /// The name "fenladex_used_by_ref_constraints_v" has no case label in the switch above.
      /// Lookups by name go to the base map.
      /// </summary>
      public FenladexUsedByRefConstraintsVFactory FenladexUsedByRefConstraintsVFactory
      {
        get
        {
          return GetFactory<FenladexUsedByRefConstraintsVFactory>(@"fenladex_used_by_ref_constraints_v");
        }
      }

      /// <summary>
      /// The name "fenladex_object_usages_v" has no case label in the switch either. Only this
      /// property ties it to FenladexObjectUsagesVFactory.
      /// </summary>
      public FenladexObjectUsagesVFactory FenladexObjectUsagesVFactory
      {
        get
        {
          return GetFactory<FenladexObjectUsagesVFactory>(@"fenladex_object_usages_v");
        }
      }

      /// <summary>
      /// This is the one accessor whose literal does not start with fenladex_. It has no case label
      /// in the switch, so a lookup by the name "data_content_groups_v" reaches the base map.
      /// </summary>
      public DataContentGroupsVFactory DataContentGroupsVFactory
      {
        get
        {
          return GetFactory<DataContentGroupsVFactory>(@"data_content_groups_v");
        }
      }

    /// <summary>
    /// The filters of the interactions that do not depend on a row.
    /// </summary>
    public FilterFactory<FenladexInteractionsVFields> FenladexInteractionsVFilterFactory => new FilterFactory<FenladexInteractionsVFields>(FenladexInteractionsVFields.Current);

    /// <summary>
    /// The filters of the server pages that do not depend on a row.
    /// </summary>
    public FilterFactory<FenladexServerPagesVFields> FenladexServerPagesVFilterFactory => new FilterFactory<FenladexServerPagesVFields>(FenladexServerPagesVFields.Current);

    /// <summary>
    /// The filters of the transactions that do not depend on a row.
    /// </summary>
    public FilterFactory<FenladexTransactionsVFields> FenladexTransactionsVFilterFactory => new FilterFactory<FenladexTransactionsVFields>(FenladexTransactionsVFields.Current);
  }
}
