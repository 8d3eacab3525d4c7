using System;
using System.Linq;
using System.Text;
using Antlr4.Runtime;
using Draritix.Producer.Control.ColumnExpressions;

namespace Draritix.Producer.Control.Check
{
    /// <summary>
    /// Runs the add-in's jobs that build without the Windows Forms layer (062): the column expressions ($C{...}) of a
    /// formula are read by the add-in's grammar, as its visitor reads them (the text around them passed on, each
    /// expression's turning method, block, sheet and points), and a malformed expression stays in the text as it was,
    /// where the sync's check finds its "$C{" marker; the model repository kept in the workbook reads back from its XML; a
    /// worksheet function's cache key keeps its call's parameters apart; the add-in starts in the Excel host's stand-in to
    /// where it stops. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static int passed;
        private static int failed;

        public static int Main()
        {
            // One expression in a formula: the database turning method, this block and sheet, the column before this one
            // and this row; the text around it passes on unchanged.
            var read = Read("=SUM($C{D,.,.,.-1,.})+1");
            var expression = read.Expressions.SingleOrDefault();
            Check(read.Text == "=SUM(#)+1", $"the formula's text around the expression is kept: {read.Text}");
            Check(expression != null
                  && expression.turningMethod().turningMethodDatabase() != null
                  && expression.block.here() != null && expression.sheet.here() != null
                  && expression.begin.column.here() != null && expression.begin.column.signed_integer().GetText() == "-1"
                  && expression.begin.row.here() != null && expression.begin.row.signed_integer() == null
                  && expression.end == null,
                  "the expression reads as database turning, here block and sheet, column here-1, row here");

            // A range on a named block, with spaces: the Excel turning method, the first and the last cell.
            read = Read("$C{ E , \"Block 2\" , ^ , ^ , . , $ , .+2 }");
            expression = read.Expressions.SingleOrDefault();
            Check(expression != null
                  && expression.turningMethod().turningMethodExcel() != null
                  && expression.block.identifier().GetText() == "\"Block 2\""
                  && expression.sheet.firstCell() != null
                  && expression.begin.column.firstCell() != null && expression.begin.row.here() != null
                  && expression.end != null && expression.end.column.lastCell() != null
                  && expression.end.row.signed_integer().GetText() == "+2",
                  "a range on a named block reads its begin and end points");

            // Malformed: no sheet and no point. It is no column expression; its text is passed on as it was.
            read = Read("=A1&$C{D,.}");
            Check(read.Expressions.Length == 0 && read.Text == "=A1&$C{D,.}", $"a malformed expression stays as text: {read.Text}");

            // The model repository kept in the workbook (read back as the model editor copies it): a model, a block, a
            // pending change with its changed field, and a revision come back with their values.
            var repository = new iea_database_v();
            repository.models.Add(new iea_models_v { mdl_id = 1, mdl_code = "M", mdl_revision_mode = iea_models_vMdl_revision_mode.ModelCurrentAndRevisions });
            repository.blocks.Add(new iea_blocks_v { blk_id = 2, mdl_id = 1, blk_code = "B", blk_repeat_rows_along = iea_blocks_vBlk_repeat_rows_along.Y,
                                                     blk_anchor_to_corner = iea_blocks_vBlk_anchor_to_corner.RB, blk_start_position_x = 3 });
            repository.pending_changes.Add(new iea_pending_changes_v { pce_id = 4, blk_id = 2, pce_pk_value = "7", pce_action = iea_pending_changes_vPce_action.U });
            repository.changed_fields.Add(new iea_changed_fields_v { cfd_id = 5, pce_id = 4, cfd_old_value = "a", cfd_new_value = 8L });
            repository.revisions.Add(new iea_revisions_v { rvn_id = 6, mdl_id = 1, rvn_at = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) });
            var copy = iea_database_v.Deserialize(repository.Serialize());
            var block = copy.blocks.Single();
            Check(copy.models.Single().mdl_revision_mode == iea_models_vMdl_revision_mode.ModelCurrentAndRevisions
                  && block.blk_code == "B" && block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Y
                  && block.blk_anchor_to_corner == iea_blocks_vBlk_anchor_to_corner.RB && block.blk_start_position_x == 3
                  && copy.pending_changes.Single().pce_action == iea_pending_changes_vPce_action.U
                  && (string)copy.changed_fields.Single().cfd_old_value == "a" && (long)copy.changed_fields.Single().cfd_new_value == 8
                  && copy.revisions.Single().rvn_at == repository.revisions[0].rvn_at,
                  "the model repository reads back from its XML: model, block, pending change, changed field, revision");

            var owner = Draritix.Basics.GlobalState.ForAuto("Check", "control");
            var options = Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, "control");

            // The repository of the current version (20) needs no upgrade: it passes the upgrade unchanged, at version 20,
            // and reads back through the model repository (its first model, a block by its code).
            string xml = repository.Serialize();
            RepositoryMigration.UpgradeRepositoryXml(owner, options, xml, 20L, out string upgraded, out long upgradedVersion);
            var upgradedRepository = iea_database_v.Deserialize(upgraded);
            Check(upgraded == xml && upgradedVersion == 20L
                  && ModelRepository.GetModel(owner, options, upgradedRepository)?.mdl_code == "M"
                  && ModelRepository.GetBlockByCode(owner, options, upgradedRepository, "B")?.blk_start_position_x == 3,
                  "the repository of the current version passes the upgrade unchanged and reads back: its model, a block by code");

            // A block's cube counts both corners (C2:E4 on the first sheet is 3 by 3 by 1); a block without rows, its first
            // row one past its last, is an empty cube, which still forms a cube (its copy is checked and kept).
            var cube = new Cube(3, 2, 1, 5, 4, 1);
            var noRows = new Cube(3, 5, 1, 5, 4, 1);
            Check(cube.Width == 3 && cube.Height == 3 && cube.Depth == 1 && !cube.IsEmpty
                  && noRows.Height == 0 && noRows.IsEmpty && noRows.Clone(owner, options).Equals(noRows),
                  "a block's cube counts both corners; a block without rows is an empty cube");

            // A worksheet function's result is cached under the fingerprint of its call: the same call has the same key,
            // a text holding "-" and a type's letter ("a-sb") is no second parameter ("a", "b"), and a number is no text.
            string key = UdfUtilities.GetFingerprint(owner, options, "GetSqlSelectScalar", "a-sb", 1);
            Check(key == UdfUtilities.GetFingerprint(owner, options, "GetSqlSelectScalar", "a-sb", 1)
                  && UdfUtilities.GetFingerprint(owner, options, "GetSqlSelectScalar", "a", "b", 1) != key
                  && UdfUtilities.GetFingerprint(owner, options, "GetSqlSelectScalar", "a-sb", "1") != key,
                  $"a worksheet function's cache key keeps its call's parameters apart: {key}");

            AddInStartsInTheHost();

            RibbonAndModelEditor(owner, options);
            RepositoryChangeNotices();

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// Reads a text as the add-in's visitor does (ColumnExpressionsVisitor.ResultString): the text with each column
        /// expression as #, and the expressions.
        /// </summary>
        private static (string Text, ColumnExpressionsParser.ColumnExpressionContext[] Expressions) Read(string content)
        {
            var parser = new ColumnExpressionsParser(new CommonTokenStream(new ColumnExpressionsLexer(new AntlrInputStream(content))));
            ColumnExpressionsParser.StartContext start = parser.start();
            var text = new Reader().Visit(start);

            return (text, start.columnExpression());
        }

        private sealed class Reader : ColumnExpressionsBaseVisitor<string>
        {
            public override string VisitStart(ColumnExpressionsParser.StartContext context)
            {
                var result = new StringBuilder();
                if (context.children != null)
                {
                    foreach (var child in context.children)
                    {
                        result.Append(Visit(child));
                    }
                }

                return result.ToString();
            }

            public override string VisitColumnExpression(ColumnExpressionsParser.ColumnExpressionContext context) => "#";

            public override string VisitExcelFragment(ColumnExpressionsParser.ExcelFragmentContext context) => context.GetText();
        }

        /// <summary>
        /// The add-in's start as Excel runs it, in the Excel host's stand-in: the host creates ThisAddIn with its factory and
        /// its Application, to start it, take its ribbons and stop it; the start stops at the first hidden read, which the
        /// host reports as the add-in's error.
        /// </summary>
        private static void AddInStartsInTheHost()
        {
            var host = new Microsoft.Office.Tools.Excel.ExcelAddInHost();
            Exception stop = null;
            try
            {
                host.Load(typeof(ThisAddIn));
            }
            catch (InvalidOperationException e)
            {
                stop = e;
            }
            finally
            {
                host.Close();
            }

            // The frame that made the hidden read: the first of the add-in's own below the lookup.
            string where = stop?.InnerException?.StackTrace?.Split('\n').Select(line => line.Trim())
                .FirstOrDefault(line => line.StartsWith("at Draritix.Producer.Control."));
            Console.WriteLine("The add-in's start stops at: " + stop?.Message + " (" + where + ")");
            Check(stop?.InnerException is NotSupportedException && stop.InnerException.Message.StartsWith("BRIBETRA.JOB.B")
                  && where != null && where.StartsWith("at Draritix.Producer.Control.Globals.set_Factory") && host.AddIn == null,
                  "the start stops at the first hidden read: ThisAddIn's constructor hands Globals the factory, whose setter compares it with a hidden object");
        }

        /// <summary>
        /// The ribbon's and the model editor's jobs that run without the Windows Forms layer: a block's layout moves the
        /// blocks anchored to it from its cube with every axis at least one cell.
        /// </summary>
        private static void RibbonAndModelEditor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions options)
        {
            // A block without rows (rows 5 to 4 of columns C to E) anchors its blocks as if it held its first row: the
            // cube with every axis at least one cell spans row 5 alone.
            var atLeastOne = new Cube(3, 5, 1, 5, 4, 1).GetCubeWithAllAxisAtLeastOne(owner, options);
            Check(atLeastOne.MinPoint.Y == 5 && atLeastOne.MaxPoint.Y == 5 && atLeastOne.Width == 3 && atLeastOne.Depth == 1 && !atLeastOne.IsEmpty,
                  $"a block without rows anchors from a cube of its first row: rows {atLeastOne.MinPoint.Y} to {atLeastOne.MaxPoint.Y}");
        }

        /// <summary>
        /// The model repository's notices: a field and a hook of the repository (version 12) tell their listeners
        /// the name of the property that changed, so a view bound to that property shows the new value.
        /// </summary>
        private static void RepositoryChangeNotices()
        {
            var changed = new System.Collections.Generic.List<string>();
            var field = new RepositoryV12.iea_fields_v();
            var hook = new RepositoryV12.iea_hooks_v();
            field.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            hook.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            field.FieldId = 1;
            field.BlockId = 2;
            hook.HookId = 3;
            hook.ModelId = 4;
            Check(changed.SequenceEqual(new[] { "FieldId", "BlockId", "HookId", "ModelId" }),
                  $"the repository's fields and hooks name the property that changed: {string.Join(", ", changed)}");
        }

        private static void Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAILED: ") + what);
            if (condition) passed++; else failed++;
        }
    }
}
