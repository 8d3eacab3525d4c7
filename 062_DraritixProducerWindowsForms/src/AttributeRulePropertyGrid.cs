/*
 * Builds the property grid for attribute rule records. A static constructor runs once and fills a
 * single General category with seventeen fields, each with its edit option and, for five of them,
 * a lookup source that supplies label and code fields. Every instance passes that shared
 * definition and the name "FenladexAttributeRulesV" to the generic base class, which reaches
 * entity data through the Factory property. InitializeDocument asks for the user's privilege under
 * that name, and ConvertDataItemToEntity returns null for a null row and otherwise defers to the
 * base conversion, with exceptions in both passed to the shared handler.
 */
using Draritix.Producer.Data;
using Draritix.Data;
using Infragistics.Win;
using Draritix.Windows.Forms;

using System;
using System.ComponentModel;
using System.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Attribute Rule Property Grid
  /// </summary>
  public class AttributeRulePropertyGrid : PropertyGridBase<FenladexAttributeRulesVCollection,FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>
  {
    /// <summary>
    /// Filled once by the static constructor, and every instance passes this same collection to the
    /// base constructor.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// Runs once, before the first instance is created or a static member is used, and it reads
    /// DataContext.Current. If any call in here throws, the runtime wraps the error in a
    /// TypeInitializationException and later uses of the type fail as well.
    /// </summary>
    static AttributeRulePropertyGrid()
    {
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      PropertyCategoryDefinition general;
      // Add returns the new category. Every field below is added to this one category, keyed
      // "General", with a translation key supplied for its caption.
      general = cellDefinitions.Add ("General",
                                     DataContext.Current.TranslationKeys.fenladex_general);

      // This is just a second reference to the same General category, not a new category, so the
      // fields added through it land in General.
      PropertyCategoryDefinition rules = general;
      // Each Add call takes the arguments in the same order: the entity field, a Decimal? default,
      // an option flag, five bool? defaults, an optional lookup factory with two lookup fields,
      // two bool? defaults, a bool and null. Here tbe_code is marked EnforceReadonly and is backed
      // by the tbe picklist factory through its label and code fields.
      rules.Add (FenladexAttributeRulesVFields.Current.tbe_code,
                 default(Decimal?),
                 PropertyFieldOptions.EnforceReadonly,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 DataContext.Current.FenladexTbePicklistRFactory,
                 FenladexTbePicklistRFields.Current.tbe_label,
                 FenladexTbePicklistRFields.Current.tbe_code,
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // apn_code uses ReadOnly rather than EnforceReadonly, with the apn picklist as its lookup.
      // Of the seventeen calls, it is the only one that passes true as the next-to-last argument.
      rules.Add (FenladexAttributeRulesVFields.Current.apn_code,
                 default(Decimal?),
                 PropertyFieldOptions.ReadOnly,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 DataContext.Current.FenladexApnPicklistRFactory,
                 FenladexApnPicklistRFields.Current.apn_label,
                 FenladexApnPicklistRFields.Current.apn_code,
                 default(bool?),
                 default(bool?),
                 true,
                 null);
      // are_code is ReadOnly and has no lookup, so the factory is null and both lookup fields are
      // left at default(EntityField).
      rules.Add (FenladexAttributeRulesVFields.Current.are_code,
                 default(Decimal?),
                 PropertyFieldOptions.ReadOnly,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // are_sorting_order is one of just two fields marked EnforceMandatory, and the only one of
      // the two that has no lookup.
      rules.Add (FenladexAttributeRulesVFields.Current.are_sorting_order,
                 default(Decimal?),
                 PropertyFieldOptions.EnforceMandatory,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // are_event_ind is the other EnforceMandatory field, and it takes its choices from the event
      // category list through that list's label and code fields.
      rules.Add (FenladexAttributeRulesVFields.Current.are_event_ind,
                 default(Decimal?),
                 PropertyFieldOptions.EnforceMandatory,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 DataContext.Current.FenladexLovEvtCategoryRFactory,
                 FenladexLovEvtCategoryRFields.Current.label,
                 FenladexLovEvtCategoryRFields.Current.code,
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // are_action_ind and are_action_moment_ind both use None as their option but still have
      // lookup lists, so they are not free-text entries.
      rules.Add (FenladexAttributeRulesVFields.Current.are_action_ind,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 DataContext.Current.FenladexLovAreActionRFactory,
                 FenladexLovAreActionRFields.Current.label,
                 FenladexLovAreActionRFields.Current.code,
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_action_moment_ind,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 DataContext.Current.FenladexLovAreActionMomentRFactory,
                 FenladexLovAreActionMomentRFields.Current.label,
                 FenladexLovAreActionMomentRFields.Current.code,
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // This field and all the fields after it, down to are_message_parameter5, share the same
      // settings: option None, a null factory and default lookup fields.
      rules.Add (FenladexAttributeRulesVFields.Current.are_create_flag,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_constraint_specification,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_action_specification,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_user_message,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_documentation,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      // The five message parameter fields are added in numeric order, and their arguments match
      // apart from the entity field itself.
      rules.Add (FenladexAttributeRulesVFields.Current.are_message_parameter1,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_message_parameter2,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_message_parameter3,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_message_parameter4,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
      rules.Add (FenladexAttributeRulesVFields.Current.are_message_parameter5,
                 default(Decimal?),
                 PropertyFieldOptions.None,
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 default(bool?),
                 null,
                 default(EntityField),
                 default(EntityField),
                 default(bool?),
                 default(bool?),
                 false,
                 null);
    }

    /// <summary>
    /// The same "FenladexAttributeRulesV" name is used for the privilege check and the help topic, so
    /// all three must be kept in step.
    /// </summary>
    public AttributeRulePropertyGrid ()
          : base (cellDefinitions, "FenladexAttributeRulesV")
    {
    }

    /// <summary>
    /// The entity factory to use.
    /// </summary>
    public override FenladexAttributeRulesVFactory Factory
    {
      // The factory is fetched from DataContext.Current on every read instead of being kept in a
      // field, so it always follows the current context.
      get
      {
        return DataContext.Current.FenladexAttributeRulesVFactory;
      }
    }
   
    #region InitializeDocument
    /// <summary>
    /// Global initialisation of the document.
    /// </summary>
    protected override void InitializeDocument ()
    {
      // Any exception from the privilege lookup is caught below, so initialisation does not abort
      // the grid.
      try
      {
        // apply security....
        bool isPrivileged = false;
        
        // The call returns one flag and also sets isPrivileged through its out parameter. It is
        // keyed on the same name that the constructor passes and HelpTopic returns.
        bool isAllowed = UtilityBase.Current.IsUserPrivileged ("FenladexAttributeRulesV", out isPrivileged);
        
        if (isAllowed)
        {
        }
      }
      catch (Exception ex)
      {
        // The exception goes to the shared handler with true as its second argument, and
        // InitializeDocument then returns normally.
        bool rethrow = UtilityBase.Current.HandleUnexpectedException (ex, true);
      }
    }
    #endregion InitializeDocument
    
    public override string HelpTopic
    {
      get
      {
        // This is a fixed topic name, so every instance of this grid opens the same help entry.
        return "FenladexAttributeRulesV";
      }
    }
    
    /// <summary>
    /// The caller gets null both for a null data item and for a conversion that throws, so any
    /// caller must handle null.
    /// </summary>
    protected override FilterObject ConvertDataItemToEntity (object dataItem)
    {
      try
      {
        // A null row is turned away here, so the base conversion is never given null.
        if (null == dataItem)
        {
          return null;
        }
        
        // For any non-null item, the work is done entirely by the base implementation.
        return base.ConvertDataItemToEntity (dataItem);
      }
      catch (Exception ex)
      {
        // A conversion failure is passed to the shared handler in the same way as in
        // InitializeDocument, and control then falls through to the final return.
        bool rethrow = UtilityBase.Current.HandleUnexpectedException (ex, true);
      }
      
      // This line is reached only after an exception has been caught, because both branches of the
      // try block return earlier.
      return null;
    }   
  }
}
