/*
 * Builds the property grid for the fenladex_partition_users_v view, following the same pattern as
 * the partitions grid. A static constructor fills one shared category collection with a general
 * category of three rows. The partition number row is hidden but linked to the partitions factory,
 * the user code row is linked to the user picklist factory, and the documentation row uses a
 * multiline editor. Each instance passes that collection and the view name to PropertyGridBase,
 * takes its factory from DataContext.Current and returns a fixed help topic. Conversion and
 * initialization failures go to UtilityBase.Current.HandleUnexpectedException.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class PartitionUserPropertyGrid : PropertyGridBase< FenladexPartitionUsersVCollection,
                                                             FenladexPartitionUsersVEntity,
                                                             FenladexPartitionUsersVFactory,
                                                             FenladexPartitionUsersVFields,
                                                             FenladexPartitionUsersVRelations >
  {
    /// <summary>
    /// Shared by every instance and filled only in the static constructor, before any instance
    /// exists.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    static PartitionUserPropertyGrid()
    {
      cellDefinitions = new PropertyCategoryDefinitionCollection();
      PropertyCategoryDefinition cgen_v = cellDefinitions.Add(
        @"cat_gen_v",
        @DataContext.Current.TranslationKeys.fenladex_general);

      // The partition number is hidden, yet in the three slots after the options it passes
      // FenladexPartitionsVFactory followed by that view's ptn_label and ptn_partition_number
      // fields. The partitions grid leaves those slots null.
      cgen_v.Add(FenladexPartitionUsersVFields.Current.ptn_partition_number
                , (string) null
                , PropertyFieldOptions.Hidden
                , (string) null
                , null
                , (string) null
                , (string) null
                , (string) null
                , DataContext.Current.FenladexPartitionsVFactory
                , FenladexPartitionsVFields.Current.ptn_label
                , FenladexPartitionsVFields.Current.ptn_partition_number
                , null
                , (bool?) null
                , true
                , null
                );

      // The user code is shown automatically and fills the same three slots with the user picklist
      // factory, its usr_label field and then its usr_code field, matching the order used in the
      // partition number row.
      cgen_v.Add(FenladexPartitionUsersVFields.Current.usr_code
                , (string) null
                , PropertyFieldOptions.Automatic
                , (string) null
                , null
                , (string) null
                , (string) null
                , (string) null
                , DataContext.Current.FenladexUsrPicklistRFactory
                , FenladexUsrPicklistRFields.Current.usr_label
                , FenladexUsrPicklistRFields.Current.usr_code
                , null
                , (bool?) null
                , true
                , null
                );

      // Documentation uses MultilineStringEditor and passes false in the final flag slot, while
      // the two linked rows above pass true.
      cgen_v.Add(FenladexPartitionUsersVFields.Current.pur_documentation
                , (string) null
                , PropertyFieldOptions.MultilineStringEditor
                , (string) null
                , null
                , (string) null
                , (string) null
                , (string) null
                , null
                , null
                , null
                , null
                , (bool?) null
                , false
                , null
                );
    }

    /// <summary>
    /// The view name here is also the resource name checked in InitializeDocument.
    /// </summary>
    public PartitionUserPropertyGrid()
      : base(cellDefinitions, @"fenladex_partition_users_v")
    {
    }

    public override FenladexPartitionUsersVFactory Factory
    {
      get
      {
        return DataContext.Current.FenladexPartitionUsersVFactory;
      }
    }

    public override String HelpTopic
    {
      get
      {
        return @"enterprise_players-player-users";
      }
    }

    /// <summary>
    /// Returns null both for a null dataItem and when the base conversion throws, after the
    /// exception has gone to the handler.
    /// </summary>
    protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
    {
      try
      {
        if (dataItem == null)
        {
          return null;
        }

        return base.ConvertDataItemToEntity(dataItem);
      }
      catch (Exception key)
      {
        Boolean handled = UtilityBase.Current.HandleUnexpectedException(
          key);
      }

      return null;
    }

    /// <summary>
    /// Runs the privilege check for fenladex_partition_users_v, and exceptions from it go to the
    /// shared handler instead of leaving the method.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        Boolean hasError = false;
        Boolean isReadable = UtilityBase.Current.IsUserPrivileged(
          @"fenladex_partition_users_v",
          out hasError);

        if (hasError)
        {
          // Nop. Error message has already been shown.
        }
      }
      catch (Exception key)
      {
        Boolean handled = UtilityBase.Current.HandleUnexpectedException(
          key);
      }
    }
  }
}
