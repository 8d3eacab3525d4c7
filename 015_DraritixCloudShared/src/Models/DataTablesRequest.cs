/*
 * Mirrors the parameters a DataTables client sends for server-side processing, with lower-case
 * names kept as DataTables sends them, and turns them into a Paging object. Both conversion
 * methods derive the page number and an order-by string the same way. They differ only in the last
 * Paging argument: a flag that defaults to false, or null.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Draritix.Cloud.Shared.Models;

#pragma warning disable IDE1006 // Naming policy for DataTables objects

public class Search
{
    public string value { get; set; }

    public bool regex { get; set; }
}

public class Column
{
    public string data { get; set; }

    public string name { get; set; }

    public bool searchable { get; set; }

    public bool orderable { get; set; }

    public Search search { get; set; }
}

public class Order
{
    public int column { get; set; }

    public string dir { get; set; }
}

public class DataTablesRequest
{
    public int draw { get; set; }

    public List<Column> columns { get; set; }

    public List<Order> order { get; set; }

    public int start { get; set; }

    public int length { get; set; }

    public Search search { get; set; }

    public Paging ToPaging(bool? includeExternalItems)
    {
        var draw = this.draw;
        var start = this.start;
        // Integer division truncates, so start 45 with length 20 gives page 2, the same as start
        // 40. Length must not be zero, since integer division by zero throws
        // DivideByZeroException.
        var pageNum = start / length;
        var pageSize = this.length;

        if (order != null && order.Count > 0)
        {
            var first = true;
            var sb = new StringBuilder(order.Count * 16);

            foreach (var o in order)
            {
                // o.column indexes the columns list and must be within its range. If columns is
                // null, the name is null and Append adds nothing, leaving only a comma or " desc"
                // for that entry.
                var columnName = columns?[o.column].data;

                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(',');
                }

                sb.Append(columnName);

                // Only the exact string desc adds a suffix; any other dir, including DESC or null,
                // sorts ascending. For example, orders on column 1 desc then column 0, with data
                // Created and Name, give "Created desc,Name".
                if (o.dir == "desc")
                {
                    sb.Append(" desc");
                }
            }

            var orderBy = sb.ToString();

            // An absent includeExternalItems value becomes false here.
            var paging = new Paging(draw, start, pageNum, pageSize, orderBy, search?.value, includeExternalItems ?? false);

            return paging;
        }
        else
        {
            var paging = new Paging(draw, start, pageNum, pageSize, null, search?.value, includeExternalItems ?? false);

            return paging;
        }
    }

    public Paging ToPagingNotOrganisationSpecific()
    {
        var draw = this.draw;
        var start = this.start;
        var pageNum = start / length;
        var pageSize = this.length;

        if (order != null && order.Count > 0)
        {
            var first = true;
            var sb = new StringBuilder(order.Count * 16);

            foreach (var o in order)
            {
                var columnName = columns?[o.column].data;

                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(',');
                }

                sb.Append(columnName);

                if (o.dir == "desc")
                {
                    sb.Append(" desc");
                }
            }

            var orderBy = sb.ToString();

            // Passes null where ToPaging passes a true or false flag, so the resulting Paging
            // carries no external-items setting.
            var paging = new Paging(draw, start, pageNum, pageSize, orderBy, search?.value, null);

            return paging;
        }
        else
        {
            var paging = new Paging(draw, start, pageNum, pageSize, null, search?.value, null);

            return paging;
        }
    }
}

#pragma warning restore IDE1006 // Naming policy for DataTables objects
