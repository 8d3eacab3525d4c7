/*
 * Builds a tree of differences between two snapshots of the same data, either one entity or a
 * collection of entities, each read at an optional point in time, and then shows the tree or hands
 * it to the caller. A public Calculate call resets the root of ComparedContents, opens a progress
 * display and starts a BackgroundWorker. The worker's ExecuteComparison sends single entities to
 * CompareObjects and collections to CompareCollection. CompareCollection fetches children for each
 * collection type and walks both sorted sides in step, producing Delete, New, Updated or unchanged
 * child nodes. Two nested classes hold per-type settings in static dictionaries that every
 * instance shares. The comparisonCancelled flag, set through the callback given to the progress
 * display, stops the merge loop, and a completion handler closes the progress display and either
 * opens a TreeCompareView or calls the caller's action with the filled node.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Draritix.Data;
using Draritix.Data.Common;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Lists;
using Draritix.Producer.Windows.Forms.Model;
using Draritix.Producer.Windows.Forms.Properties;

using D2B;

namespace Draritix.Producer.Windows.Forms.ViewModel
{
  public partial class ContentCompareViewModel : INotifyPropertyChanged, INotifyCollectionChanged
  {
    private partial class BusinessNodeSettings
    {
      /// <summary>
      /// Name of the field whose value labels an entity of this type. GetBusinessSettings copies it
      /// unchanged from the settings object returned by the Forms-level BusinessNodeSettings
      /// lookup.
      /// </summary>
      public string DisplayField;
      /// <summary>
      /// The property cells shown for an entity of this type. Before passing them on to
      /// CompareObjects, ExecuteComparison and CompareCollection pass them through CopyExcept to
      /// drop the cells of parent key fields. GetBusinessSettings caches an entry only when this is
      /// non-null.
      /// </summary>
      public PropertyCategoryDefinition CellDefinitions;
      /// <summary>
      /// Starts as an empty array, so an instance built without copying never holds null here.
      /// GetBusinessSettings overwrites it with whatever the source settings carry.
      /// </summary>
      public string[] ChildCollections = new string[0];
      /// <summary>
      /// Starts as an empty string for the same reason as ChildCollections, and GetBusinessSettings
      /// overwrites it with the source value.
      /// </summary>
      public string ParentCode = string.Empty;

      /// <summary>
      /// Cache keyed by the runtime type of the entity, so every entity of the same class shares
      /// one entry. The field is static, so all view model instances share it, and nothing ever
      /// removes an entry.
      /// </summary>
      private static Dictionary<Type, BusinessNodeSettings> businessSettings = new Dictionary<Type, BusinessNodeSettings>();

      /// <summary>
      /// The settings of the entity's type, as the Producer's BusinessNodeSettings holds them, kept per type (an entity
      /// of a type that cannot be compared is reported there each time and gets empty settings, kept nowhere).
      /// </summary>
      public static BusinessNodeSettings GetBusinessSettings(IEntity data)
      {
        // A null entity skips the cache and goes through the full lookup on every call. A cached
        // type returns the same settings object each time, so callers share it and must not change
        // it.
        if (data != null && businessSettings.TryGetValue(data.GetType(), out var known))
        {
          return known;
        }

        // The owner comes from GlobalState.ForAuto, built from the class and method names. It is
        // passed both to the execution-options lookup and to the settings lookup that follows.
        var owner = Draritix.Basics.GlobalState.ForAuto(nameof(ContentCompareViewModel), nameof(GetBusinessSettings));
        var settings = global::Draritix.Producer.Windows.Forms.BusinessNodeSettings.GetBusinessSettings(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), data);
        // Copies the four fields into the nested type, so the rest of this class only deals with
        // these members and not with the larger source object.
        var result = new BusinessNodeSettings { DisplayField = settings.DisplayField, CellDefinitions = settings.CellDefinitions, ChildCollections = settings.ChildCollections, ParentCode = settings.ParentCode };

        // Caching is keyed on the runtime type and needs non-null cell definitions. A type whose
        // lookup yields no cells is therefore looked up again the next time one of its entities
        // passes through.
        if (data != null && settings.CellDefinitions != null)
        {
          businessSettings[data.GetType()] = result;
        }

        return result;
      }
    }


    /// <summary>
    /// Everything the worker needs, bundled on the calling thread and passed as the
    /// BackgroundWorker argument. ExecuteComparison stores the same object in e.Result, so the
    /// completion handlers read the node and postAction from it. All fields are readonly, so
    /// nothing changes them between start and completion.
    /// </summary>
    protected class CalculationArguments
    {
      internal readonly object left;
      internal readonly DateTime? leftdate;
      internal readonly object right;
      internal readonly DateTime? rightdate;
      internal readonly TreeNode node;
      internal readonly string nodeName;
      internal readonly Action<TreeNode> postAction;

      /// <summary>
      /// Leaves postAction null. CalculateContentDifferences uses this form, and its completion
      /// handler, CompletedComparison, never reads postAction.
      /// </summary>
      public CalculationArguments(
        object left,
        DateTime? leftdate,
        object right,
        DateTime? rightdate,
        TreeNode node,
        string nodeName)
      {
        this.left = left;
        this.leftdate = leftdate;
        this.right = right;
        this.rightdate = rightdate;
        this.node = node;
        this.nodeName = nodeName;
      }

      /// <summary>
      /// Chains to the six-argument constructor and then adds the action.
      /// CompletedComparisonNoScreen invokes it with the filled node once the worker is done.
      /// </summary>
      public CalculationArguments(
        object left,
        DateTime? leftdate,
        object right,
        DateTime? rightdate,
        TreeNode node,
        string nodeName,
        Action<TreeNode> postAction) : this(left, leftdate, right, rightdate, node, nodeName)
      {
        this.postAction = postAction;
      }

    }

    /// <summary>
    /// Describes how to fetch and show one kind of child collection, keyed by strings such as
    /// "Tree_APN_GSY". CompareCollection gets an instance through GetCollectionSettings, checks its
    /// privilege flag and display field, and GetCollection turns its filters, sorts and output
    /// fields into one fetch.
    /// </summary>
    private class CollectionNodeSettings
    {
      /// <summary>
      /// Extended fields: Fields to sort children on.
      /// </summary>
      public object[,] CollectionSorts;
      /// <summary>
      /// Extended fields: Fields to filter children on.
      /// </summary>
      public CollectionFilter[] CollectionFilterStrings;
      /// <summary>
      /// Label for the node, which is translated.
      /// </summary>
      public string Translation;
      /// <summary>
      /// Field to extract the label for the display from.
      /// </summary>
      public EntityField DisplayField;
      /// <summary>
      /// Factory to fetch the collection to fetch from.
      /// </summary>
      public IFactory Factory;
      /// <summary>
      /// Indication if the user in invoking this compare is privileged to access the collection type; when not
      /// privileged this node is skipped.
      /// </summary>
      public bool UserIsPrivileged ;
      /// <summary>
      /// Default output fields.
      /// </summary>
      public IListBase FieldList;
      /// <summary>
      /// Image to display when viewing this type of collection.
      /// </summary>
      public System.Windows.Media.ImageSource CollectionImage;
      /// <summary>
      /// Static cache keyed by the collection type string. An entry is built once, on first
      /// request, and then reused by every instance, so its UserIsPrivileged flag and converted
      /// image reflect the state at that first request.
      /// </summary>
      private static Dictionary<string, CollectionNodeSettings> collectionSettings = new Dictionary<string, CollectionNodeSettings>();

      /// <summary>
      /// Gets a new instance with settings.
      /// </summary>
      /// <returns>Settings.</returns>
      public static CollectionNodeSettings GetCollectionSettings(string collectionType)
      {
        // Builds settings only when the key is missing. Every case below stores its entry under
        // collectionType. A key that matches no case stores nothing, which makes the lookup at the
        // end of the method fail.
        if (!collectionSettings.ContainsKey(collectionType))
        {
          switch (collectionType)
          {
            // The only filter pairs apn_code of FenladexApplicationsVFields with the same field.
            // When a parent entity is given, GetCollection reads the value from it. Access is
            // gated by ProducerConfigAccess, the same privilege used by Tree_APN_TBE.
            case "Tree_APN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexApplicationsVFields.Current.apn_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_applications,
                                                      DisplayField = FenladexApplicationsVFields.Current.apn_label,
                                                      Factory = DataContext.Current.FenladexApplicationsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ProducerConfigAccess),
                                                      FieldList = new Lists.ApplicationList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_apn_all),
                                                    };
              break;
            }

            // One filter on apn_code, taken from the parent's apn_code and matched against the
            // glossary fields. The children are labelled by gsy_label and listed with the
            // GlossaryList default fields.
            case "Tree_APN_GSY":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for glossary: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexGlossariesVFields.Current.apn_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_glossaries,
                                                      DisplayField = FenladexGlossariesVFields.Current.gsy_label,
                                                      Factory = DataContext.Current.FenladexGlossariesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.GlossaryAccess),
                                                      FieldList = new GlossaryList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_gsy_all),
                                                    };
              break;
            }

            // Two filters, apn_code and gsy_code, so a child must match both keys of its parent
            // glossary. GetCollection adds one equality condition per filter whose value is not
            // null.
            case "Tree_GSY_GTM":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for glossary terms: Glossary.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexGlossariesVFields.Current.apn_code,
                                                              FenladexGlossaryTermsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexGlossariesVFields.Current.gsy_code,
                                                              FenladexGlossaryTermsVFields.Current.gsy_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_glossary_terms,
                                                      DisplayField = FenladexGlossaryTermsVFields.Current.gtm_label,
                                                      Factory = DataContext.Current.FenladexGlossaryTermsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.GlossaryTermAccess),
                                                      FieldList = new GlossaryTermList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_gtm_all),
                                                    };
              break;
            }

            // Same shape as Tree_APN_GSY, keyed on apn_code only, but it uses the codes factory,
            // the CodeAccess privilege and CodeList as default output.
            case "Tree_APN_CDE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for code: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexCodesVFields.Current.apn_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_codes,
                                                      DisplayField = FenladexCodesVFields.Current.cde_label,
                                                      Factory = DataContext.Current.FenladexCodesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.CodeAccess),
                                                      FieldList = new CodeList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_cde_all),
                                                    };
              break;
            }

            // Two-key filter on apn_code and cde_code of the parent code entity. The children are
            // labelled by cve_label.
            case "Tree_CDE_CVE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for code value: Code.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexCodesVFields.Current.apn_code,
                                                              FenladexCodeValuesVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexCodesVFields.Current.cde_code,
                                                              FenladexCodeValuesVFields.Current.cde_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_code_values,
                                                      DisplayField = FenladexCodeValuesVFields.Current.cve_label,
                                                      Factory = DataContext.Current.FenladexCodeValuesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.CodeValueAccess),
                                                      FieldList = new CodeValueList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_cve_all),
                                                    };
              break;
            }

            // The only case that sets CollectionSorts: two rows, lge_label then lge_code, both
            // Ascending. As a result, GetCollection sorts the fetch by these rows instead of the
            // display field, and CompareCollection matches entities with CompareEntitiesInOrder
            // rather than CompareEntitiesByIdentity.
            case "Tree_APN_ALE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      CollectionSorts =
                                                        new object[2, 2]
                                                          {
                                                            {
                                                              FenladexApnLanguagesVFields.Current.lge_label,
                                                              SortDirection.Ascending
                                                            },
                                                            {
                                                              FenladexApnLanguagesVFields.Current.lge_code,
                                                              SortDirection.Ascending
                                                            },
                                                          },
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            // Parent for system languages: All application languages.
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexApnLanguagesVFields.Current.apn_code),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_application_languages,
                                                      DisplayField = FenladexApnLanguagesVFields.Current.ale_label,
                                                      Factory = DataContext.Current.FenladexApnLanguagesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ApplicationLanguageAccess),
                                                      FieldList = new ApplicationLanguageList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_lge_all),
                                                    };
              break;
            }

            // Two-key filter on apn_code and lge_code of the parent language row. The children are
            // labelled by tln_label and fetched through the translations factory.
            case "Tree_ALE_TLN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for translation: Application language.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApnLanguagesVFields.Current.apn_code,
                                                              FenladexTranslationsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexApnLanguagesVFields.Current.lge_code,
                                                              FenladexTranslationsVFields.Current.lge_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_translations,
                                                      DisplayField = FenladexTranslationsVFields.Current.tln_label,
                                                      Factory = DataContext.Current.FenladexTranslationsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.TranslationAccess),
                                                      FieldList = new TranslationList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_tln_all),
                                                    };
              break;
            }

            // Single apn_code filter for tables. It shares the ProducerConfigAccess privilege with
            // Tree_APN, so both nodes appear or disappear together for a user.
            case "Tree_APN_TBE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for tables: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexTablesVFields.Current.apn_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_data_objects,
                                                      DisplayField = FenladexTablesVFields.Current.tbe_label,
                                                      Factory = DataContext.Current.FenladexTablesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ProducerConfigAccess),
                                                      FieldList = new TableList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_tbe_all),
                                                    };
              break;
            }

            // Two-key filter on apn_code and tbe_code of the parent table. The same pair of keys
            // appears in the Tree_TBE_IDX, Tree_TBE_RCT and Tree_TBE_ARE cases.
            case "Tree_TBE_TCN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for table columns: Table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexTableColumnsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexTableColumnsVFields.Current.tbe_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_table_columns,
                                                      DisplayField = FenladexTableColumnsVFields.Current.tcn_label,
                                                      Factory = DataContext.Current.FenladexTableColumnsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.TableColumnAccess),
                                                      FieldList = new TableColumnList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_tcn_all),
                                                    };
              break;
            }

            // Indexes of a table, filtered by its apn_code and tbe_code. The children are labelled
            // by idx_label.
            case "Tree_TBE_IDX":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for indexes: Table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexIndexesVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexIndexesVFields.Current.tbe_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_indexes,
                                                      DisplayField = FenladexIndexesVFields.Current.idx_label,
                                                      Factory = DataContext.Current.FenladexIndexesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.IndexAccess),
                                                      FieldList = new IndexList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_idx_all),
                                                    };
              break;
            }

            // Three keys are matched here: the index's apn_code, tbe_code and idx_name against
            // apn_idx_code, tbe_idx_code and idx_name of the index columns. This is the only case
            // with three parent-derived filters.
            case "Tree_IDX_ICN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for index columns: Index.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexIndexesVFields.Current.apn_code,
                                                              FenladexIndexColumnsVFields.Current.apn_idx_code),
                                                            new CollectionFilter(
                                                              FenladexIndexesVFields.Current.tbe_code,
                                                              FenladexIndexColumnsVFields.Current.tbe_idx_code),
                                                            new CollectionFilter(
                                                              FenladexIndexesVFields.Current.idx_name,
                                                              FenladexIndexColumnsVFields.Current.idx_name),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_index_columns,
                                                      DisplayField = FenladexIndexColumnsVFields.Current.icn_label,
                                                      Factory = DataContext.Current.FenladexIndexColumnsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.IndexColumnAccess),
                                                      FieldList = new IndexColumnList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_icn_all),
                                                    };
              break;
            }

            // The table's apn_code and tbe_code are matched against apn_from_code and
            // tbe_from_code of the constraint fields. A child therefore appears under the table
            // named on the "from" side.
            case "Tree_TBE_RCT":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for referential constraint: table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexRefConstraintsVFields.Current.apn_from_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexRefConstraintsVFields.Current.tbe_from_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_ref_constraints,
                                                      DisplayField = FenladexRefConstraintsVFields.Current.rct_label,
                                                      Factory = DataContext.Current.FenladexRefConstraintsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.RefConstraintAccess),
                                                      FieldList = new RefConstraintList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_rct_all),
                                                    };
              break;
            }

            // Attribute rules of a table, matched on apn_code and tbe_code and labelled by
            // are_label.
            case "Tree_TBE_ARE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for attribute rule: table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexAttributeRulesVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexAttributeRulesVFields.Current.tbe_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_attribute_rules,
                                                      DisplayField = FenladexAttributeRulesVFields.Current.are_label,
                                                      Factory = DataContext.Current.FenladexAttributeRulesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.AttributeRuleAccess),
                                                      FieldList = new AttributeRuleList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_are_all),
                                                    };
              break;
            }

            // Three filters. The first takes apn_code from the parent. The second pairs null with
            // viw_code. The third pairs viw_hard_coded_flag with the constant false. The
            // Tree_APN_VIW_R case differs only in the constant true, the translation and the lack
            // of a vertical list split.
            case "Tree_APN_VIW":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for view: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexViewsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              null,
                                                              FenladexViewsVFields.Current.viw_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_hard_coded_flag,
                                                              false),
                                                              },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_business_objects,
                                                      DisplayField = FenladexViewsVFields.Current.viw_label,
                                                      Factory = DataContext.Current.FenladexViewsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ViewAccess),
                                                      FieldList = new ViewList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_viw_all),
                                                    };
              break;
            }

            // The table's tbe_code is matched against the view's viw_code, together with apn_code
            // and the constant false on viw_hard_coded_flag. The node uses the same factory, list,
            // image and privilege as Tree_APN_VIW, under a different translation.
            case "Tree_TBE_VIW_U":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for usage: Table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexViewsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexViewsVFields.Current.viw_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_hard_coded_flag,
                                                              false),

                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_used_by_business_objects,
                                                      DisplayField = FenladexViewsVFields.Current.viw_label,
                                                      Factory = DataContext.Current.FenladexViewsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ViewAccess),
                                                      FieldList = new ViewList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_viw_all),
                                                    };
              break;
            }

            // Elements of a view, matched on apn_code against apn_viw_code and on viw_code. The
            // children are labelled by vet_label.
            case "Tree_VIW_VET":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for an element: View.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.apn_code,
                                                              FenladexViewElementsVFields.Current.apn_viw_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_code,
                                                              FenladexViewElementsVFields.Current.viw_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_elements,
                                                      DisplayField = FenladexViewElementsVFields.Current.vet_label,
                                                      Factory = DataContext.Current.FenladexViewElementsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ViewElementAccess),
                                                      FieldList = new ViewElementList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_vet_all),
                                                    };
              break;
            }

            // The view's apn_code is matched against apn_tbe_code of the view columns, and its
            // viw_code against viw_code.
            case "Tree_VIW_VCN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a column: View.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.apn_code,
                                                              FenladexViewColumnsVFields.Current.apn_tbe_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_code,
                                                              FenladexViewColumnsVFields.Current.viw_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_columns,
                                                      DisplayField = FenladexViewColumnsVFields.Current.vcn_label,
                                                      Factory = DataContext.Current.FenladexViewColumnsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ViewColumnAccess),
                                                      FieldList = new ViewColumnList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_vcn_all),
                                                    };
              break;
            }

            // Module view usages under a view, matched via apn_viw_code and viw_code. Tree_MDE_MVE
            // reaches the same factory from the module side.
            case "Tree_VIW_MVE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a module view usage: View.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.apn_code,
                                                              FenladexModuleViewUsagesVFields.Current.apn_viw_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_code,
                                                              FenladexModuleViewUsagesVFields.Current.viw_code),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_object_usages,
                                                      DisplayField = FenladexModuleViewUsagesVFields.Current.mve_label,
                                                      Factory = DataContext.Current.FenladexModuleViewUsagesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ModuleViewUsageAccess),
                                                      FieldList = new ModuleViewUsageList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_mve_all),
                                                    };
              break;
            }

            // Same filters as Tree_APN_VIW except that the constant on viw_hard_coded_flag is
            // true. Both cases share FenladexViewsVFactory, ViewList and the ViewAccess privilege.
            case "Tree_APN_VIW_R":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for view: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexViewsVFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              null,
                                                              FenladexViewsVFields.Current.viw_code),
                                                            new CollectionFilter(
                                                              FenladexViewsVFields.Current.viw_hard_coded_flag,
                                                              true),

                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_reporting_objects,
                                                      DisplayField = FenladexViewsVFields.Current.viw_label,
                                                      Factory = DataContext.Current.FenladexViewsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ViewAccess),
                                                      FieldList = new ViewList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_viw_all),
                                                    };
              break;
            }

            // The filters and the fetch use the VvR field set and factory, matched on apn_code and
            // tbe_code. The label is read through FenladexRefConstraintsVFields.rct_label, and
            // access is gated by RefConstraintUsageAccess.
            case "Tree_TBE_RCT_U":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for referential constraint: table.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.apn_code,
                                                              FenladexRefConstraintsVvRFields.Current.apn_code),
                                                            new CollectionFilter(
                                                              FenladexTablesVFields.Current.tbe_code,
                                                              FenladexRefConstraintsVvRFields.Current.tbe_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_used_by_ref_constraints,
                                                      DisplayField = FenladexRefConstraintsVFields.Current.rct_label,
                                                      Factory =
                                                        DataContext.Current.FenladexRefConstraintsVvRFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.RefConstraintUsageAccess),
                                                      FieldList = new RefConstraintVvRList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_rct_all),
                                                    };
              break;
            }

            // Modules of the parent, matched on apn_code and labelled by mde_label.
            case "Tree_APN_MDE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for module: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexModulesVFields.Current.apn_code)
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_modules,
                                                      DisplayField = FenladexModulesVFields.Current.mde_label,
                                                      Factory = DataContext.Current.FenladexModulesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ModuleAccess),
                                                      FieldList = new ModuleList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_mde_all),
                                                    };
              break;
            }

            // Module view usages under a module, matched via apn_mde_code and mde_code. The list,
            // image and privilege are the same as in Tree_VIW_MVE.
            case "Tree_MDE_MVE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a module view usage: Module.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexModulesVFields.Current.apn_code,
                                                              FenladexModuleViewUsagesVFields.Current.apn_mde_code),
                                                            new CollectionFilter(
                                                              FenladexModulesVFields.Current.mde_code,
                                                              FenladexModuleViewUsagesVFields.Current.mde_code),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_object_usages,
                                                      DisplayField = FenladexModuleViewUsagesVFields.Current.mve_label,
                                                      Factory = DataContext.Current.FenladexModuleViewUsagesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ModuleViewUsageAccess),
                                                      FieldList = new ModuleViewUsageList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_mve_all),
                                                    };
              break;
            }

            // Application users matched on apn_code. Tree_USR_AUR uses the same factory and list
            // but reaches the rows through usr_code.
            case "Tree_APN_AUR":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for application users: Application.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexApplicationsVFields.Current.apn_code,
                                                              FenladexApplicationUsersVFields.Current.apn_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_application_users,
                                                      DisplayField = FenladexApplicationUsersVFields.Current.aur_label,
                                                      Factory = DataContext.Current.FenladexApplicationUsersVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ApplicationUserAccess),
                                                      FieldList = new ApplicationUserList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_aur_all),
                                                    };
              break;
            }

            // User roles of a user, matched on usr_code only. Tree_RLE_URE reaches the same rows
            // through rle_code.
            case "Tree_USR_URE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a user role: User.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexUsersVFields.Current.usr_code,
                                                              FenladexUserRolesVFields.Current.usr_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_user_roles,
                                                      DisplayField = FenladexUserRolesVFields.Current.ure_label,
                                                      Factory = DataContext.Current.FenladexUserRolesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.UserRoleAccess),
                                                      FieldList = new UserRoleList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_ure_all),
                                                    };
              break;
            }

            // Single usr_code filter against the application users fields. The privilege,
            // translation and image are shared with Tree_APN_AUR.
            case "Tree_USR_AUR":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a user application user: User.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexUsersVFields.Current.usr_code,
                                                              FenladexApplicationUsersVFields.Current.usr_code)
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_application_users,
                                                      DisplayField = FenladexApplicationUsersVFields.Current.aur_label,
                                                      Factory = DataContext.Current.FenladexApplicationUsersVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.ApplicationUserAccess),
                                                      FieldList = new ApplicationUserList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_aur_all),
                                                    };
              break;
            }

            // User roles under a role, matched on rle_code. Everything else equals Tree_USR_URE.
            case "Tree_RLE_URE":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a user role: Role.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexRolesVFields.Current.rle_code,
                                                              FenladexUserRolesVFields.Current.rle_code),
                                                          },
                                                      Translation = DataContext.Current.Translations.fenladex_user_roles,
                                                      DisplayField = FenladexUserRolesVFields.Current.ure_label,
                                                      Factory = DataContext.Current.FenladexUserRolesVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.UserRoleAccess),
                                                      FieldList = new UserRoleList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_ure_all),
                                                    };
              break;
            }

            // Role functions under a function, matched on ftn_code. Tree_RLE_RFN is the same with
            // rle_code as the key.
            case "Tree_FTN_RFN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a role function: Function.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexFunctionsVFields.Current.ftn_code,
                                                              FenladexRoleFunctionsVFields.Current.ftn_code),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_role_functions,
                                                      DisplayField = FenladexRoleFunctionsVFields.Current.rfn_label,
                                                      Factory = DataContext.Current.FenladexRoleFunctionsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.RoleFunctionAccess),
                                                      FieldList = new RoleFunctionList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_rfn_all),
                                                    };
              break;
            }

            // Role functions under a role, matched on rle_code. The translation, list and
            // privilege are the same as in Tree_FTN_RFN.
            case "Tree_RLE_RFN":
            {
              collectionSettings[collectionType] = new CollectionNodeSettings
                                                    {
                                                      // Parent for a role function: Role.
                                                      CollectionFilterStrings =
                                                        new[]
                                                          {
                                                            new CollectionFilter(
                                                              FenladexRolesVFields.Current.rle_code,
                                                              FenladexRoleFunctionsVFields.Current.rle_code),
                                                          },
                                                      Translation =
                                                        DataContext.Current.Translations.fenladex_role_functions,
                                                      DisplayField = FenladexRoleFunctionsVFields.Current.rfn_label,
                                                      Factory = DataContext.Current.FenladexRoleFunctionsVFactory,
                                                      UserIsPrivileged =
                                                        UtilityBase.Current.IsUserPrivileged(
                                                          ProducerUserPrivileges.RoleFunctionAccess),
                                                      FieldList = new RoleFunctionList { },
                                                      CollectionImage =
                                                        UtilityBase.Current.ConvertBitmapToBitmapImage(
                                                          Resources.folder_frm_rfn_all),
                                                    };
              break;
            }
          }
        }

        // For a key that no case stored, the Dictionary indexer throws KeyNotFoundException, which
        // propagates to the caller.
        return collectionSettings[collectionType];
      }
    }

    /// <summary>
    /// Progess display.
    /// </summary>
    private ProgressDisplay progressDisplay ;


    /// <summary>
    /// The comparison has been cancelled.
    /// </summary>
    private bool comparisonCancelled ;

    /// <summary>
    /// Root of the displayed tree. Each Calculate call clears its children and adds exactly one new
    /// node, which the worker fills in.
    /// </summary>
    private TreeNode comparedContents = new TreeNode();
    /// <summary>
    /// Nothing to set up beyond the field initialisers; a comparison starts only through one of the
    /// two Calculate methods.
    /// </summary>
    public ContentCompareViewModel()
    {
    }


    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Occurs when a collection changes.
    /// </summary>
    public event NotifyCollectionChangedEventHandler CollectionChanged;
    /// <summary>
    /// Checks the event for null because it has no handler until a view subscribes.
    /// </summary>
    public void OnPropertyChanged(string name)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
    /// <summary>
    /// Always raises Reset, so listeners must re-read the whole tree rather than apply an
    /// incremental change.
    /// </summary>
    public void OnCollectionChanged()
    {
      if (this.CollectionChanged != null)
        this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
    /// <summary>
    /// The setter raises the change under the name "TreeNodeWithComparedContents", so bindings must
    /// listen under that name.
    /// </summary>
    public TreeNode ComparedContents
    {
      get { return comparedContents; }
      set
      {
        comparedContents = value;
        OnPropertyChanged("TreeNodeWithComparedContents");
      }
    }
    /// <summary>
    /// Write-only property. It passes the flag to the root node and then raises both notifications
    /// so views rebuild what they show from the root.
    /// </summary>
    public bool OnlyShowDifferences
    {
      set
      {
        ComparedContents.OnlyShowDifferent = value;
        this.OnPropertyChanged("TreeNodeWithComparedContents");
        this.OnCollectionChanged();
      }
    }

    /// <summary>
    /// Calculate the differences between two entities in their related collections, business properties and sub-entities.
    /// </summary>
    /// <param name="left">Left-hand side entity, typically original.</param>
    /// <param name="leftdate">Point in time for the left-hand side.</param>
    /// <param name="right">Right-hand side entity, typically updated.</param>
    /// <param name="rightdate">Point in time for the right-hand side.</param>
    /// <param name="nodeName">Node name</param>
    public void CalculateContentDifferences(
      object left,
      DateTime? leftdate,
      object right,
      DateTime? rightdate,
      string nodeName)
    {
      // Cleared first so that a cancellation left over from an earlier run does not stop this one
      // in its first merge step.
      comparisonCancelled = false;

      // Both the root and its new child carry the two points in time, so views reading either node
      // see the same moments.
      ComparedContents.PointInTimeLeft = leftdate;
      ComparedContents.PointInTimeRight = rightdate;

      // The lambda given to the progress display is the only place this class sets
      // comparisonCancelled to true. The merge loop in CompareCollection checks the flag on every
      // step.
      this.progressDisplay = new ProgressDisplay("Please wait while comparing...", () => comparisonCancelled = true);
      this.progressDisplay.Show();

      // These run on the calling thread before the worker starts, so they have finished before any
      // TreeCompareView call on the worker thread.
      PropertyCompareView.SetVisualTemplate();
      TreeCompareView.LoadImages();

      // Clearing before adding makes Children[0] the new node, which is the node handed to the
      // worker. The Reset notification then tells bound views to drop the old tree.
      ComparedContents.Children.Clear();
      var newNode = new TreeNode();
      newNode.PointInTimeLeft = leftdate;
      newNode.PointInTimeRight = rightdate;

      this.ComparedContents.Children.Add(newNode);
      this.OnCollectionChanged();

      // DoWork runs on a thread-pool thread. When the worker is started from the UI thread,
      // RunWorkerCompleted is raised back on that thread, which is where CompletedComparison
      // creates and shows windows.
      var bw = new BackgroundWorker();
      bw.DoWork += ExecuteComparison;
      bw.RunWorkerCompleted += CompletedComparison;
      // nodeName is used only when left is a collection, where ExecuteComparison passes it to
      // CompareCollection as the collection type.
      bw.RunWorkerAsync(
        new CalculationArguments(
          left,
          leftdate,
          right,
          rightdate,
          this.ComparedContents.Children[0],
          nodeName));

    }
    /// <summary>
    /// Calculate the differences between two entities in their related collections, business properties and sub-entities.
    /// </summary>
    /// <param name="left">Left-hand side entity, typically original.</param>
    /// <param name="leftdate">Point in time for the left-hand side.</param>
    /// <param name="right">Right-hand side entity, typically updated.</param>
    /// <param name="rightdate">Point in time for the right-hand side.</param>
    public void CalculateContentDifferencesTreeNode(
      object left,
      DateTime? leftdate,
      object right,
      DateTime? rightdate,
      Action<TreeNode> execute)
    {
      // Same setup as CalculateContentDifferences, with four differences: the progress display is
      // hidden, the visual template is not set, the collection type is fixed, and the result goes
      // to execute instead of a new window.
      comparisonCancelled = false;

      ComparedContents.PointInTimeLeft = leftdate;
      ComparedContents.PointInTimeRight = rightdate;

      // The extra Visibility.Hidden argument is passed to the progress display; its Progress
      // counter is still updated by CompareCollection during the run.
      this.progressDisplay = new ProgressDisplay("Please wait while comparing...", () => comparisonCancelled = true,
        System.Windows.Visibility.Hidden);
      this.progressDisplay.Show();

      TreeCompareView.LoadImages();

      ComparedContents.Children.Clear();
      var newNode = new TreeNode();
      newNode.PointInTimeLeft = leftdate;
      newNode.PointInTimeRight = rightdate;

      this.ComparedContents.Children.Add(newNode);
      this.OnCollectionChanged();

      var bw = new BackgroundWorker();
      bw.DoWork += ExecuteComparison;
      // This completion handler closes the progress display and then passes the filled node to
      // execute, without opening a compare window.
      bw.RunWorkerCompleted += CompletedComparisonNoScreen;
      // "Tree_APN" is the collection type used when left is a collection; it must be a key that
      // GetCollectionSettings knows, or the lookup throws inside the worker.
      bw.RunWorkerAsync(
        new CalculationArguments(
          left,
          leftdate,
          right,
          rightdate,
          this.ComparedContents.Children[0],
          "Tree_APN",
          execute));

    }
    /// <summary>
    /// Worker body. It picks a path by the runtime type of left and fills argument.node. Any
    /// exception is reported through HandleUnexpectedException and not rethrown, so the worker
    /// always completes normally with the same argument as its result.
    /// </summary>
    private void ExecuteComparison(object sender, DoWorkEventArgs e)
    {
      // Both Calculate methods pass a CalculationArguments, so this cast matches every start made
      // through them.
      var argument = (CalculationArguments)e.Argument;
      try
      {
        // A single entity is tested first; the collection test follows only when left is not an
        // IEntity.
        if (argument.left as IEntity != null)
        {
          // The root gets the icon that TreeCompareView returns for the left entity.
          argument.node.Icon = TreeCompareView.GetImageForChild(argument.left as IEntity);
          // Recursive update starting with root
          List<string> parentCodesLeft = new List<string>();
          // GetParentInfo fills parentCodesLeft with the parent key field names and returns their
          // values from the left entity, in the same order.
          List<string> leftParentNames = GetParentInfo(argument.left as IEntity, parentCodesLeft);


          // The right side's field names go into a throwaway list; only the left side's names
          // decide which cells are removed.
          List<string> rightParentNames = GetParentInfo(argument.right as IEntity, new List<string>());

          // The settings come from the left entity. The copied definitions lack every cell whose
          // field name is a parent key, while bns itself keeps the full set for CompareObjects.
          BusinessNodeSettings bns = BusinessNodeSettings.GetBusinessSettings(argument.left as IEntity);
          PropertyCategoryDefinition cellDefsWithoutParentCode = CopyExcept(bns.CellDefinitions, parentCodesLeft);

          // Wraps the joined names in parentheses. For example, names "A1" and "G7" give "(A1,
          // G7)", and an empty list gives "()".
          var leftParentText = string.Format("{0}{1}{2}", "(", string.Join(", ", leftParentNames), ")");
          var rightParentText = string.Format("{0}{1}{2}", "(", string.Join(", ", rightParentNames), ")");
          this.CompareObjects(
            argument.left as IEntity,
            argument.leftdate,
            argument.right as IEntity,
            argument.rightdate,
            argument.node,
            leftParentText,
            rightParentText,
            parentCodesLeft,
            leftParentNames,
            rightParentNames,
            cellDefsWithoutParentCode,
            bns);
        }
        else if (argument.left as IEntityCollection != null)
        {
          // For collections, the parent info is read from element 0 of each side, so both
          // collections must have at least one element for this path.
          List<string> parentCodesLeft = new List<string>();
          List<string> leftParentNames = GetParentInfo((argument.left as IEntityCollection)[0], parentCodesLeft);


          List<string> rightParentNames = GetParentInfo((argument.right as IEntityCollection)[0], new List<string>());
          // Passes nodeName as the collection type, so it must be a key known to
          // GetCollectionSettings.
          this.CompareCollection(
            argument.left as IEntityCollection,
            argument.leftdate,
            argument.right as IEntityCollection,
            argument.rightdate,
            argument.node,
            argument.nodeName,
            parentCodesLeft,
            leftParentNames,
            rightParentNames);
        }
        else
        {
          // Reports a left value that is neither an entity nor a collection as an unexpected
          // exception; the node stays as created.
          var handled =
            UtilityBase.Current.HandleUnexpectedException(
              new Exception("Unexpected type " + argument.left.GetType()), false, null, false);
        }

      }
      catch (Exception exc)
      {
        // Reports the exception with the same flags as the unexpected-type case; the node keeps
        // whatever was built before the failure.
        var handled = UtilityBase.Current.HandleUnexpectedException(exc, false, null, false);
      }
      // Set after the try/catch, so both completion handlers receive the argument even when the
      // comparison failed.
      e.Result = argument;
    }

    /// <summary>
    /// Gets the parent info.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <param name="codes">The codes.</param>
    private List<string> GetParentInfo(IEntity child, List<string> codes)
    {
      // Fills two lists in step: codes receives parent key field names, and the returned list
      // receives their values read from child. For example, a glossary term with apn_code "A1" and
      // gsy_code "G7" adds apn_code and gsy_code to codes and returns ["A1", "G7"]. Types that
      // match no branch add nothing and return an empty list.
      var result = new List<string>();
      // This group of types carries a single parent key, apn_code, read through the child
      // factory's field named "apn_code".
      if (child as fenladexGlossary != null
          || child as fenladexApnLanguage != null
          || child as fenladexTable != null
          || child as fenladexModule != null
          || child as fenladexApplicationUserView != null)
      {
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
      }
      else if (child as fenladexGlossaryTerm != null)
      {
        // Glossary terms carry two parent keys, in the order apn_code then gsy_code.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        codes.Add(FenladexGlossariesFields.Current.gsy_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["gsy_code"])).ToString());
      }
      else if (child as fenladexCode != null)
      {
        // Codes carry only apn_code, like the first group.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
      }
      else if (child as fenladexCodeValue != null)
      {
        // Code values carry apn_code and cde_code, in that order.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        codes.Add(FenladexCodesFields.Current.cde_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["cde_code"])).ToString());
      }
      else if (child as fenladexTranslation != null)
      {
        // Translations carry apn_code and lge_code, in that order.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        codes.Add(FenladexApnLanguagesFields.Current.lge_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["lge_code"])).ToString());
      }
      else if (child as fenladexTableColumn != null
        || child as fenladexIndex != null
        || child as fenladexRefConstraint != null
        || child as fenladexAttributeRule != null
        || child as fenladexRefConstraintUsage != null)
      {
        // This group carries apn_code and tbe_code. Their cells are stripped from the definitions
        // passed on, and their values make up the parent text.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        codes.Add(FenladexTablesFields.Current.tbe_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["tbe_code"])).ToString());
      }
      else if (child as fenladexIndexColumn != null)
      {
        // Index columns use literal field names, not the Fields constants. The same strings are
        // used for the lookup and for the later removal in CopyExcept.
        codes.Add("apn_tbe_code");
        codes.Add("tbe_idx_code");
        codes.Add("idx_name");
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_tbe_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["tbe_idx_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["idx_name"])).ToString());
      }
      else if (child as fenladexView != null)
      {
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        // tbe_code is added only when the view's factory has that field, so the lists hold one or
        // two entries depending on the factory.
        if (child.Factory.EntityFields.ContainsKey("tbe_code"))
        {
          codes.Add(FenladexTablesFields.Current.tbe_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["tbe_code"])).ToString());
        }
      }
      else if (child as fenladexViewElement != null)
      {
        // View elements carry apn_code, then tbe_code when the factory has that field, and always
        // viw_code last.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        if (child.Factory.EntityFields.ContainsKey("tbe_code"))
        {
          codes.Add(FenladexTablesFields.Current.tbe_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["tbe_code"])).ToString());
        }
        codes.Add(FenladexViewsFields.Current.viw_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["viw_code"])).ToString());
      }
      else if (child as fenladexViewColumn != null)
      {
        // With a tbe_code field the keys are apn_tbe_code and tbe_code; without it, apn_code. In
        // both cases viw_code is appended last.
        if (child.Factory.EntityFields.ContainsKey("tbe_code"))
        {
          codes.Add("apn_tbe_code");
          result.Add(((object)child.GetField(child.Factory.EntityFields["apn_tbe_code"])).ToString());
          codes.Add(FenladexTablesFields.Current.tbe_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["tbe_code"])).ToString());
        }
        else
        {
          codes.Add(FenladexApplicationsFields.Current.apn_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        }
        codes.Add(FenladexViewsFields.Current.viw_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["viw_code"])).ToString());
      }
      else if (child as fenladexModuleViewUsage != null)
      {
        // Module view usages carry apn_code and mde_code, in that order.
        codes.Add(FenladexApplicationsFields.Current.apn_code);
        codes.Add(FenladexModulesFields.Current.mde_code);
        result.Add(((object)child.GetField(child.Factory.EntityFields["apn_code"])).ToString());
        result.Add(((object)child.GetField(child.Factory.EntityFields["mde_code"])).ToString());
      }
      else if (child as fenladexRoleFunctionView != null)
      {
        // Only rle_code, and only when the factory has that field; otherwise both lists stay
        // empty.
        if (child.Factory.EntityFields.ContainsKey("rle_code"))
        {
          codes.Add(FenladexRolesFields.Current.rle_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["rle_code"])).ToString());
        }
      }
      else if (child as fenladexUserRole != null)
      {
        // Only usr_code, and only when the factory has that field; otherwise both lists stay
        // empty.
        if (child.Factory.EntityFields.ContainsKey("usr_code"))
        {
          codes.Add(FenladexUsersFields.Current.usr_code);
          result.Add(((object)child.GetField(child.Factory.EntityFields["usr_code"])).ToString());
        }
      }
      // An empty result produces the parent text "()" and removes no cells in CopyExcept.
      return result;
    }

    private void CompletedComparison(
      object sender,
      RunWorkerCompletedEventArgs e)
    {
      // Runs on the thread that started the worker. It raises the change notification before and
      // after building the view, so bindings pick up the filled tree.
      var argument = (CalculationArguments)e.Result;
      this.OnPropertyChanged("TreeNodeWithComparedContents");
      // The view is built from the progress counter while the progress display is still open, and
      // only then is the display closed and the view shown.
      var compareView = new TreeCompareView(progressDisplay.Progress, false);
      compareView.LoadTreeNode(argument.node);
      progressDisplay.closeTimer();
      progressDisplay.Close();
      compareView.Show();
      this.OnPropertyChanged("TreeNodeWithComparedContents");
    }
    private void CompletedComparisonNoScreen(
      object sender,
      RunWorkerCompletedEventArgs e)
    {
      // The progress display is closed before the caller's action runs, so the action works on the
      // finished node with no window in the way.
      progressDisplay.closeTimer();
      progressDisplay.Close();
      var argument = (CalculationArguments)e.Result;
      // postAction is the execute delegate given to CalculateContentDifferencesTreeNode.
      argument.postAction(argument.node);
    }
    private bool CompareCollection(
      object leftParent,
      DateTime? leftdate,
      object rightParent,
      DateTime? rightdate,
      TreeNode node,
      string collectionType,
      List<string> parentCodes,
      List<string> leftParentNames,
      List<string> rightParentNames)
    {
      // Resolves the settings for this collection type; a type that no case knows throws here and
      // reaches the caller.
      var collSettings = CollectionNodeSettings.GetCollectionSettings(collectionType);
      if (collSettings != null)
      {
        // Without the privilege, nothing is fetched and the node's name, icon and children are
        // left unset.
        if (collSettings.UserIsPrivileged)
        {
          node.Name = collSettings.Translation;

          IEntityCollection collection0, collection1;
          // With parent entities, both sides are fetched through GetCollection at their own points
          // in time. Otherwise the arguments are taken as the collections themselves, which is the
          // path used from ExecuteComparison.
          if (leftParent as IEntity != null)
          {
            collection0 = GetCollection(collSettings, leftParent as IEntity, leftdate);
            collection1 = GetCollection(collSettings, rightParent as IEntity, rightdate);
          }
          else
          {
            collection0 = leftParent as IEntityCollection;
            collection1 = rightParent as IEntityCollection;
          }
          ImageSource folderImage;
          // A null collection, as GetCollection returns after a failure, counts as empty.
          var count0 = collection0 == null ? 0 : collection0.Count;
          var count1 = collection1 == null ? 0 : collection1.Count;
          // Counters start at zero for this node; the branches below and the final HasDifference
          // step read and update them.
          node.CollectionChanges = new CollectionEdit();
          // When both sides are empty, no children are added and all counters stay zero.
          if (count0 != 0 || count1 != 0)
          {
            // Right side empty: every left entity becomes a Delete child built by MakeChild. All
            // of them share the icon chosen from the first entity.
            if (count1 == 0)
            {
              node.CollectionChanges.DeleteCount = count0;
              folderImage = TreeCompareView.GetImageForChild(collection0[0]);
              foreach (IEntity entity in collection0)
              {
                BusinessNodeSettings settings = BusinessNodeSettings.GetBusinessSettings(entity);
                node.Children.Add(MakeChild(Edit.Delete, entity, entity.GetField(collSettings.DisplayField).ToString(), folderImage, settings.CellDefinitions));
              }
              if (collection0.Count > 0)
                node.HasDifference = true;
            }
            else if (count0 == 0)
            {
              // Left side empty: the mirror case. Every right entity becomes a New child, and
              // InsertCount equals the right count.
              node.CollectionChanges.InsertCount = count1;
              folderImage = TreeCompareView.GetImageForChild(collection1[0]);
              foreach (IEntity entity in collection1)
              {
                BusinessNodeSettings settings = BusinessNodeSettings.GetBusinessSettings(entity);
                node.Children.Add(MakeChild(Edit.New, entity, entity.GetField(collSettings.DisplayField).ToString(), folderImage, settings.CellDefinitions));
              }
              if (collection1.Count > 0)
                node.HasDifference = true;
            }
            else
            {
              // The icon, the settings and the reduced cell definitions are taken once from the
              // first left entity and reused for every matched pair.
              folderImage = TreeCompareView.GetImageForChild(collection0[0]);
              BusinessNodeSettings sampleSettings = BusinessNodeSettings.GetBusinessSettings(collection0[0]);
              PropertyCategoryDefinition cellDefsWithoutParentCode =
                CopyExcept(sampleSettings.CellDefinitions, parentCodes);
              var leftParentText =
                string.Format("{0}{1}{2}", "(", string.Join(", ", leftParentNames), ")");
              var rightParentText =
                string.Format("{0}{1}{2}", "(", string.Join(", ", rightParentNames), ")");
              // Merge walk over two sorted lists. For example, with keys A, B, D on the left and
              // B, C, D on the right, A becomes a Delete, B is compared, C becomes a New and D is
              // compared. That gives DeleteCount 1 and InsertCount 1, plus ChangeCount or
              // CopyCount for B and D.
              int collection0Index = 0;
              int collection1Index = 0;
              // Stops when either side runs out or when the user cancels; the tail loops below
              // then handle whatever is left.
              while (collection0Index < collection0.Count && collection1Index < collection1.Count && !this.comparisonCancelled)
              {
                var entity0 = collection0[collection0Index];
                var entity1 = collection1[collection1Index];
                var entity0Name = entity0.GetField(collSettings.DisplayField).ToString();
                var entity1Name = entity1.GetField(collSettings.DisplayField).ToString();

                var child = new TreeNode();
                child.Icon = folderImage;
                /*
                 * compare entity0 to entity1
                */
                int compareResult = 0;
                // Without CollectionSorts, entities are matched by identity; with them, by the
                // configured order and the parent texts. The sign of the result decides which side
                // advances.
                if (collSettings.CollectionSorts == null)
                  compareResult = UtilityBase.Current.CompareEntitiesByIdentity(entity0, entity1);
                else
                {
                  compareResult = UtilityBase.Current.CompareEntitiesInOrder(entity0, entity1, collSettings.CollectionSorts,
                                                                             leftParentText, rightParentText);
                }
                // Zero means the same entity on both sides. CompareObjects fills the child node,
                // and both indexes advance by one.
                if (compareResult == 0)
                {
                  var compareResultNode = CompareObjects(
                    entity0,
                    leftdate,
                    entity1,
                    rightdate,
                    child,
                    leftParentText,
                    rightParentText,
                    parentCodes,
                    leftParentNames,
                    rightParentNames,
                    cellDefsWithoutParentCode,
                    sampleSettings);

                  child.Name = entity0Name;

                  // If after CompareObjects the child has a NodeEdit or is flagged HasDifference,
                  // it is marked Updated with both entities attached and counted as a change.
                  // Otherwise it counts as an unchanged copy.
                  if (child.NodeEdit != null || child.HasDifference)
                  {
                    if (child.NodeEdit == null)
                      child.NodeEdit = new BusinessEdit();
                    child.NodeEdit.Change = Edit.Updated;
                    // The cell definitions for an Updated child come from the right entity's type,
                    // in full, not the reduced set passed to CompareObjects.
                    child.NodeEdit.CellDefinitions =
                      BusinessNodeSettings.GetBusinessSettings(entity1).CellDefinitions;
                    child.NodeEdit.Original = entity0;
                    child.NodeEdit.Actual = entity1;
                    node.CollectionChanges.ChangeCount += 1;
                  }
                  else
                  {
                    node.CollectionChanges.CopyCount += 1;
                  }

                  ++collection0Index;
                  ++collection1Index;
                }
                else if (compareResult < 0)
                {
                  // A negative result means the left entity sorts first and has no partner, so it
                  // becomes a Delete and only the left index advances.
                  child.NodeEdit = new BusinessEdit();
                  child.NodeEdit.Change = Edit.Delete;
                  child.NodeEdit.Original = entity0;
                  child.HasDifference = true;
                  child.Name = entity0Name;
                  ++collection0Index;
                  node.CollectionChanges.DeleteCount += 1;
                }
                else if (compareResult > 0)
                {
                  // A positive result means the right entity sorts first, so it becomes a New
                  // child with its own cell definitions and only the right index advances.
                  var settings = BusinessNodeSettings.GetBusinessSettings(entity1);
                  child.NodeEdit = new BusinessEdit();
                  child.NodeEdit.Change = Edit.New;
                  child.NodeEdit.Actual = entity1;
                  child.NodeEdit.CellDefinitions = settings.CellDefinitions;
                  child.HasDifference = true;
                  child.Name = entity1Name;
                  ++collection1Index;
                  node.CollectionChanges.InsertCount += 1;
                }
                // Each pass of the loop adds exactly one child, whichever branch ran.
                node.Children.Add(child);
              }
              // Whatever the loop above left on either side is listed here as Delete or New. These
              // tail loops do not check comparisonCancelled.
              while (collection0Index < collection0.Count)
              {
                var entity = collection0[collection0Index];
                var child = new TreeNode();
                child.NodeEdit = new BusinessEdit();
                child.NodeEdit.Change = Edit.Delete;
                child.NodeEdit.Original = entity;
                child.Name = entity.GetField(collSettings.DisplayField).ToString();
                child.Icon = folderImage;
                child.HasDifference = true;
                node.Children.Add(child);
                ++collection0Index;
                node.CollectionChanges.DeleteCount += 1;
              }
              while (collection1Index < collection1.Count)
              {
                var entity = collection1[collection1Index];
                var child = new TreeNode();
                child.NodeEdit = new BusinessEdit();
                child.NodeEdit.Change = Edit.New;
                child.NodeEdit.CellDefinitions = BusinessNodeSettings.GetBusinessSettings(entity).CellDefinitions;
                child.NodeEdit.Actual = entity;
                child.Name = entity.GetField(collSettings.DisplayField).ToString();
                child.HasDifference = true;
                child.Icon = folderImage;
                node.Children.Add(child);
                ++collection1Index;
                node.CollectionChanges.InsertCount += 1;
              }
            }
          }

          // Advances the progress counter by the number of deletions and insertions, then by one
          // more for the collection itself. For example, 1 delete and 1 insert add 3 in total.
          this.progressDisplay.Progress += node.CollectionChanges.DeleteCount + node.CollectionChanges.InsertCount;
          node.Icon = collSettings.CollectionImage;
          this.progressDisplay.Progress += 1;
        }
      }
      // Recomputed from the counters, replacing any value set in the branches above. It is true
      // when ChangeCount, InsertCount or DeleteCount is above zero, so a node with only copies
      // ends up false.
      node.HasDifference =
        (node.CollectionChanges.ChangeCount > 0
         || node.CollectionChanges.InsertCount > 0
          ? true
          : node.CollectionChanges.DeleteCount > 0
              ? true
              : false);
      return node.HasDifference;
    }

    /// <summary>
    /// Makes the child.
    /// </summary>
    /// <param name="change">The change.</param>
    /// <param name="entity">The entity.</param>
    /// <param name="name">The name.</param>
    /// <param name="imageSource">The image source.</param>
    /// <param name="cellDefinition">The cell definition.</param>
    private TreeNode MakeChild(Edit change, IEntity entity, string name, ImageSource imageSource, PropertyCategoryDefinition cellDefinition)
    {
      // Builds a leaf for an entity that exists on only one side. A New change stores the entity
      // as Actual and a Delete change stores it as Original; any other change stores neither. The
      // node is always flagged as different.
      var child = new TreeNode();
      child.Name = name;
      child.Icon = imageSource;
      child.HasDifference = true;
      child.NodeEdit = new BusinessEdit();
      child.NodeEdit.Change = change;
      if (change == Edit.New)
        child.NodeEdit.Actual = entity;
      else if (change == Edit.Delete)
        child.NodeEdit.Original = entity;
      child.NodeEdit.CellDefinitions = cellDefinition;
      return child;
    }

    /// <summary>
    /// Gets the entity collection.
    /// </summary>
    /// <param name="settings">The settings.</param>
    /// <param name="parent">The parent.</param>
    /// <param name="pointintime">The pointintime.</param>
    private IEntityCollection GetCollection(
      CollectionNodeSettings settings,
      IEntity parent,
      DateTime? pointintime)
    {
      // Fetches the children of parent for one collection type at an optional point in time,
      // sorted so that CompareCollection can walk both sides in step. On any exception it reports
      // the exception and returns null, which CompareCollection treats as an empty collection.
      IEntityCollection result = null;
      try
      {
        var filter = new FilterObject();

        // With no point in time, the filter's PointInTime is left as the FilterObject sets it.
        if (pointintime != null)
          filter.PointInTime = pointintime;

        // Extend with any children's foregin keys
        var outputFields = new List<EntityField>();
        // Output fields start with the list's default fields and the display field, so every child
        // can be labelled by DisplayField.
        outputFields.AddRange(settings.FieldList.GetDefaultFields().Select(column => (EntityField)column));
        if (settings.DisplayField != null)
          outputFields.Add(settings.DisplayField);
        // The two audit fields are added as a pair, and only when the factory defines
        // AuditLastUpdatedBy.
        if (settings.Factory.EntityFields.AuditLastUpdatedBy != null)
        {
          outputFields.Add(settings.Factory.EntityFields.AuditLastUpdatedBy);
          outputFields.Add(settings.Factory.EntityFields.AuditDateLastUpdated);
        }
        // GetLength(0) on this one-dimensional array is its length. Each filter is handled on its
        // own, and every non-null value becomes one equality condition.
        if (settings.CollectionFilterStrings != null)
          for (int index = 0; index < settings.CollectionFilterStrings.GetLength(0); index++)
          {
            // A filter without a Right field is skipped entirely and adds neither an output field
            // nor a condition.
            if (settings.CollectionFilterStrings[index].Right != null)
            {
              outputFields.Add(settings.CollectionFilterStrings[index].Right);
              var filterValue = settings.CollectionFilterStrings[index].Value;
              // The value is the filter's Value, replaced by the parent's field value when there
              // is a parent and Left is set. For example, under Tree_GSY_GTM with a parent
              // glossary, this yields apn_code and gsy_code conditions from that glossary.
              if (parent != null)
              {
                if (settings.CollectionFilterStrings[index].Left != null)
                {
                  var leftEntityField = settings.CollectionFilterStrings[index].Left;
                  filterValue = parent.GetField(leftEntityField);
                }
              }
              // A null value adds no condition, so that filter only adds its Right field to the
              // output.
              if (filterValue != null)
                filter.Add(settings.CollectionFilterStrings[index].Right, CompareOperator.Equals, filterValue, null);
            }
          }
        // Adds the key of each sort expression already on the filter to the output fields. The
        // sorts added below come after this loop.
        foreach (var sortExpression in filter.SortExpressions)
        {
          outputFields.Add(sortExpression.Key);
        }

        if (settings.CollectionSorts != null)
        {
          for (int index = 0; index < settings.CollectionSorts.GetLength(0); index++)
          {
            var sortField = settings.CollectionSorts[index, 0];
            // The second column is converted to an integer: 0 gives Ascending and any other value
            // gives Descending. Rows whose first column is null are skipped, and the field is
            // looked up by its string form.
            if (sortField != null)
              filter.AddSort(
                settings.Factory.EntityFields.GetField(sortField.ToString()),
                (Convert.ToInt32(settings.CollectionSorts[index, 1]) == 0 ? SortDirection.Ascending : SortDirection.Descending));
          }

        }
        else if (settings.DisplayField != null)
        {
          // Without configured sorts, children are ordered by the display field ascending; both
          // sides of a comparison use this same rule.
          filter.AddSort(settings.DisplayField, SortDirection.Ascending);
        }
        filter.SelectFields = outputFields;

        // Fetches with the built filter; the remaining arguments are passed as constants.
        result = settings.Factory.FetchMulti(filter, true, 0, false);
      }
      catch (Exception exc)
      {
        var handled = UtilityBase.Current.HandleUnexpectedException(exc, false, null, false);
      }
      return result;
    }

    /// <summary>
    /// Copies except.
    /// </summary>
    /// <param name="cellDefinitions">The cell definitions.</param>
    /// <param name="removeCodes">The remove codes.</param>
    private PropertyCategoryDefinition CopyExcept(PropertyCategoryDefinition cellDefinitions, List<string> removeCodes)
    {
      // Returns a new definition holding every cell whose field name is not in removeCodes,
      // leaving the input untouched. For example, with removeCodes apn_code and gsy_code, the
      // cells for those two fields are dropped and a gtm_label cell is kept.
      var cellDefsWithoutParentCode =
                  new PropertyCategoryDefinition();
      foreach (var cellDef in cellDefinitions)
      {
        // Matching uses the cell's EntityField.FieldName, not its key, with the ordinal,
        // case-sensitive string equality of List<string>.Contains.
        if (!removeCodes.Contains(cellDef.Value.EntityField.FieldName))
        {
          cellDefsWithoutParentCode.AddSafe(cellDef.Key, cellDef.Value);
        }
      }
      return cellDefsWithoutParentCode;
    }
  }
}
