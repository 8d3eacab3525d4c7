/*
 * Builds, caches and returns the settings a tree node needs to show one child collection under a
 * parent record, keyed by a collection-type string such as "Tree_APN_GSY". The static
 * GetCollectionSettings looks the key up in a static dictionary, and only on the first request for
 * that key does it run the matching switch case, which fills in filters that pair parent columns
 * with child columns, an optional sort, a plural label, the label column, a data factory, a
 * privilege flag, a list object and an icon. The finished instance is stored under its key, and
 * every later request for that key returns that same shared object. A key with no matching case is
 * never stored, so the final lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Plain holder of eight auto-properties with no logic of its own. GetCollectionSettings
    /// creates instances through object initializers and hands the same instance to every caller of
    /// a key. Setting a property on a returned instance therefore changes it for all later callers
    /// of that key as well.
    /// </summary>
    public class CollectionNodeSettings
    {
        /// <summary>
        /// Only the "Tree_APN_ALE" case assigns a sort. For every other key no initializer sets it,
        /// so it stays null, and callers must allow for a null sort before using it.
        /// </summary>
        public SortExpressions Sorting
        {
            get;
            set;
        }

        /// <summary>
        /// Each element is built from owner, executionOptions and two further arguments. In most
        /// cases these are a column from the parent's field set and the matching column from the
        /// child's field set. Across the cases the array holds one, two or three filters.
        /// </summary>
        public CollectionFilter[] Filters    
        {
            get;
            set;
        }

        /// <summary>
        /// Read from DataContext.Current.Translations while the instance is built. Because the
        /// instance is then cached, the text is read once per key and is not fetched again on later
        /// calls.
        /// </summary>
        public string LabelPlural
        {
            get;
            set;
        }

        /// <summary>
        /// A label column of the child collection, usually from the same field set as the
        /// child-side filter columns. Several keys reuse the same label column, for example each of
        /// the three view keys uses viw_label.
        /// </summary>
        public DatabaseColumn LabelField     
        {
            get;
            set;
        }

        /// <summary>
        /// The DataContext.Current factory for the child collection. It matches the kind of list
        /// set in FieldList in each case, such as FenladexGlossariesVFactory with GlossaryList.
        /// </summary>
        public IFactory Factory        
        {
            get;
            set;
        }

        /// <summary>
        /// Set from UtilityBase.Current.IsUserPrivileged, using the owner and executionOptions of
        /// the first call for the key and a string privilege key. The result is cached with the
        /// instance, so later calls that pass a different owner or options still get the value
        /// computed on that first call.
        /// </summary>
        public bool UserIsPrivileged             
        {
            get;
            set;
        }

        /// <summary>
        /// A new list object is created only when the key is first built, and that one object is
        /// then shared through the cache by every caller of the key.
        /// </summary>
        public IListBase FieldList        
        {
            get;
            set;
        }
        /// <summary>
        /// The icon is built by converting a bitmap resource with
        /// ImagingUtility.ConvertBitmapToBitmapImage. The conversion runs once per key, on first
        /// use, because the result is cached with the instance.
        /// </summary>
        public ImageSource CollectionImage
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by all callers and written only inside GetCollectionSettings. The keys use the
        /// default string comparer, which is ordinal and case-sensitive, so "tree_apn" does not
        /// match the "Tree_APN" case.
        /// </summary>
        static private Dictionary<String, CollectionNodeSettings> _CollectionSettingsDictionary =
            new Dictionary<String, CollectionNodeSettings>();

        /// <summary>
        /// Returns the settings for collectionType by building them on the first request and
        /// reading them from the cache afterwards. The owner and executionOptions arguments are
        /// used only while the instance is built, to construct filters and sort expressions and to
        /// run the privilege check. For example, a first call with "Tree_APN" misses the cache,
        /// runs its case and stores the result. A second call with "Tree_APN" skips the switch and
        /// returns that same object.
        /// </summary>
        public static CollectionNodeSettings GetCollectionSettings(GlobalState owner, ExecutionOptions executionOptions, string collectionType)
        {
            // The lookup happens before any construction, so filters, translations, factories,
            // privilege checks and image conversions are only done for keys that are not yet
            // cached.
            if (!_CollectionSettingsDictionary.ContainsKey(collectionType))
            {
                // The switch has no default branch. A key matching no case stores nothing, and the
                // process continues to the final indexer lookup.
                switch (collectionType)
                {
                    // For application records, a single filter passes
                    // FenladexApplicationsVFields.apn_code as both column arguments, so the parent
                    // side and the child side are the same column of the same field set.
                    case "Tree_APN":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexApplicationsVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_applications,
                            LabelField = FenladexApplicationsVFields.Current.apn_label,
                            Factory = DataContext.Current.FenladexApplicationsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_application_details"),
                            FieldList = new ApplicationList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.application_16)
                        };
                        break;

                    // Glossaries under an application: one filter pairs the applications' apn_code
                    // with the glossaries' apn_code. The label comes from gsy_label, and the
                    // privilege key is "fenladex_glossary_details".
                    case "Tree_APN_GSY":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexGlossariesVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_glossaries,
                            LabelField = FenladexGlossariesVFields.Current.gsy_label,
                            Factory = DataContext.Current.FenladexGlossariesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_glossary_details"),
                            FieldList = new GlossaryList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.glossary_16)
                        };
                        break;

                    // Glossary terms under a glossary use two filters, one for each column pair,
                    // apn_code and gsy_code. Both parent columns come from the glossaries field
                    // set and both child columns from the glossary terms field set.
                    case "Tree_GSY_GTM":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexGlossariesVFields.Current.apn_code, FenladexGlossaryTermsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexGlossariesVFields.Current.gsy_code, FenladexGlossaryTermsVFields.Current.gsy_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_glossary_terms,
                            LabelField = FenladexGlossaryTermsVFields.Current.gtm_label,
                            Factory = DataContext.Current.FenladexGlossaryTermsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_glossary_term_details"),
                            FieldList = new GlossaryTermList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.glossary_term_16)
                        };
                        break;

                    // Codes under an application, matched by one filter that pairs the
                    // applications' apn_code with the codes' apn_code. The label comes from
                    // cde_label, with the CodeList list and the code icon.
                    case "Tree_APN_CDE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexCodesVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_codes,
                            LabelField = FenladexCodesVFields.Current.cde_label,
                            Factory = DataContext.Current.FenladexCodesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_code_details"),
                            FieldList = new CodeList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.code_16)
                        };
                        break;

                    // Code values under a code use two filters. The codes' apn_code is paired with
                    // the code values' apn_code, and the codes' cde_code with the code values'
                    // cde_code.
                    case "Tree_CDE_CVE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexCodesVFields.Current.apn_code, FenladexCodeValuesVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexCodesVFields.Current.cde_code, FenladexCodeValuesVFields.Current.cde_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_code_values,
                            LabelField = FenladexCodeValuesVFields.Current.cve_label,
                            Factory = DataContext.Current.FenladexCodeValuesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_code_value_details"),
                            FieldList = new CodeValueList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.code_value_16)
                        };
                        break;

                    // The only case that sets Sorting. The SortExpressions constructor receives 2,
                    // and the initializer adds two expressions in order: ale_usable_in_ui_flag
                    // descending first, then ale_label ascending. For example, rows with equal
                    // flag values are ordered by label, so "Dutch" comes before "English". The
                    // filter pairs the applications' apn_code with the language rows' apn_code.
                    case "Tree_APN_ALE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Sorting = new SortExpressions(2) { new SortExpression(owner, executionOptions, FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, SortDirection.Descending ),
                                                            new SortExpression(owner, executionOptions, FenladexApnLanguagesVFields.Current.ale_label,         SortDirection.Ascending  ) },
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexApnLanguagesVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_application_languages,
                            LabelField = FenladexApnLanguagesVFields.Current.ale_label,
                            Factory = DataContext.Current.FenladexApnLanguagesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_application_language_details"),
                            FieldList = new ApplicationLanguageList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.language_16)
                        };
                        break;

                    // Translations under an application language use two filters, both with parent
                    // columns from the language field set. apn_code is paired with apn_code and
                    // lge_code with lge_code in the translations field set.
                    case "Tree_ALE_TLN":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApnLanguagesVFields.Current.apn_code, FenladexTranslationsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexApnLanguagesVFields.Current.lge_code, FenladexTranslationsVFields.Current.lge_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_translations,
                            LabelField = FenladexTranslationsVFields.Current.tln_label,
                            Factory = DataContext.Current.FenladexTranslationsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_translation_details"),
                            FieldList = new TranslationList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.translation_16)
                        };
                        break;

                    // The privilege key here is "fenladex_application_details", the same key the
                    // application collection uses.
                    case "Tree_APN_TBE":
                        // Tables under an application, matched by pairing the applications'
                        // apn_code with the tables' apn_code. The plural label is the
                        // fenladex_data_objects translation, and the list and icon are TableList
                        // and table_16.
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexTablesVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_data_objects,
                            LabelField = FenladexTablesVFields.Current.tbe_label,
                            Factory = DataContext.Current.FenladexTablesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_application_details"),
                            FieldList = new TableList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.table_16)
                        };
                        break;

                    case "Tree_TBE_TCN":
                        // Table columns under a table use two filters from the tables field set:
                        // apn_code to apn_code and tbe_code to tbe_code in the table columns field
                        // set.
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexTableColumnsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tbe_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_table_columns,
                            LabelField = FenladexTableColumnsVFields.Current.tcn_label,
                            Factory = DataContext.Current.FenladexTableColumnsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_table_column_details"),
                            FieldList = new TableColumnList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.table_column_16)
                        };
                        break;

                    case "Tree_TBE_IDX":
                        // Indexes under a table use the same two parent columns as the
                        // table-column case, apn_code and tbe_code, but pair them with the indexes
                        // field set. The label comes from idx_label.
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexIndexesVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexIndexesVFields.Current.tbe_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_indexes,
                            LabelField = FenladexIndexesVFields.Current.idx_label,
                            Factory = DataContext.Current.FenladexIndexesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_index_details"),
                            FieldList = new IndexList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.index_16)
                        };
                        break;

                    // The child columns here are apn_idx_code and tbe_idx_code, not apn_code and
                    // tbe_code. The third filter pairs the index's idx_name with idx_name of the
                    // index-column fields.
                    case "Tree_IDX_ICN":
                        // All three parent columns come from the indexes field set. The label
                        // comes from icn_label, and the privilege key is
                        // "fenladex_index_column_details".
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexIndexesVFields.Current.apn_code, FenladexIndexColumnsVFields.Current.apn_idx_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexIndexesVFields.Current.tbe_code, FenladexIndexColumnsVFields.Current.tbe_idx_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexIndexesVFields.Current.idx_name, FenladexIndexColumnsVFields.Current.idx_name) },
                            LabelPlural = DataContext.Current.Translations.fenladex_index_columns,
                            LabelField = FenladexIndexColumnsVFields.Current.icn_label,
                            Factory = DataContext.Current.FenladexIndexColumnsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_index_column_details"),
                            FieldList = new IndexColumnList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.index_column_16)
                        };
                        break;

                    // Constraints under a table are matched on the from-side columns of the
                    // constraint field set, apn_from_code and tbe_from_code. The "Tree_TBE_RCT_U"
                    // case below instead pairs the same table columns with apn_code and tbe_code
                    // of the VvR field set.
                    case "Tree_TBE_RCT":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexRefConstraintsVFields.Current.apn_from_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexRefConstraintsVFields.Current.tbe_from_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_ref_constraints,
                            LabelField = FenladexRefConstraintsVFields.Current.rct_label,
                            Factory = DataContext.Current.FenladexRefConstraintsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_ref_constraint_details"),
                            FieldList = new RefConstraintList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_16)
                        };
                        break;

                    // Attribute rules under a table, paired on apn_code and tbe_code between the
                    // tables field set and the attribute rules field set. The label comes from
                    // are_label.
                    case "Tree_TBE_ARE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexAttributeRulesVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexAttributeRulesVFields.Current.tbe_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_attribute_rules,
                            LabelField = FenladexAttributeRulesVFields.Current.are_label,
                            Factory = DataContext.Current.FenladexAttributeRulesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_attribute_rule_details"),
                            FieldList = new AttributeRuleList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.attribute_rule_16)
                        };
                        break;

                    // Three filters. The second passes (DatabaseColumn)null as its parent column,
                    // and the cast fixes that argument's type for overload resolution. The third
                    // pairs viw_hard_coded_flag with (object)false, boxing the constant so the
                    // call binds to an overload taking an object value. Apart from LabelPlural,
                    // this case differs from "Tree_APN_VIW_R" only in that flag value, false here
                    // and true there.
                    case "Tree_APN_VIW":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexViewsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, (DatabaseColumn)null, FenladexViewsVFields.Current.viw_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_hard_coded_flag, (object)false) },
                            LabelPlural = DataContext.Current.Translations.fenladex_business_objects,
                            LabelField = FenladexViewsVFields.Current.viw_label,
                            Factory = DataContext.Current.FenladexViewsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_view_details"),
                            FieldList = new ViewList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.view_16)
                        };
                        break;

                    // Views under a table: the tables' tbe_code is paired with the views'
                    // viw_code, and the apn_code columns are paired as well. The flag filter uses
                    // false, as in "Tree_APN_VIW". The factory, list, icon and privilege key are
                    // the same as for the other view keys, and only the filters and LabelPlural
                    // differ.
                    case "Tree_TBE_VIW_U":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexViewsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexViewsVFields.Current.viw_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_hard_coded_flag, (object)false) },
                            LabelPlural = DataContext.Current.Translations.fenladex_used_by_business_objects,
                            LabelField = FenladexViewsVFields.Current.viw_label,
                            Factory = DataContext.Current.FenladexViewsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_view_details"),
                            FieldList = new ViewList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.view_16)
                        };
                        break;

                    // View elements under a view. The views' apn_code is paired with the elements'
                    // apn_viw_code, not apn_code, and viw_code is paired with viw_code.
                    case "Tree_VIW_VET":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.apn_code, FenladexViewElementsVFields.Current.apn_viw_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_code, FenladexViewElementsVFields.Current.viw_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_elements,
                            LabelField = FenladexViewElementsVFields.Current.vet_label,
                            Factory = DataContext.Current.FenladexViewElementsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_view_element_details"),
                            FieldList = new ViewElementList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.view_element_16)
                        };
                        break;

                    // View columns under a view. The views' apn_code is paired with the view
                    // columns' apn_tbe_code, and viw_code is paired with viw_code.
                    case "Tree_VIW_VCN":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.apn_code, FenladexViewColumnsVFields.Current.apn_tbe_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_code, FenladexViewColumnsVFields.Current.viw_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_columns,
                            LabelField = FenladexViewColumnsVFields.Current.vcn_label,
                            Factory = DataContext.Current.FenladexViewColumnsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_view_column_details"),
                            FieldList = new ViewColumnList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.view_column_16)
                        };
                        break;

                    // Module view usages under a view, paired through apn_viw_code and viw_code.
                    // "Tree_MDE_MVE" builds the same label, factory, privilege key, list and icon,
                    // but pairs module columns with apn_mde_code and mde_code instead.
                    case "Tree_VIW_MVE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.apn_code, FenladexModuleViewUsagesVFields.Current.apn_viw_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_code, FenladexModuleViewUsagesVFields.Current.viw_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_object_usages,
                            LabelField = FenladexModuleViewUsagesVFields.Current.mve_label,
                            Factory = DataContext.Current.FenladexModuleViewUsagesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_module_view_usage_details"),
                            FieldList = new ModuleViewUsageList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_16)
                        };
                        break;

                    // Same filters, label column, factory, privilege key, list and icon as
                    // "Tree_APN_VIW". Only the flag filter value, (object)true, and the
                    // fenladex_reporting_objects plural label differ.
                    case "Tree_APN_VIW_R":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexViewsVFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, (DatabaseColumn)null, FenladexViewsVFields.Current.viw_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexViewsVFields.Current.viw_hard_coded_flag, (object)true) },
                            LabelPlural = DataContext.Current.Translations.fenladex_reporting_objects,
                            LabelField = FenladexViewsVFields.Current.viw_label,
                            Factory = DataContext.Current.FenladexViewsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_view_details"),
                            FieldList = new ViewList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.view_16)
                        };
                        break;

                    // The filters and factory use the VvR field set. LabelField is taken from
                    // FenladexRefConstraintsVFields, the plain constraint field set.
                    case "Tree_TBE_RCT_U":
                        // The child filter columns are apn_code and tbe_code of the VvR field set,
                        // paired with the tables' apn_code and tbe_code. The privilege key is
                        // "fenladex_ref_constraint_vvr_details" and the list is
                        // RefConstraintVvRList. The icon is the same one used by "Tree_TBE_RCT".
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.apn_code, FenladexRefConstraintsVvRFields.Current.apn_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexTablesVFields.Current.tbe_code, FenladexRefConstraintsVvRFields.Current.tbe_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_used_by_ref_constraints,
                            LabelField = FenladexRefConstraintsVFields.Current.rct_label,
                            Factory = DataContext.Current.FenladexRefConstraintsVvRFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_ref_constraint_vvr_details"),
                            FieldList = new RefConstraintVvRList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.referential_constraint_16)
                        };
                        break;

                    // Modules under an application, matched by one filter pairing the
                    // applications' apn_code with the modules' apn_code. The label comes from
                    // mde_label.
                    case "Tree_APN_MDE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexModulesVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_modules,
                            LabelField = FenladexModulesVFields.Current.mde_label,
                            Factory = DataContext.Current.FenladexModulesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_module_details"),
                            FieldList = new ModuleList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.module_16)
                        };
                        break;

                    // Module view usages under a module, paired through the modules' apn_code to
                    // apn_mde_code and mde_code to mde_code. Everything except the filters matches
                    // the "Tree_VIW_MVE" case.
                    case "Tree_MDE_MVE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexModulesVFields.Current.apn_code, FenladexModuleViewUsagesVFields.Current.apn_mde_code),
                                                               new CollectionFilter(owner, executionOptions, FenladexModulesVFields.Current.mde_code, FenladexModuleViewUsagesVFields.Current.mde_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_object_usages,
                            LabelField = FenladexModuleViewUsagesVFields.Current.mve_label,
                            Factory = DataContext.Current.FenladexModuleViewUsagesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_module_view_usage_details"),
                            FieldList = new ModuleViewUsageList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.module_view_usage_16)
                        };
                        break;

                    // Application users under an application, paired on apn_code. "Tree_USR_AUR"
                    // builds identical settings except that its single filter pairs usr_code
                    // instead.
                    case "Tree_APN_AUR":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code, FenladexApplicationUsersVFields.Current.apn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_application_users,
                            LabelField = FenladexApplicationUsersVFields.Current.aur_label,
                            Factory = DataContext.Current.FenladexApplicationUsersVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_application_user_details"),
                            FieldList = new ApplicationUserList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.application_user_16)
                        };
                        break;

                    // User roles under a user, through one filter pairing the users' usr_code with
                    // the user roles' usr_code. "Tree_RLE_URE" shares everything else but filters
                    // on rle_code.
                    case "Tree_USR_URE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexUsersVFields.Current.usr_code, FenladexUserRolesVFields.Current.usr_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_user_roles,
                            LabelField = FenladexUserRolesVFields.Current.ure_label,
                            Factory = DataContext.Current.FenladexUserRolesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_user_role_details"),
                            FieldList = new UserRoleList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.user_role_16)
                        };
                        break;

                    // Application users under a user. The users' usr_code is paired with the
                    // application users' usr_code, and all other settings repeat those of
                    // "Tree_APN_AUR".
                    case "Tree_USR_AUR":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexUsersVFields.Current.usr_code, FenladexApplicationUsersVFields.Current.usr_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_application_users,
                            LabelField = FenladexApplicationUsersVFields.Current.aur_label,
                            Factory = DataContext.Current.FenladexApplicationUsersVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_application_user_details"),
                            FieldList = new ApplicationUserList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.application_user_16)
                        };
                        break;

                    // User roles under a role. The roles' rle_code is paired with the user roles'
                    // rle_code, and all other settings repeat those of "Tree_USR_URE".
                    case "Tree_RLE_URE":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexRolesVFields.Current.rle_code, FenladexUserRolesVFields.Current.rle_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_user_roles,
                            LabelField = FenladexUserRolesVFields.Current.ure_label,
                            Factory = DataContext.Current.FenladexUserRolesVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_user_role_details"),
                            FieldList = new UserRoleList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.user_role_16)
                        };
                        break;

                    // Role functions under a function, through one filter pairing ftn_code with
                    // ftn_code. "Tree_RLE_RFN" builds the same settings but filters on rle_code.
                    case "Tree_FTN_RFN":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexFunctionsVFields.Current.ftn_code, FenladexRoleFunctionsVFields.Current.ftn_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_role_functions,
                            LabelField = FenladexRoleFunctionsVFields.Current.rfn_label,
                            Factory = DataContext.Current.FenladexRoleFunctionsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_role_function_details"),
                            FieldList = new RoleFunctionList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.role_function_16)
                        };
                        break;

                    // Role functions under a role, pairing the roles' rle_code with the role
                    // functions' rle_code. The label, factory, privilege key, list and icon are
                    // the same as in "Tree_FTN_RFN".
                    case "Tree_RLE_RFN":
                        _CollectionSettingsDictionary[collectionType] = new CollectionNodeSettings
                        {
                            Filters = new CollectionFilter[] { new CollectionFilter(owner, executionOptions, FenladexRolesVFields.Current.rle_code, FenladexRoleFunctionsVFields.Current.rle_code) },
                            LabelPlural = DataContext.Current.Translations.fenladex_role_functions,
                            LabelField = FenladexRoleFunctionsVFields.Current.rfn_label,
                            Factory = DataContext.Current.FenladexRoleFunctionsVFactory,
                            UserIsPrivileged = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_role_function_details"),
                            FieldList = new RoleFunctionList(),
                            CollectionImage = ImagingUtility.ConvertBitmapToBitmapImage(Draritix.Producer.Windows.Forms.Properties.Resources.role_function_16)
                        };
                        break;
                }
            }

            // For a cached or newly built key this returns the shared instance. For a key that
            // matched no case, nothing was stored, so the Dictionary indexer throws
            // KeyNotFoundException here, and nothing is added to the cache.
            return _CollectionSettingsDictionary[collectionType];
        }
    }
}
