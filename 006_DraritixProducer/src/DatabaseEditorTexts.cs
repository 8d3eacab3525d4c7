/*
 * Turns data dictionary labels and descriptions into display text, and exposes the fixed editor
 * texts as static read-only properties. Readable and ReadableDescription both send their input
 * through the translator in Basics.Helpers.Translations. Both treat a result that begins with
 * "{res:" as a wrapped resource key, which StripResourceBraces unwraps. Readable shows that key as
 * it is, while ReadableDescription looks it up by reflection on the current Translations object
 * and returns null when no real translation exists. Every text property reads
 * DataContext.Current.Translations through Os at the moment it is accessed, so nothing is cached
 * here and a change of the current context shows on the next read.
 */
using System;
using System.Runtime.CompilerServices;

using Draritix.Basics;

using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

/// <summary>
/// Translated visible texts of the Database Chooser and the data dictionary editor.
/// </summary>
public static class DatabaseEditorTexts
{
  /// <summary>
  /// The getter is expression-bodied, so DataContext.Current is read again on every access. The
  /// text properties and the reflection lookup in ReadableDescription therefore always use the
  /// context that is current at that moment.
  /// </summary>
  private static Translations Os => DataContext
    .Current.Translations;


  /// <summary>
  /// Looks up a label of the data dictionary by its full code and returns its translated text.
  /// Falls back to the code itself if the text is not translated.
  /// </summary>
  /// <param name="owner">Element owning the execution options. Mostly "this".</param>
  /// <param name="executionOptions">Options for the decisions made in execution. Mostly "this".ExecutionOptions.</param>
  /// <param name="label">Code and text of the label. Maybe null.</param>
  /// <param name="code">Code to show if the text is not translated.</param>
  /// <returns>Translation or fallback code.</returns>
  public static string Readable(GlobalState owner, ExecutionOptions executionOptions, string label, string code)
  {
    // A null or empty label skips the translator and falls through to the code fallback below. The
    // translator used here is Basics.Helpers.Translations, not the Os object behind the text
    // properties.
    var text = string.IsNullOrEmpty(label) ? null : ((ITranslator)Basics.Helpers.Translations).GetTranslation(owner, executionOptions, label);

    // The prefix test runs on the untrimmed translation. A result such as " {res:x}" with a
    // leading space does not start with the prefix and is returned unchanged, space included.
    if (text is { Length: > 0 } && !text.StartsWith("{res:", StringComparison.OrdinalIgnoreCase))
    {
      return text;
    }

    // Only wrapped keys reach this point, and the unwrapped key itself is shown without any
    // further lookup: "{res: key_a }" gives "key_a". A bare "{res:}" yields an empty string here
    // and never reaches the code fallback.
    if (text is { Length: > 0 })
    {
      return StripResourceBraces(text);
    }

    // Reached when the label is null or empty, or when its translation comes back null or empty.
    // Every path of this method returns a non-null string, with string.Empty as the last resort.
    if (code == null || code.Length == 0)
    {
      return string.Empty;
    }

    // Example: label "cust" whose translation comes back empty, with code "CUST", returns "CUST".
    return code;
  }

  /// <summary>
  /// Produces a human readable version of a meaning/description from the data dictionary.
  /// </summary>
  /// <param name="owner">Element owning the execution options. Mostly "this".</param>
  /// <param name="executionOptions">Options for the decisions made in execution. Mostly "this".ExecutionOptions.</param>
  /// <param name="description">Description possible stored in the data dictionary.</param>
  /// <returns>Translated description or null.</returns>
  public static string ReadableDescription(GlobalState owner, ExecutionOptions executionOptions, string description)
  {
    // Unlike Readable, this method has no code fallback. Every failure path returns null, so
    // callers must handle null.
    if (string.IsNullOrEmpty(description))
    {
      return null;
    }

    var text = ((ITranslator)Basics.Helpers.Translations).GetTranslation(owner, executionOptions, description);

    // An empty translation is treated the same as a missing one.
    if (text == null || text.Length == 0)
    {
      return null;
    }

    // Plain translated text is returned as it is. The prefix test is again untrimmed, as in
    // Readable.
    if (!text.StartsWith("{res:", StringComparison.OrdinalIgnoreCase))
    {
      return text;
    }

    // The unwrapped key is looked up as a public property of Translations by exact, case-sensitive
    // name, and read from the current Os object. If the key names no property, or the value is not
    // a string, the pattern fails and the method returns null.
    var resource = StripResourceBraces(text);
    if (typeof(Translations).GetProperty(resource)?.GetValue(Os) is string translated &&
        translated.Length > 0 &&
        !string.Equals(translated, resource, StringComparison.Ordinal))
    {
      // A value equal to the key itself counts as untranslated. For "{res:key_a}", a property
      // returning "key_a" gives null rather than the key.
      return translated;
    }

    return null;
  }

  /// <summary>
  /// Removes an outer "{res:" ... "}" wrapper, matched case-insensitively on the prefix, and trims
  /// the inside. For example "  {res: fenladex_x }" becomes "fenladex_x". Text without both the prefix
  /// and the closing brace is only trimmed.
  /// </summary>
  private static string StripResourceBraces(string text)
  {
    // Trimming first lets whitespace around the wrapper be ignored, which the callers' untrimmed
    // prefix tests do not do.
    var body = text.Trim();

    // The 5 is the length of "{res:" and the 6 adds the closing brace. "{res:ab}" has length 8, so
    // Substring(5, 2) gives "ab". The shortest match, "{res:}", gives Substring(5, 0), an empty
    // string.
    return body.StartsWith("{res:", StringComparison.OrdinalIgnoreCase) && body.EndsWith("}", StringComparison.Ordinal)
      ? body.Substring(5, body.Length - 6).Trim()
      : body;
  }


  /// <summary>
  /// Each property below is a getter over Os that returns whatever the current Translations object
  /// holds at the time of reading. Nothing is stored, so the same property can return different
  /// text after a context or language change.
  /// </summary>
  public static string General    => Os.fenladex_dde_database_tab;
  public static string Advanced   => Os.fenladex_dde_advanced;
  public static string Audit      => Os.fenladex_dde_audit;
  public static string Connection => Os.fenladex_dde_attributes;

  /// <summary>
  /// These mode texts are single-key lookups. ModeHidden reads a key without the dde_ segment,
  /// unlike its neighbours.
  /// </summary>
  public static string LogOnFields => Os.fenladex_dde_container_tab;
  public static string ModeAuto => Os.fenladex_dde_mode_auto;
  public static string ModeReadOnly => Os.fenladex_dde_mode_read_only;
  public static string ModeHidden => Os.fenladex_hidden;

  public static string ContainerDescriptionHint => Os.fenladex_dde_container_description_hint;
  public static string DisplayingPar2 => Os.fenladex_dde_displaying_par2;

  /// <summary>
  /// From here to TreeDownName every entry maps one property to one key, with no joining.
  /// </summary>
  public static string FieldSet => Os.fenladex_dde_field_set;
  public static string FieldDefault => Os.fenladex_dde_field_default;
  public static string SourceDraritix => Os.fenladex_dde_source_draritix;
  public static string SourcePlatform => Os.fenladex_dde_source_platform;
  public static string ModeUserAuto => Os.fenladex_dde_mode_user_auto;
  public static string ModeUserReadOnly => Os.fenladex_dde_mode_user_ro;
  public static string ModeUserHidden => Os.fenladex_dde_mode_user_hidden;
  public static string ModePasswordAuto => Os.fenladex_dde_mode_pw_auto;
  public static string ModePasswordReadOnly => Os.fenladex_dde_mode_pw_ro;
  public static string ModePasswordHidden => Os.fenladex_dde_mode_pw_hidden;
  public static string LabelsAndHints => Os.fenladex_dde_labels_and_hints;
  public static string UserLabel => Os.fenladex_dde_user_label;
  public static string UserHint => Os.fenladex_dde_user_hint;
  public static string PasswordLabel => Os.fenladex_dde_password_label;
  public static string PasswordHint => Os.fenladex_dde_password_hint;
  public static string Tree => Os.fenladex_dde_tree;
  public static string TreeAdd => Os.fenladex_dde_tree_add;
  public static string TreeActions => Os.fenladex_dde_tree_actions;
  public static string TreeAddName => Os.fenladex_dde_tree_add_name;
  public static string TreeRemoveName => Os.fenladex_dde_tree_del_name;
  public static string TreeRemove => Os.fenladex_dde_tree_delete;
  public static string TreeRemoveWhy => Os.fenladex_dde_tree_remove_why;
  public static string TreeUp => Os.fenladex_dde_tree_up;
  public static string TreeUpName => Os.fenladex_dde_tree_up_name;
  public static string TreeDown => Os.fenladex_dde_tree_down;
  public static string TreeDownName => Os.fenladex_dde_tree_down_name;

  /// <summary>
  /// Name through ForceNative are single-key lookups; BuilderExplanation below is the first entry
  /// built from two keys.
  /// </summary>
  public static string Name => Os.fenladex_dde_name;
  public static string ShortDescription => Os.fenladex_dde_short_description;
  public static string Description => Os.fenladex_dde_description;
  public static string SortOrder => Os.fenladex_dde_sort_order;
  public static string Starred => Os.fenladex_dde_starred;
  public static string ForceNative => Os.fenladex_dde_native_connection;
  /// <summary>
  /// Joined texts combine their parts with one space. C# concatenation treats a null part as empty,
  /// so a missing part leaves a stray leading or trailing space instead of throwing.
  /// </summary>
  public static string BuilderExplanation => Os.fenladex_dde_builder_expl + " " + Os.fenladex_dde_builder_steps;

  public static string BuilderPlatform => Os.fenladex_dde_builder_platform;
  public static string BuilderFields => Os.fenladex_dde_builder_fields;
  public static string BuilderResult => Os.fenladex_dde_builder_result;

  /// <summary>
  /// The connection-builder and test-side texts from here to TestSideWhy are single-key lookups.
  /// </summary>
  public static string BuildConnection => Os.fenladex_dde_build_connection;
  public static string BuildCacheConnection => Os.fenladex_dde_build_cache_conn;
  public static string BuildDictionaryConnection => Os.fenladex_dde_build_dict_conn;
  public static string CacheStringHint => Os.fenladex_dde_cache_string_hint;
  public static string DictionaryStringHint => Os.fenladex_dde_dict_string_hint;
  public static string ForceNativeWhy => Os.fenladex_dde_native_conn_why;

  public static string DataCacheConnectionString => Os.fenladex_dde_data_cache_cs;
  public static string DataDictionaryConnectionString => Os.fenladex_dde_data_dict_cs;
  public static string TestDataCache => Os.fenladex_dde_test_data_cache;
  public static string TestDataDictionary => Os.fenladex_dde_test_data_dict;
  public static string TestSideWhy => Os.fenladex_dde_test_side_why;

  /// <summary>
  /// Identifier and authoring texts through OrderPar1 are single-key lookups.
  /// </summary>
  public static string IuidSource => Os.fenladex_dde_iuid_source;
  public static string Identifier => Os.fenladex_dde_identifier;
  public static string CreatedBy => Os.fenladex_dde_created_by;
  public static string CreatedOn => Os.fenladex_dde_created_on;
  public static string MadeOnScreen => Os.fenladex_dde_user_defined;
  public static string AliasPar1 => Os.fenladex_dde_alias_par1;
  public static string OrderPar1 => Os.fenladex_dde_order_par1;

  public static string ConnectionFields => Os.fenladex_dde_connection_fields;
  public static string ConnectionString => Os.fenladex_dde_connection_string;
  public static string DefaultUserName => Os.fenladex_dde_default_user_name;
  public static string DefaultPassword => Os.fenladex_dde_default_password;
  /// <summary>
  /// Two keys are read on every access, joined with a single space; changing the displayed sentence
  /// means editing both entries.
  /// </summary>
  public static string PasswordReadable => Os.fenladex_dde_password_readable + " " + Os.fenladex_dde_password_empty;

  public static string CredentialsAliasFromCloud => Os.fenladex_dde_cred_alias_why;
  public static string CredentialsKind => Os.fenladex_dde_credentials_kind;

  /// <summary>
  /// Built from two keys like PasswordReadable. The texts after it, down to
  /// DeleteDisabledDiscovery, are single-key lookups.
  /// </summary>
  public static string ObsoleteExplanation => Os.fenladex_dde_obsolete_expl + " " + Os.fenladex_dde_obsolete_shown;
  public static string FailOverCountPar1 => Os.fenladex_dde_failover_count_par1;
  public static string ProviderCountPar1 => Os.fenladex_dde_provider_count_par1;
  public static string Test => Os.fenladex_dde_test;
  public static string Delete => Os.fenladex_dde_delete;
  public static string Cancel => Os.fenladex_dde_cancel;
  public static string Save => Os.fenladex_dde_save;
  public static string DeleteDisabledDiscovery => Os.fenladex_dde_del_disabled_disc;

  /// <summary>
  /// ApplyText reads a key without the dde_ segment, like ModeHidden; the others here read dde_
  /// keys.
  /// </summary>
  public static string EditAsText    => Os.fenladex_dde_edit_as_text;
  public static string MoreAttributesPar1 => Os.fenladex_dde_more_par1;
  public static string ApplyText     => Os.fenladex_apply;
  public static string Ok            => Os.fenladex_dde_ok;

  /// <summary>
  /// In the chooser block down to ChooserOrderExplanation, FractionNotANumber, ChooserOnlySetWhy
  /// and ChooserOrderExplanation are the only entries joined from several keys.
  /// </summary>
  public static string AddDatabase             => Os.fenladex_dde_add_database;
  public static string ChooserTitle            => Os.fenladex_dde_chooser_title;

  public static string ChooserHeaderPar1                 => Os.fenladex_dde_chooser_head_par2;

  public static string ChooserSearch           => Os.fenladex_dde_chooser_search;

  public static string ChooserOnlySet          => Os.fenladex_dde_chooser_only_set3;
  public static string ChooserCategories       => Os.fenladex_dde_chooser_cats;
  public static string ChooserGrid             => Os.fenladex_dde_chooser_grid;
  public static string ChooserAttribute        => Os.fenladex_dde_chooser_attribute;
  public static string ChooserValue            => Os.fenladex_dde_chooser_value;
  /// <summary>
  /// The two keys are read and joined anew on every access.
  /// </summary>
  public static string FractionNotANumber      =>
    Os.fenladex_dde_fraction_not_a_number + " " + Os.fenladex_dde_fraction_expected;
  public static string ChooserDefault          => Os.fenladex_dde_chooser_default2;
  public static string ChooserCategory         => Os.fenladex_dde_chooser_category;
  public static string ChooserCode             => Os.fenladex_dde_chooser_code;
  public static string ChooserClearPar1            => Os.fenladex_dde_chooser_clear_par1;
  /// <summary>
  /// Joined from two keys with one space, like FractionNotANumber above.
  /// </summary>
  public static string ChooserOnlySetWhy       =>
    Os.fenladex_dde_chooser_only_why + " " + Os.fenladex_dde_chooser_only_untick;
  public static string ChooserClearColumn      => Os.fenladex_dde_chooser_clear_col;

  /// <summary>
  /// Group through DataContainers are single-key lookups.
  /// </summary>
  public static string Group                   => Os.fenladex_dde_group;
  public static string Driver                  => Os.fenladex_dde_driver;
  public static string Alias                   => Os.fenladex_dde_alias;
  public static string Order                   => Os.fenladex_dde_order;
  public static string Duplicate               => Os.fenladex_dde_duplicate;
  public static string DataContainers          => Os.fenladex_dde_data_containers;
  /// <summary>
  /// Three keys are joined, giving two separating spaces, and all three are read again on each
  /// access.
  /// </summary>
  public static string ChooserOrderExplanation =>
    Os.fenladex_dde_chooser_order_ex2 + " " + Os.fenladex_dde_chooser_order_search + " " + Os.fenladex_dde_chooser_order_clear;

  /// <summary>
  /// WizardStep1, WizardStepKind and WizardStepSave each join two keys, so the shown sentence comes
  /// from two entries.
  /// </summary>
  public static string WizardTitle       => Os.fenladex_dde_wizard_title;
  public static string WizardStep1       => Os.fenladex_dde_wizard_step1 + " " + Os.fenladex_dde_wizard_step1_name;
  public static string WizardStepKind    => Os.fenladex_dde_wizard_kind2 + " " + Os.fenladex_dde_wizard_kind_choose;
  public static string WizardStepDriver  => Os.fenladex_dde_wizard_driver;
  public static string WizardStepConnection => Os.fenladex_dde_wizard_conn;
  public static string WizardStepLogOn   => Os.fenladex_dde_wizard_logon;
  public static string DriverChooserTitle  => Os.fenladex_dde_driver_select;
  /// <summary>
  /// Joined from two keys with a single space, like the wizard step texts above.
  /// </summary>
  public static string DriverChooserExplanation =>
    Os.fenladex_dde_driver_chooser_par + " " + Os.fenladex_dde_driver_chooser_conn;

  /// <summary>
  /// From here to Finish, WizardStepSave, KindDirectExplanation and WizardTargetFilePar1 are the
  /// only entries built from two keys.
  /// </summary>
  public static string DriverChoose    => Os.fenladex_dde_driver_take;
  public static string DriverChooseWhy => Os.fenladex_dde_driver_choose_why;
  public static string DragGroup       => Os.fenladex_dde_drag_group2;
  public static string DragDatabase    => Os.fenladex_dde_drag_database2;
  public static string GroupList       => Os.fenladex_dde_group_list;
  public static string DriverCard      => Os.fenladex_dde_driver_card;
  public static string DriverTechnicalName => Os.fenladex_dde_driver_tech_name;
  public static string CredentialsNode => Os.fenladex_dde_cred_node;
  public static string CredentialsDatabase => Os.fenladex_dde_cred_database;
  public static string CredentialsDatabaseHint => Os.fenladex_dde_cred_db_hint;
  public static string CredentialsServer => Os.fenladex_dde_cred_server;
  public static string CredentialsServerHint => Os.fenladex_dde_cred_server_hint;
  public static string CredentialsContainers => Os.fenladex_dde_cred_containers;
  public static string CredentialsContainersHint => Os.fenladex_dde_cred_cont_hint;
  public static string PagesOfDatabase => Os.fenladex_dde_pages_database;
  public static string PagesOfDataContainer => Os.fenladex_dde_pages_data_cont;
  public static string NextWhy         => Os.fenladex_dde_next_why;
  public static string FinishWhy       => Os.fenladex_dde_finish_why;
  public static string WizardStepSave  => Os.fenladex_dde_wizard_save + " " + Os.fenladex_dde_wizard_save_more;
  /// <summary>
  /// Each kind has a short label and an explanation property; of these, only KindDirectExplanation
  /// joins two keys.
  /// </summary>
  public static string KindDirect      => Os.fenladex_dde_kind_direct;
  public static string KindDirectExplanation => Os.fenladex_dde_kind_direct_expl + " " + Os.fenladex_dde_kind_direct_server;
  public static string KindCredentials => Os.fenladex_dde_kind_creds;
  public static string KindCredentialsExplanation => Os.fenladex_dde_kind_creds_expl;
  public static string KindUndecided   => Os.fenladex_dde_kind_undecided;
  public static string DriverSearch    => Os.fenladex_dde_driver_search;
  public static string DriverList      => Os.fenladex_dde_driver_list;
  public static string DriverUnlicensedExplanation => Os.fenladex_dde_driver_unlic_expl;
  public static string AddDataContainer => Os.fenladex_dde_add_data_cont;
  public static string WizardTargetFilePar1 => Os.fenladex_dde_wizard_file_par1 + " " + Os.fenladex_dde_wizard_file_backup;
  public static string Back            => Os.fenladex_dde_back;
  public static string Next            => Os.fenladex_dde_next;
  public static string Finish          => Os.fenladex_dde_finish;

  /// <summary>
  /// Every test dialog text from here to TestDetailsNaturalKey is a single-key lookup.
  /// </summary>
  public static string TestRows        => Os.fenladex_dde_test_rows;
  public static string TestDurationPar1   => Os.fenladex_dde_test_dur_par1;
  public static string TestAll         => Os.fenladex_dde_test_all;
  public static string TestCancel      => Os.fenladex_dde_test_cancel;
  public static string TestCopyDetails => Os.fenladex_dde_test_copy;
  public static string TestDetails          => Os.fenladex_dde_test_details;
  public static string TestDetailsNoSelection => Os.fenladex_dde_test_det_none;
  public static string TestDetailsRow       => Os.fenladex_dde_test_det_row;
  public static string TestDetailsState     => Os.fenladex_dde_test_det_state;
  public static string TestDetailsDuration  => Os.fenladex_dde_test_det_dur;
  public static string TestDetailsMessageCode => Os.fenladex_dde_test_det_code;
  public static string TestDetailsVersion   => Os.fenladex_dde_test_det_version;
  public static string TestDetailsError     => Os.fenladex_dde_test_det_error;
  public static string TestDetailsKindRequest => Os.fenladex_dde_test_det_kind;
  public static string TestDetailsNaturalKey => Os.fenladex_dde_test_det_nat_key;

  /// <summary>
  /// Close and DeleteConfirm are single-key lookups.
  /// </summary>
  public static string Close             => Os.fenladex_dde_close;

  public static string DeleteConfirm => Os.fenladex_dde_delete_confirm;

  /// <summary>
  /// In the files block, FilesPrecedence and FilesTidyIdentifiersWhy are the only joined entries,
  /// the latter built from three keys.
  /// </summary>
  public static string FilesTitle => Os.fenladex_dde_files_title;
  public static string FilesFolderPar1         => Os.fenladex_dde_files_folder_par1;
  public static string FilesDragHint         => Os.fenladex_dde_files_drag_hint;
  public static string FilesGrid         => Os.fenladex_dde_files_grid;
  public static string FilesFile         => Os.fenladex_dde_files_file;
  public static string FilesDatabases    => Os.fenladex_dde_files_databases;
  public static string FilesGroups       => Os.fenladex_dde_files_groups;
  public static string FilesState        => Os.fenladex_dde_files_state;
  public static string FilesWritable     => Os.fenladex_dde_files_writable;
  public static string FilesLastWrite    => Os.fenladex_dde_files_last_write;
  /// <summary>
  /// Two keys joined with one space, both read on every access.
  /// </summary>
  public static string FilesPrecedence   => Os.fenladex_dde_files_precedence + " " + Os.fenladex_dde_files_precedence_wins;
  public static string FilesDetail       => Os.fenladex_dde_files_detail;
  public static string FilesDatabase     => Os.fenladex_dde_files_database;
  public static string FilesDataContainers => Os.fenladex_dde_files_dcs;
  public static string FilesWins         => Os.fenladex_dde_files_wins;
  public static string FilesWinsYes      => Os.fenladex_dde_files_wins_yes;
  public static string FilesWinsNoPar1     => Os.fenladex_dde_files_wins_no_par1;
  public static string FilesIdentifier   => Os.fenladex_dde_files_identifier;
  public static string FilesOpenFolder   => Os.fenladex_dde_files_open_folder;
  public static string FilesRefresh      => Os.fenladex_dde_files_refresh;
  public static string FilesTidyIdentifiers => Os.fenladex_dde_files_tidy_ids;
  /// <summary>
  /// Three keys joined with single spaces, in the order read here.
  /// </summary>
  public static string FilesTidyIdentifiersWhy =>
    Os.fenladex_dde_files_tidy_ids_why + " " + Os.fenladex_dde_files_tidy_ids_effect + " " + Os.fenladex_dde_files_tidy_ids_action;
  /// <summary>
  /// The remaining file texts down to FilesFilter are single-key lookups.
  /// </summary>
  public static string FilesNewFile      => Os.fenladex_dde_files_new_file;
  public static string FilesImportFile   => Os.fenladex_dde_files_import;
  public static string FilesRenameFile   => Os.fenladex_dde_files_rename;
  public static string FilesMoveDatabase => Os.fenladex_dde_files_move_db;
  public static string FilesSelectionWhy => Os.fenladex_dde_files_selection_why;
  public static string FilesFilter       => Os.fenladex_dde_files_filter;
}
