/*
 * Registers the Draritix ADO.NET provider factory under an invariant name, then resolves it back
 * through DbProviderFactories to create a connection. On that one open connection it runs two
 * commands. The first prints a single scalar result. The second prints a fixed-width table: a
 * header built from the reader's schema table, then one line per row, with each cell cut or padded
 * to 30 characters and followed by "|". All work goes through the provider-neutral IDbConnection,
 * IDbCommand and IDataReader interfaces, so registration has to happen before GetFactory is
 * called.
 */
using System;
using System.Data;
using System.Data.Common;


namespace AlleFen
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // On .NET the factories are registered by the program, not by machine.config.
            DbProviderFactories.RegisterFactory("Draritix.AdoNet", Draritix.Data.DraritixClientFactory.Instance);

            RunWithDraritixAdoNetConnectionWithForwardOnlyDataReader();

            // Press any key to stop.
            Console.ReadKey();
        }

        /// <summary>
        /// Resolves the provider by its invariant name, so "Draritix.AdoNet" must be registered in
        /// the DbProviderFactories configuration, or GetFactory throws.
        /// </summary>
        private static IDbConnection GetDraritixConnectionInDbProviderFactory()
        {
            DbProviderFactory factory =
                DbProviderFactories.GetFactory("Draritix.AdoNet");

            IDbConnection c = factory.CreateConnection();

            return c;
        }

        private static void RunWithDraritixAdoNetConnectionWithForwardOnlyDataReader()
        {
            using(IDbConnection conn = GetDraritixConnectionInDbProviderFactory())
            {
                // The connection string has to be set before Open. The using block disposes the
                // connection even when one of the queries throws.
                conn.ConnectionString = $"pool=oracleEbs-noSsl-://erp-test.example:8014/>-/-/USERNAME/PASSWORD;loginMode=authenticate";

                conn.Open();

                using (IDbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from dualX";
                    // ExecuteScalar gives back only the first column of the first row, or null
                    // when the query returns no rows.
                    object r = cmd.ExecuteScalar();

                    Console.WriteLine(r);
                }

                using (IDbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "select * from fnd_lookup_values";

                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        // The schema table has one row per result column, in column order, so the
                        // header cells line up with the order in which GetValues later fills each
                        // row.
                        foreach (DataRow r in rdr.GetSchemaTable().Rows)
                        {
                            String columnHeader = r["ColumnName"].ToString();
                            Console.Write(columnHeader.PadRight(30));
                            Console.Write("|");
                        }

                        Console.WriteLine();

                        while (rdr.Read())
                        {
                            // A new array sized by FieldCount is made for every row, and GetValues
                            // copies the current row's column values into it.
                            object[] values = new object[rdr.FieldCount];
                            rdr.GetValues(values);

                            int iName = rdr.GetOrdinal("name");

                            String name = rdr.GetString(iName);

                            foreach (object o in values)
                            {
                                // A null value becomes an empty cell. A database null also prints
                                // as empty, because DBNull.ToString returns an empty string.
                                String value = o?.ToString() ?? String.Empty;

                                // Example: a 45-character value keeps its first 27 characters plus
                                // "...", exactly 30 in all, so PadRight adds nothing and the cell
                                // stays as wide as its header.
                                if (value.Length > 30) value = String.Concat(value.Substring(0, 27), "...");

                                Console.Write(value.PadRight(30));
                                Console.Write("|");
                            }

                            Console.WriteLine();
                        }
                    }
                }
            }
        }
    }
}
