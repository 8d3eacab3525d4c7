/*
 * Supplies two row filters that match field rows to the edited block by comparing blk_id with the
 * block field, plus a static key that returns each row's fid_sorting_order.
 */
using System.Windows.Forms;

using Draritix.Producer.Control.Framework;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;

using System.Windows;
using Draritix.Producer.Control.Resources;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Control.Utilities;
using Draritix.Data.Exceptions;
using System.IO.Compression;

namespace Draritix.Producer.Control.Editors
{
  public partial class BlockEdit : EditorBase
  {
      /// <summary>
      /// Matches a row when its blk_id equals the edited block's.
      /// </summary>
      bool BelongsToEditedBlock(iea.iea_fields_v a)
      {
          return a.blk_id == block.blk_id;
      }

      static long GetFieldSortingOrder(iea.iea_fields_v a)
      {
          return a.fid_sorting_order;
      }

      /// <summary>
      /// Runs the same blk_id test as BelongsToEditedBlock.
      /// </summary>
      bool IsFieldOfEditedBlock(iea.iea_fields_v a)
      {
          return a.blk_id == block.blk_id;
      }
  }
}
