/*
 * Holds the replica and the log-on code a query runs under, together with the start moment
 * truncated to whole seconds. The user id is found on first use by scanning the replica's user
 * table and is then cached. Row builds the case-insensitive dictionaries that row sources yield.
 */
using System;
using System.Collections.Generic;

using Discretion2;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// The context a query over the estate runs in: the replica and the logged on user.
    /// </summary>
    public sealed class DummyEstateContext
    {
        private readonly DummyReplicaContext replica;

        private readonly string userLogOnCode;

        private decimal? userId;

        /// <summary>
        /// A separate flag is needed so that a null result, from no code or no matching row, is
        /// cached too and the table is not scanned again.
        /// </summary>
        private bool userIdResolved;

        private readonly DateTime startedAt;

        public DummyReplicaContext Replica => replica;

        public string UserLogOnCode => userLogOnCode;

        internal DummyEstateContext(DummyReplicaContext replica, string userLogOnCode)
        {
            this.replica = replica;
            this.userLogOnCode = userLogOnCode;

            DateTime now = DateTime.UtcNow;

            // Drops the sub-second part: TicksPerSecond is 10,000,000, so 12,345,678 ticks becomes
            // 10,000,000.
            startedAt = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>
        /// Moment of creation, in UTC and truncated to whole seconds.
        /// </summary>
        internal DateTime StartedAt => startedAt;

        internal ExpressionEvaluator.PartRequest ExecutionState { get; set; }

        public IReadOnlyList<DummyReplicaRow> Rows(string table)
        {
            return Replica.Rows(table);
        }

        /// <summary>
        /// The id of the user with the log on code of this context; resolved once.
        /// </summary>
        public decimal? UserId
        {
            get
            {
                if (!userIdResolved)
                {
                    if (UserLogOnCode != null)
                    {
                        foreach (DummyReplicaRow row in Rows("bubs_gebruikers_v"))
                        {
                            // The log-on code matches ignoring case, and the first matching row
                            // wins.
                            if (string.Equals(row.Text("gbr_aanmeld_code"), UserLogOnCode, StringComparison.OrdinalIgnoreCase))
                            {
                                userId = row.Number("gbr_id");
                                break;
                            }
                        }
                    }

                    // Set even when nothing matched, so later reads return null without scanning.
                    userIdResolved = true;
                }

                return userId;
            }
        }

        public string Translate(string text)
        {
            return Replica.Translate(text);
        }

        public static Dictionary<string, object> Row(params (string, object)[] values)
        {
            // Keys ignore case, so a name given twice in values keeps the last value.
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            foreach ((string name, object value) in values)
            {
                row[name] = value;
            }

            return row;
        }
    }
}
