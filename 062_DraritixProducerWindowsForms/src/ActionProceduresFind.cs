using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The repository's find that the Studio's main window searches with: the Find of the older ActionProcedures.specific.cs
    /// (which stays out of Draritix.Core) in the current form, as the other procedures of that file are sent
    /// (ActionProcedures.FenladexActions.cs): the action under its name in FenladexActions, its parameter by name, its
    /// columns by name; the results by weight, heaviest first.
    /// </summary>
    public static class ActionProceduresFind
    {
        extension(ActionProcedures actionProcedures)
        {
            public List<Draritix.Data.FindResult> Find(string query)
            {
                GlobalState owner = GlobalState.ForMethod(nameof(Find));
                ExecutionOptions executionOptions = ExecutionOptions.Current;
                var input = new ParameterList();

                input.Add(owner, executionOptions, new Parameter("p_query", query));

                ResultSet rs = DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions)
                    .ExecuteActionTable(owner, executionOptions, null, FenladexActions.Find, input);
                var list = new List<Draritix.Data.FindResult>();

                if (rs?.Data != null)
                {
                    foreach (ISparseArray row in rs.Data)
                    {
                        list.Add(new Draritix.Data.FindResult(
                            rs.GetFieldValueFromRow<string>(owner, executionOptions, "serial", row),
                            rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "weight", row),
                            rs.GetFieldValueFromRow<string>(owner, executionOptions, "apn_code", row),
                            rs.GetFieldValueFromRow<string>(owner, executionOptions, "description", row),
                            rs.GetFieldValueFromRow<decimal?>(owner, executionOptions, "tbe_tab", row),
                            rs.GetFieldValueFromRow<string>(owner, executionOptions, "dsp_sht", row),
                            rs.GetFieldValueFromRow<byte[]>(owner, executionOptions, "url_to_navigate", row)));
                    }

                    list = list.OrderByDescending(x => x.Weight).ToList();
                }

                Trace.WriteLine(string.Format(@"...Find for {0} returned {1} results", query, list.Count));

                return list;
            }
        }
    }
}
