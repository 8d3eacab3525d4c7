/*
 * Records Excel cell edits into a change set nested as block, row and field, reads a block's
 * worksheet values into a per-block cache, and evaluates XPath expressions against the serialized
 * model settings. RegisterChange takes locks in a fixed order (the change set, then the block,
 * then the row) and mirrors each new row and field entry into the shared concurrent dictionaries
 * it is given. GetValueFromRange relies on GetRangeAsObjectset, which reads a block's whole range
 * once under a shared lock and stores it with its top-left origin. A cell's value is then found by
 * subtracting that origin from the cell's point. ExecuteXPathQuery wraps the query in a generated
 * XSLT stylesheet and runs it over the serialized settings XML.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Microsoft.Office.Interop.Excel;
using Draritix.Configuration;
using Draritix.Producer;
using Draritix.Producer.Control.MeasureUnitManager;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.ExpressionEngine;
using Draritix.Producer.Windows.Forms.FilterDesigner;
using Draritix.Security;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Infragistics.Win.UltraWinDataSource;
using NMatrix.Schematron.Framework;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using IC = Draritix.Producer.Control.Integration;
using IT = Draritix.Producer.Integration;
using Draritix.Producer.Control.Controls;
using Draritix.Producer.Control.Explorer;
using Draritix.Producer.Control.Forms;
using Draritix.Producer.Control.The400;
using Draritix.Producer.Control.The42;
using Draritix.Producer.Control.Tools;
using Draritix.Producer.Windows.Forms.Integration;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.WindowsAPICodePack.Dialogs;
using Exception = System.Exception;
using FileInfo = System.IO.FileInfo;
using Draritix.Producer.Control.Questionnaires;
using Draritix.Producer.Control.MyList;
using Draritix.Producer.Windows.Forms.ProductivityTools;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Hulpfuncties voor Microsoft Excel.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Registreert het wijzigen van een veld, detecteert dat de opgegeven waarde verschilt van het origineel van het veld en
    /// maakt/werkt een bijbehorende pending change en changed field bij.
    /// </summary>
    /// <param name="newValue">Nieuwe waarde.</param>
    public void RegisterChange(ChangeSet registeredPendingChanges, long changeRowId, long changeFieldId, ConcurrentDictionary<long, iea_changed_fields_v> changedFields, ConcurrentDictionary<long, iea_pending_changes_v> pendingChanges, ExpressionChange expressionChange, object newValue)
    {
      // Welk blok?
      ChangeSetBlock registeredPendingChangeBlock;

      // The block lookup and the Add run under one lock, so two threads editing the same block
      // cannot both miss and then both Add, which would throw on the duplicate blk_code.
      lock (registeredPendingChanges)
      {
        if (!registeredPendingChanges.TryGetValue(expressionChange.Block.blk_code, out registeredPendingChangeBlock))
        {
          registeredPendingChangeBlock = new ChangeSetBlock(expressionChange.Block);

          registeredPendingChanges.Add(expressionChange.Block.blk_code, registeredPendingChangeBlock);
        }
      }

      // Welke rij, elk blok heeft zijn eigen sync root (zie Worksheet_Change)?
      ChangeSetRow registeredPendingChange;

      // Rows are keyed by the primary key value in expressionChange.Id, so all edits to the same
      // record in a block share one pending change.
      lock (registeredPendingChangeBlock)
      {
        if (!registeredPendingChangeBlock.TryGetValue(expressionChange.Id, out registeredPendingChange))
        {
          // Introductie van nieuwe pending change.
          var pce = new iea_pending_changes_v();
          registeredPendingChange = new ChangeSetRow(pce);

          // Vul attributen.
          pce.pce_id = changeRowId;
          // A new pending change gets changeRowId as both its id and its sequence.
          pce.pce_seq = pce.pce_id;
          pce.blk_id = expressionChange.Block.blk_id;
          pce.pce_pk_value = expressionChange.Id;
          pce.pce_transaction_last_updated = Convert.ToInt64(expressionChange.TransactionLastUpdated);
          // Every pending change created here is recorded as an UPDATE.
          pce.pce_action = IC.iea_pending_changes_vPce_action.UPDATE;
          pce.pce_first_changed_by = Current.UserNameWithDomain;
          pce.pce_first_changed_on = Current.FullHostName;
          pce.pce_first_date_of_change = DateTime.Now;
          pce.pce_last_changed_by = Current.UserNameWithDomain;
          pce.pce_last_changed_on = Current.FullHostName;
          pce.pce_last_date_of_change = DateTime.Now;

          // If pendingChanges already holds changeRowId, GetOrAdd keeps the existing entry, while
          // the row entry still refers to the new pce.
          pendingChanges.GetOrAdd(pce.pce_id, pce);
          registeredPendingChangeBlock.Add(expressionChange.Id, registeredPendingChange);

          // The comment text is set only when a row is first registered, and it carries the new
          // pending-change id.
          Current.SetCommentText(expressionChange.Id, expressionChange.TransactionLastUpdated, pce.pce_id, expressionChange.CommentRange);
        }
      }

      // Welk veld?
      lock (registeredPendingChange)
      {
        iea_changed_fields_v changedField;
        // Fields are keyed by fid_id, so repeated edits to one cell update a single changed-field
        // entry.
        if (!registeredPendingChange.TryGetValue(expressionChange.Field.fid_id, out changedField))
        {
          // Introductie van nieuwe changed field.
          changedField = new iea_changed_fields_v();

          // Vul attributen.
          changedField.cfd_id = changeFieldId;
          changedField.fid_id = expressionChange.Field.fid_id;
          changedField.pce_id = registeredPendingChange.PendingChange.pce_id;
          // The old value is captured only when the field is first changed, so later edits are
          // always compared against the value the data started with.
          changedField.cfd_old_value = expressionChange.OldValue;
          changedField.cfd_new_value = newValue;

          iea_changed_fields_v newChange = changedFields.GetOrAdd(changeFieldId, changedField);
          registeredPendingChange.Add(changedField.fid_id, changedField);
        }
        else
        {
          // Wordt de changed value omgekeerd waarop deze in de data onstaan was?
          if (!Current.DetermineValueChanged(
                changedField.cfd_old_value, 
                newValue, 
                expressionChange.Field, 
                out _, 
                out object changedValue))
          {
            // Doe terug op waarop het in de database geïntroduceerd werd.
            registeredPendingChange.Remove(expressionChange.Field.fid_id);
            // For example, with an original value of 10, an edit to 12 creates the entry (old 10,
            // new 12). Changing it back to 10 makes DetermineValueChanged report no change, so the
            // field is dropped from the row and from changedFields, while the pending change
            // itself stays registered.
            changedFields.TryRemove(changedField.cfd_id, out changedField);
          }
          else
          {
            // Registreer de laatste change.
            changedField.cfd_new_value = changedValue;
          }

          // The last-changed stamps are refreshed only on a repeat edit of a field already
          // registered. A first edit of a field in an existing row leaves them as they were.
          registeredPendingChange.PendingChange.pce_last_changed_by = Current.UserNameWithDomain;
          registeredPendingChange.PendingChange.pce_last_changed_on = Environment.MachineName;
          registeredPendingChange.PendingChange.pce_last_date_of_change = DateTime.Now;
        }
      }
    }

    /// <summary>
    /// Executeert een XPath expressie op het model.
    /// </summary>
    /// <param name="query">XPath expressie.</param>
    /// <returns>Resultaat.</returns>
    public string ExecuteXPathQuery(string query)
    {
      string result;

      try
      {
        // Without a model cache or settings there is no document to query, so an empty string is
        // returned instead of an error.
        if (IC.ControlModel.InstanceCurrent.ModelCache == null)
        {
          return String.Empty;
        }

        if (IC.ControlModel.InstanceCurrent.ModelCache.Settings == null)
        {
          return String.Empty;
        }

        // The serialized settings XML is the source document that the query is evaluated against.
        String newScriptMessage = IC.ControlModel.InstanceCurrent.ModelCache.Settings.Serialize();

        const string tranformation = @"
      <xsl:stylesheet version='2.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
        xmlns:xs='http://www.w3.org/2001/XMLSchema'>
  <xsl:output method='text'/>
  <xsl:template match='/'>
    <xsl:value-of select='{0}'/>
  </xsl:template>
      </xsl:stylesheet>";

        // SecurityElement.Escape lets the query sit inside the single-quoted select attribute. For
        // example, a[@x='1'] becomes a[@x=&apos;1&apos;], which the XML parser turns back into
        // quotes before XPath sees it.
        string completeTransformation = String.Format(tranformation, System.Security.SecurityElement.Escape(query));

        var xslt = new XslCompiledTransform();

        // XslCompiledTransform
        xslt.Load(new XmlTextReader(new System.IO.StringReader(completeTransformation)));

        // XsltArgumentList
        var xslArg = new XsltArgumentList();

        // TextWriter
        result = String.Empty;

        var doc = new System.Xml.XPath.XPathDocument(new System.IO.StringReader(newScriptMessage));

        using (var textOut = new System.IO.StringWriter())
        {
          // Because the stylesheet's output method is text, the result is the value-of string of
          // the expression rather than markup.
          xslt.Transform(doc, xslArg, textOut);
          result = textOut.ToString();
        }
      }
      catch (Exception)
      {
        throw;
      }

      return result;
    }

    /// <summary>
    /// Haalt de waarde op die specifiek overeenkomt met het opgegeven punt.
    /// </summary>
    /// <param name="modelCache">Model-cache.</param>
    /// <param name="workbook">Huidig werkboek.</param>
    /// <param name="valuesPerBlockCache">Cache per blok van de range-waarden.</param>
    /// <param name="block">Blok dat wordt verwerkt.</param>
    /// <param name="cellPoint">Punt waarvoor de waarde opgehaald wordt.</param>
    /// <returns>Waarde.</returns>
    public object GetValueFromRange(ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Dictionary<String, KeyValuePair<object[,], Point3d>> valuesPerBlockCache, iea_blocks_v block, Point3d cellPoint)
    {
      KeyValuePair<object[,], Point3d> valuesAndOriginForBlock = Current.GetRangeAsObjectset(modelCache, workbook, valuesPerBlockCache, block, cellPoint);

      object[,] rangeValues = valuesAndOriginForBlock.Key;
      Point3d rangeOrigin   = valuesAndOriginForBlock.Value;

      // For example, with a block origin at column 3, row 5 and a cell at column 4, row 7, the
      // offset is (1, 2) and is handed to GetValue for indexing.
      Point3d offsetWithinRange = cellPoint - rangeOrigin;

      return Current.GetValue(rangeValues, offsetWithinRange);
    }

    public KeyValuePair<object[,], Point3d> GetRangeAsObjectset(ModelCache modelCache, Workbook workbook, Dictionary<String, KeyValuePair<object[,], Point3d>> valuesPerBlockCache, iea_blocks_v block, Point3d cellPoint)
    {
      KeyValuePair<object[,], Point3d> result;

      // The cache is a plain dictionary, so it is read and filled under the lock; only one
      // thread reads a block's range and adds it.
      lock (cacheLock)
      {
        // The cache is keyed by blk_code only. A later call for the same block returns the stored
        // array and origin, including the Z taken from the first call's cellPoint.
        if (!valuesPerBlockCache.TryGetValue(block.blk_code, out result))
        {
          Cube cube = Current.ConvertBlockToCube(block);

          String rangeAddress = Current.ConvertCubeToExcelRange(modelCache, workbook, cube, false);

          Trace.WriteLine(String.Format("Determining range values for block '{0}' for address '{1}'.", block.blk_code, rangeAddress));

          Microsoft.Office.Interop.Excel.Range range = Current.GetExcelRange(rangeAddress, String.Empty);

          object rangeValue = range.Value2;
          // Excel's Value2 returns a 2-D array for a multi-cell range but a bare value for a
          // single cell.
          object[,] values = rangeValue as object[,];
          if (values == null)
          {
            // A single value is wrapped in a 1-based 1×1 array so callers can index every block
            // the same way, matching the 1-based arrays Excel returns.
            values = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
            values[1, 1] = rangeValue;
          }

          // The origin is the range's top-left cell, with column as X and row as Y, which
          // GetValueFromRange subtracts from the cell point.
          result = new KeyValuePair<object[,], Point3d>(values, new Point3d(range.Column, range.Row, cellPoint.Z));

          valuesPerBlockCache.Add(block.blk_code, result);
        }
      }

      return result;
    }

    /// <summary>
    /// Holds a cell's value before and after an edit together with the range it belongs to.
    /// </summary>
    private class CellSnapshot
    {
      public object OldValue;
      public object NewValue;
      public Microsoft.Office.Interop.Excel.Range TargetRange;
    }
  }
}
