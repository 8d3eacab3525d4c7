#nullable enable

using System;
using System.Data;
using System.Data.Common;

namespace Draritix.Data
{
    /// <summary>
    /// Automates the generation of command properties for Draritix.Data.ObtaRelAdapter instances.
    /// </summary>
    public class DraritixCommandBuilder : DbCommandBuilder
    {
        /// <summary>
        /// Initializes a new instance of the Draritix.Data.DraritixCommandBuilder class.
        /// </summary>
        public DraritixCommandBuilder()
            : base()
        {
        }

        /// <summary>
        /// Applies the parameter information.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="row">The row.</param>
        /// <param name="statementType">Type of the statement.</param>
        /// <param name="whereClause">if set to <c>true</c> [where clause].</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // Every member of this builder throws, so automatic command generation through a data
            // adapter fails as soon as the builder calls any of these overrides.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>The parameter name key.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override string GetParameterName(string parameterName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <param name="parameterOrdinal">The parameter ordinal.</param>
        /// <returns>The parameter name key.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override string GetParameterName(int parameterOrdinal)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the name of the parameter placeholder.
        /// </summary>
        /// <param name="parameterOrdinal">The parameter ordinal.</param>
        /// <returns>The placeholder name key.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the row update event handler.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            throw new NotImplementedException();
        }
    }
}
