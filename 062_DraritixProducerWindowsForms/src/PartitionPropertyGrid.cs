/*
 * Builds the property grid for the fenladex_partitions_v view on top of PropertyGridBase, typed
 * with that view's collection, entity, factory, fields and relations classes. A static constructor
 * fills one category collection that all instances share. It has a single general category with
 * rows for the partition number, the description and the documentation. Each instance hands that
 * collection and the view name to the base class, takes its factory from DataContext.Current and
 * reports a fixed help topic. Failures in entity conversion and in initialization go to
 * UtilityBase.Current.HandleUnexpectedException instead of being thrown.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class PartitionPropertyGrid : PropertyGridBase< FenladexPartitionsVCollection,
                                                         FenladexPartitionsVEntity,
                                                         FenladexPartitionsVFactory,
                                                         FenladexPartitionsVFields,
                                                         FenladexPartitionsVRelations >
  {
    /// <summary>
    /// Filled once by the static constructor, then passed unchanged to the base class by every
    /// instance.
    /// </summary>
    private static PropertyCategoryDefinitionCollection cellDefinitions;

    /// <summary>
    /// A static constructor runs before the first instance is created, so cellDefinitions is
    /// already filled when the instance constructor passes it on.
    /// </summary>
    static PartitionPropertyGrid()
    {
      cellDefinitions = new PropertyCategoryDefinitionCollection();
      // The category is keyed "cat_gen_v", and its caption comes from the fenladex_general
      // translation key.
      PropertyCategoryDefinition cgen_v = cellDefinitions.Add(
        @"cat_gen_v",
        @DataContext.Current.TranslationKeys.fenladex_general);

      // The partition number row passes true in the flag slot after the nullable bool, while the
      // description and documentation rows pass false there.
      cgen_v.Add(FenladexPartitionsVFields.Current.ptn_partition_number
                , (string) null
                , PropertyFieldOptions.Automatic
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
                , true
                , null
                );

      cgen_v.Add(FenladexPartitionsVFields.Current.ptn_description
                , (string) null
                , PropertyFieldOptions.Automatic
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

      // Documentation uses MultilineStringEditor instead of Automatic, so this text is edited with
      // a multiline editor.
      cgen_v.Add(FenladexPartitionsVFields.Current.ptn_documentation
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
    /// The view name given here is the same string that InitializeDocument uses for the privilege
    /// check.
    /// </summary>
    public PartitionPropertyGrid()
      : base(cellDefinitions, @"fenladex_partitions_v")
    {
    }

    public override FenladexPartitionsVFactory Factory
    {
      get
      {
        return DataContext.Current.FenladexPartitionsVFactory;
      }
    }

    public override String HelpTopic
    {
      get
      {
        return @"enterprise_players-player-managing";
      }
    }

    /// <summary>
    /// Callers get null in two cases: when dataItem is null, because the base conversion is
    /// skipped, and when the base conversion throws, because the exception goes to the handler and
    /// control falls through to the final return.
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
    /// Checks the current user's privilege on the view name, and any exception from that check is
    /// given to the shared handler instead of escaping initialization.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        Boolean hasError = false;
        Boolean isReadable = UtilityBase.Current.IsUserPrivileged(
          @"fenladex_partitions_v",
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
