/*
 * Holds shared string names as compile-time constants, plus one value computed at runtime. The
 * fetch tags and folder tags are set with nameof, so each string equals its own identifier. The
 * function names copy KnownFunctions values, and since consts are inlined, an assembly compiled
 * against them keeps the old text until it is rebuilt. Only version is computed: it is read from
 * this assembly's version when the class is first initialized.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The names that the Studio's object tree, the view element property grid and the feedback form share.
  /// </summary>
  public static class Constants
  {
    // The fetch tags of the object tree's nodes: each names the list that expanding its node fetches (Studio.4's switch).
    public const string FetchFenladexApplicationRootTreeNodes = nameof(FetchFenladexApplicationRootTreeNodes);

    /// <summary>
    /// Because the value comes from nameof, renaming the field also changes the tag text itself,
    /// and any copy of the old text held elsewhere would no longer be equal to it.
    /// </summary>
    public const string FetchFenladexApplicationSecurityRootTreeNodes = nameof(FetchFenladexApplicationSecurityRootTreeNodes);

    public const string FetchFenladexApplicationSetupRootTreeNodes = nameof(FetchFenladexApplicationSetupRootTreeNodes);

    public const string FetchFenladexApplicationAdministrationRootTreeNodes = nameof(FetchFenladexApplicationAdministrationRootTreeNodes);

    /// <summary>
    /// The word Application appears twice in this identifier, and nameof carries that doubled word
    /// into the string value, so text matched against it needs the same spelling.
    /// </summary>
    public const string FetchFenladexApplicationApplicationModuleTreeNodes = nameof(FetchFenladexApplicationApplicationModuleTreeNodes);

    public const string FetchFenladexApplicationApplicationModuleUsageTreeNodes = nameof(FetchFenladexApplicationApplicationModuleUsageTreeNodes);

    public const string FetchFenladexApplicationApplicationModuleViewUsageTreeNodes = nameof(FetchFenladexApplicationApplicationModuleViewUsageTreeNodes);

    public const string FetchFenladexApplicationApplicationGlossaryTreeNodes = nameof(FetchFenladexApplicationApplicationGlossaryTreeNodes);

    public const string FetchFenladexApplicationCodeTreeNodes = nameof(FetchFenladexApplicationCodeTreeNodes);

    public const string FetchFenladexApplicationCodeValueTreeNodes = nameof(FetchFenladexApplicationCodeValueTreeNodes);

    public const string FetchFenladexApplicationLanguageTreeNodes = nameof(FetchFenladexApplicationLanguageTreeNodes);

    public const string FetchFenladexApplicationGlossaryTermTreeNodes = nameof(FetchFenladexApplicationGlossaryTermTreeNodes);

    public const string FetchFenladexApplicationTranslationTreeNodes = nameof(FetchFenladexApplicationTranslationTreeNodes);

    public const string FetchFenladexApplicationModuleParameterTreeNodes = nameof(FetchFenladexApplicationModuleParameterTreeNodes);

    public const string FetchFenladexApplicationTableTreeNodes = nameof(FetchFenladexApplicationTableTreeNodes);

    public const string FetchFenladexApplicationTableIndexTreeNodes = nameof(FetchFenladexApplicationTableIndexTreeNodes);

    public const string FetchFenladexApplicationTableIndexColumnTreeNodes = nameof(FetchFenladexApplicationTableIndexColumnTreeNodes);

    public const string FetchFenladexApplicationTableColumnTreeNodes = nameof(FetchFenladexApplicationTableColumnTreeNodes);

    public const string FetchFenladexApplicationTableColumnReferencesTreeNodes = nameof(FetchFenladexApplicationTableColumnReferencesTreeNodes);

    public const string FetchFenladexApplicationTableDependentTreeNodes = nameof(FetchFenladexApplicationTableDependentTreeNodes);

    public const string FetchFenladexApplicationTableForeignKeyTreeNodes = nameof(FetchFenladexApplicationTableForeignKeyTreeNodes);

    public const string FetchFenladexApplicationTableChildReferencesTreeNodes = nameof(FetchFenladexApplicationTableChildReferencesTreeNodes);

    public const string FetchFenladexApplicationViewTreeNodes = nameof(FetchFenladexApplicationViewTreeNodes);

    public const string FetchFenladexApplicationViewElementTreeNodes = nameof(FetchFenladexApplicationViewElementTreeNodes);

    public const string FetchFenladexApplicationViewColumnTreeNodes = nameof(FetchFenladexApplicationViewColumnTreeNodes);

    public const string FetchFenladexApplicationViewColumnReferencesTreeNodes = nameof(FetchFenladexApplicationViewColumnReferencesTreeNodes);

    public const string FetchFenladexApplicationUserTreeNodes = nameof(FetchFenladexApplicationUserTreeNodes);

    public const string FetchFenladexApplicationUserRoleTreeNodes = nameof(FetchFenladexApplicationUserRoleTreeNodes);

    public const string FetchFenladexApplicationUserPrivilegeTreeNodes = nameof(FetchFenladexApplicationUserPrivilegeTreeNodes);

    public const string FetchFenladexApplicationFunctionTreeNodes = nameof(FetchFenladexApplicationFunctionTreeNodes);

    public const string FetchFenladexApplicationRoleTreeNodes = nameof(FetchFenladexApplicationRoleTreeNodes);

    public const string FetchFenladexApplicationRoleMemberTreeNodes = nameof(FetchFenladexApplicationRoleMemberTreeNodes);

    /// <summary>
    /// The functions that show the tree's roots: the applications, their security and the setup (and administration).
    /// </summary>
    public const string XlIsFenladexApnApplicationsManage = KnownFunctions.fenladex_application_list;

    public const string XlIsFenladexApnSecurityManage = KnownFunctions.fenladex_studio_security;

    /// <summary>
    /// The setup and security roots take studio-level functions, while the applications root reuses
    /// the same application list function that Functions.ApplicationsView holds.
    /// </summary>
    public const string XlIsFenladexSetupManage = KnownFunctions.fenladex_studio_setup;

    /// <summary>
    /// The property category of the general properties, and the function whose privilege lets a property grid edit them.
    /// </summary>
    public const string fenladex = "fenladex";

    /// <summary>
    /// The two constants differ in kind. fenladex is literal category text equal to its identifier,
    /// while fenladex_General takes the value of KnownFunctions.fenladex_view_element_details, so
    /// its string is not "fenladex_General".
    /// </summary>
    public const string fenladex_General = KnownFunctions.fenladex_view_element_details;

    /// <summary>
    /// The version of the program that the feedback names.
    /// </summary>
    public static readonly string version = typeof(Constants).Assembly.GetName().Version.ToString();

    /// <summary>
    /// The functions that show an application's folders in the object tree.
    /// </summary>
    public static class Functions
    {
      /// <summary>
      /// This holds the same value as XlIsFenladexApnApplicationsManage,
      /// KnownFunctions.fenladex_application_list, so both check one function. Editing either
      /// declaration alone would split them apart.
      /// </summary>
      public const string ApplicationsView = KnownFunctions.fenladex_application_list;

      public const string GlossariesView = KnownFunctions.fenladex_glossary_list;

      public const string CodesView = KnownFunctions.fenladex_code_list;

      public const string LanguagesView = KnownFunctions.fenladex_application_language_list;

      public const string DataObjectsView = KnownFunctions.fenladex_table_list;

      public const string BusinessObjectsView = KnownFunctions.fenladex_view_list;

      public const string ModulesView = KnownFunctions.fenladex_module_list;

      /// <summary>
      /// ApplicationUsersView and the tag ContextMenuTags.ApplicationUsers are separate values: one
      /// is a function name taken from KnownFunctions, the other the literal "ApplicationUsers".
      /// </summary>
      public const string ApplicationUsersView = KnownFunctions.fenladex_application_user_list;
    }

    /// <summary>
    /// The tags of an application's folders, which name their context menus and their nodes.
    /// </summary>
    public static class ContextMenuTags
    {
      /// <summary>
      /// Each tag is its identifier through nameof, so Glossaries holds "Glossaries". Renaming a
      /// field changes the text for both the menu and the node that share it.
      /// </summary>
      public const string Glossaries = nameof(Glossaries);

      public const string Codes = nameof(Codes);

      public const string Languages = nameof(Languages);

      public const string DataObjects = nameof(DataObjects);

      /// <summary>
      /// The business objects tag is the shorter text "BusObjects", not the BusinessObjectsView
      /// spelling used in Functions, so matching needs this exact text.
      /// </summary>
      public const string BusObjects = nameof(BusObjects);

      public const string ReportingObjects = nameof(ReportingObjects);

      public const string Modules = nameof(Modules);

      public const string ApplicationUsers = nameof(ApplicationUsers);
    }
  }
}
