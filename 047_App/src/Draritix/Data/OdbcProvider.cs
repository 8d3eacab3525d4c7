/*
 * Supplies the ODBC flavour of the ANSI SQL provider: fixed names, titles and a parameter format
 * string, plus connection and command handling. OpenConnection records whether the configured
 * provider name is exactly "ODBC.MDBTools", and BuildActionCommand reads that flag. When the flag
 * is set, brace-wrapped parameter keys become positional question marks. Otherwise command
 * building is left to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Draritix.Configuration;

namespace Draritix.Data
{
    public class OdbcProvider : AnsiSqlProviderBase
    {
        public OdbcProvider()
        {
            // Passes this provider's own assembly to BuildValidator each time an instance is
            // created.
            BuildValidator.ValidateAssemblyBuildStatus(GetType().Assembly);
        }

        public override string Name
        {
            get { return "ODBC"; }
        }

        public override string SqlParameterFormat
        {
            get { return "((Draritix.Data.CS.Variable))"; }
        }

        public override string VirtualIndexColumnName
        {
            get { return "ROWNUM"; }
        }

        public override string ProviderName
        {
            get { return "Draritix.Data.Odbc"; }
        }

        public override string ProviderFactoryTypeName
        {
            get { return "Draritix.Data.ODBC.ODBCDriverInfo"; }
        }

        public override string AssemblyFullNameWithVersionParameter
        {
            get { return "Draritix.Data.Providers.Odbc, Version=" + AssemblyVersion + ", Culture=neutral, PublicKeyToken=50fc9cd35ea90710, processorArchitecture=MSIL"; }
        }

        public override string AssemblyName
        {
            get
            {
                return "Draritix.Data.Providers.Odbc";
            }
        }

        public override string ProviderTitle
        {
            get { return "ODBC provider"; }
        }

        public override string ProviderDescription
        {
            get { return "ODBC provider"; }
        }

        public override bool CanOpenConnection()
        {
            return string.Equals(Settings.ProviderName, "ODBC", StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(Settings.ProviderName, "ODBC.MDBTools", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Set on every OpenConnection call and read by BuildActionCommand to choose the
        /// placeholder rewriting path.
        /// </summary>
        private bool IsAccess { get; set; }

        protected override void OpenConnection()
        {
            if (Settings != null) {
                // This comparison is case-sensitive, so a name that CanOpenConnection accepts only
                // through case-insensitive matching leaves IsAccess false.
                if ("ODBC.MDBTools".Equals(Settings.ProviderName)) {
                    IsAccess = true;
                }
                else
                {
                    IsAccess = false;
                }
            }
            else
            {
                IsAccess = false;
            }

            base.OpenConnection();
        }

        protected override string GetDatabaseVersion()
        {
            return "Generic ODBC provider.";
        }

        protected override void BuildActionCommand(ref string actionSql, ParameterList parameters, IDbCommand command)
        {
            if (IsAccess)
            {
                // A null list becomes an empty one, so no positions are found and the text is
                // copied through unchanged.
                if (parameters == null) {
                    parameters = new ParameterList();
                }

                // Maps the index of each placeholder's opening brace to its parameter; keys are
                // tried longest first, and the first key to claim an index keeps it.
                Dictionary<int, Parameter> locations = new Dictionary<int, Parameter>();

                foreach (var parameter in parameters.OrderByDescending(p => p.Key.Length))
                {
                    string findParameterString = string.Format("{{{0}}}", parameter.Key);
                    int index = actionSql.IndexOf(findParameterString);
                    while (index >= 0)
                    {
                        if (!locations.ContainsKey(index))
                        {
                            locations.Add(index, parameter);
                        }

                        // Searching again from index + 1 records every occurrence, so a key used
                        // twice gives two entries.
                        index = actionSql.IndexOf(findParameterString, index + 1);
                    }
                }

                StringBuilder stringBuilder = new StringBuilder();

                // One pass copies ordinary characters and turns each recorded placeholder into a
                // question mark. ODBC binds question marks by position, so parameters are added in
                // the order their placeholders appear. For example, "a={x} or b={x}" becomes "a=?
                // or b=?" with two parameters holding x's value.
                var l = 0;
                while (l < actionSql.Length)
                {
                    Parameter foundParameter;
                    if (locations.TryGetValue(l, out foundParameter))
                    {
                        stringBuilder.Append("?");
                        command.Parameters.Add(CreateParameter(command, "?", foundParameter.Value));

                        // This skips the key and the opening brace, and the shared increment below
                        // covers the closing brace. For example, "{id}" at 5 moves l to 5+2+1+1 = 9,
                        // just past the closing brace.
                        l += foundParameter.Key.Length + 1;
                    }
                    else
                    {
                        stringBuilder.Append(actionSql[l]);
                    }

                    l += 1;
                }

                // actionSql is passed by reference, so the caller also sees the rewritten text.
                actionSql = stringBuilder.ToString();

                command.CommandText = actionSql;
            }
            else
            {
                base.BuildActionCommand(ref actionSql, parameters, command);
            }
        }
    }
}
