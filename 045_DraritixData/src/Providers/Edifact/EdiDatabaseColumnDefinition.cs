using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.Edifact
{
    /// <summary>
    /// A column of an EDIFACT-sourced table: a database column with the path to its value in the message.
    /// </summary>
    [Serializable]
    public class EdiDatabaseColumnDefinition : DatabaseColumn
    {
        /// <summary>
        /// Constructs an empty column, to be filled by deserialization.
        /// </summary>
        public EdiDatabaseColumnDefinition()
        {
        }

        /// <summary>
        /// Constructs a column of an EDIFACT-sourced table.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="position">Position of the column.</param>
        /// <param name="name">Name of the column.</param>
        /// <param name="dotnetDataType">.NET data type.</param>
        /// <param name="databaseDataType">Database data type.</param>
        /// <param name="sourcePath">Path to the value in the EDIFACT message.</param>
        /// <param name="maximumLengthCharacters">Maximum length in characters.</param>
        /// <param name="scale">Scale.</param>
        /// <param name="precision">Precision.</param>
        /// <param name="labelSingular">Label of one value.</param>
        /// <param name="documentation">Documentation of the column.</param>
        /// <param name="nullable">Whether the column may hold no value; null when unknown.</param>
        public EdiDatabaseColumnDefinition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int position,
            string name,
            string dotnetDataType,
            string databaseDataType,
            string sourcePath,
            int? maximumLengthCharacters,
            int? scale,
            int? precision,
            string labelSingular,
            string documentation,
            bool? nullable)
            : base(owner, executionOptions, position, name, dotnetDataType, databaseDataType,
                maximumLengthCharacters: maximumLengthCharacters,
                documentation: documentation,
                precision: precision,
                scale: scale,
                labelSingular: labelSingular)
        {
            SourcePath = sourcePath;
            Nullable = nullable;
        }
    }
}
