/*
 * Builds a display title for a block from its translated singular label and its code, and attaches
 * the block code to any failure before rethrowing it.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Resources;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data.Interfaces;
using Draritix.Data.Providers.ODataV4;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Block;
using Draritix.Producer.Data.Table;
using Draritix.Producer.DotNet;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.ExtendedData;
using Draritix.Producer.ExtendedData.BlockMeta;

using Draritix.Metadata;
using Draritix.Producer.Control.Integration;
using Draritix.Data;
using Draritix.Producer.Data.Contract;
using System.Runtime.CompilerServices;
using Microsoft.WindowsAPICodePack.Dialogs;
using Draritix.Producer.ExecutionLog;
using Draritix.Producer.Codex;

namespace Draritix.Producer.Control
{
  public partial class SyncToDatabaseForm : AdvancedForm
  {
    private string GetBlockTitle(iea_blocks_v block)
    {
      try
      {
        // A null block is rejected with a coded system exception before its label or code is read.
        if (block == null)
        {
          throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf013",
              "Block cannot be null.");
        }

        // A label translating to "Order" with code "ORD" gives "Order (ORD)".
        return StringifyFormat.FormatSafe(
          "{0} ({1})",
          Draritix.Basics.Helpers.Translations.GetTranslation(owner,
            executionOptions,
            block.blk_label_singular),
          block.blk_code);
      }
      catch (Exception x)
      {
        // The null check matters because this handler also catches the exception thrown above for
        // a null block.
        x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-blk-title-blk-code", block == null ? null : block.blk_code);
        // Rethrows the same exception, keeping its stack trace and the added data entry.
        throw;
      }
    }
  }
}
