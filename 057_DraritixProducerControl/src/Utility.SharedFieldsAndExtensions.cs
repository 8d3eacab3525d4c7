using System;
using System.Collections.Generic;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  #region Utility

  /// <summary>
  /// Utility subroutines.
  /// </summary>
  public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
  {
    /// <summary>
    /// A local, concurrency-safe object to eg set values.
    /// </summary>
    private static readonly Object staticLock = new Object();

    /// <summary>
    /// Maps Excel cell error values to message codes.
    /// </summary>
    private static readonly Dictionary<int, string> excelErrorValueToMessageCode = new Dictionary<int, string>
    {
      { -2146826281, "itgenutz188" }
      , { -2146826246, "itgenutz189" }
      , { -2146826259, "itgenutz190" }
      , { -2146826288, "itgenutz191" }
      , { -2146826252, "itgenutz192" }
      , { -2146826265, "itgenutz193" }
      , { -2146826273, "itgenutz194" }
    };

    /// <summary>
    /// Shared by every instance of the class, so any change to this counter must be made under a
    /// lock.
    /// </summary>
    private static int sharedCounter = 0;

    private static int sharedCounterSecondary = 0;

    /// <summary>
    /// Volatile so that a thread checking without the lock sees the value written by the thread
    /// that holds initializationLock.
    /// </summary>
    private static volatile bool initialized = false;

    /// <summary>
    /// Gets the field name to show in combo lookup controls.
    /// </summary>
    /// <param name="p">FieldSelection object.</param>
    /// <returns>Field name.</returns>
    internal static string getFieldNameForComboLookup(FieldSelection p)
    {
      // Prefer the name of the underlying database column, so the lookup shows the stored column
      // name; fall back to the selection's own name when no column is bound.
      return p.DatabaseColumn != null
             ? p.DatabaseColumn.Name
             : p.Name;
    }

    /// <summary>
    /// Two values belonging to a range.
    /// </summary>
    private class RangeValues
    {
      /// <summary>
      /// First of the two values held for Range; nothing here ties it to any cell of that range.
      /// </summary>
      public object FirstValue
      {
        get;
        set;
      }

      public object SecondValue
      {
        get;
        set;
      }

      public Range Range
      {
        get;
        set;
      }
    }
  }

  #endregion Utility
}

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Extensions
  /// </summary>
  public static class ExtensionMethods
  {
    /// <summary>
    /// Returns whether the supplied block has flags to confirm a change is desired.
    /// </summary>
    /// <param name="block">Data block.</param>
    /// <returns>True if any of the flags is set, otherwise false.</returns>
    public static bool
    GetAllowAnyChangeFlag(this iea_blocks_v block)
    {
      // True as soon as one of update, delete or insert is allowed; a block only counts as
      // read-only when all three flags are false.
      return
        block.blk_allow_update_flag ||
        block.blk_allow_delete_flag ||
        block.blk_allow_insert_flag;
    }
  }
}
