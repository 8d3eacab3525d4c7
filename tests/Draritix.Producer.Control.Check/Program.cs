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
    /// where the sync's check finds its "$C{" marker. Prints each check and "N passed, N failed".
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

        private static void Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAILED: ") + what);
            if (condition) passed++; else failed++;
        }
    }
}
