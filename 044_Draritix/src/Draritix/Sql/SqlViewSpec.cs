/*
 * Holds a SQL view's definition for creation or replacement: its name, its select statement as
 * both a parse tree and the original text, a force flag and UTC timestamps. The column list is set
 * later through SetFields, which keeps the SQL column definitions and their database-column form
 * in step. An exception from evaluating those columns can be stored instead.
 */
using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql
{
    internal class SqlViewSpec
        : IDmlObjectSpec
    {
        public SqlViewSpec(string name, V1.CreateOrReplaceAction action, DraritixSQL.SelectStatementContext selectStatementContext, string originalSelectStatementText, bool force, DateTime dateCreatedUtc, DateTime dateLastUpdatedUtc)
        {
            Name = name;
            Action = action;
            SelectStatementContext = selectStatementContext;
            OriginalSelectStatementText = originalSelectStatementText;
            Force = force;
            DateCreatedUtc = dateCreatedUtc;
            DateLastUpdatedUtc = dateLastUpdatedUtc;
        }

        public string Name { get; }

        public string ObjectType => "view";

        public DraritixSQL.SelectStatementContext SelectStatementContext { get; }

        /// <summary>
        /// A view takes no input parameters, so this explicit interface member returns null.
        /// </summary>
        TableFunctionParameterList IDmlObjectSpec.GetInputParameters(GlobalState owner, ExecutionOptions executionOptions)
        {
            return null;
        }

        public V1.CreateOrReplaceAction Action { get; set; }

        public bool Force { get; set; }

        public void SetFields(GlobalState owner, ExecutionOptions executionOptions, SqlColumnDefinitionCollection value)
        {
            Fields = value;
            // Passing null clears both properties instead of throwing, because of the
            // null-conditional call.
            FieldsAsDatabaseColumnDefinitionCollection = value?.ToDatabaseColumnDefinitionCollection(owner, executionOptions);
        }

        public SqlColumnDefinitionCollection Fields { get; private set; }

        public DatabaseColumnDefinitionCollection FieldsAsDatabaseColumnDefinitionCollection { get; private set; }

        public Exception ExceptionOnFieldsEvaluation { get; set; }

        public DateTime DateCreatedUtc { get; set; }

        public DateTime DateLastUpdatedUtc { get; set; }

        public string OriginalSelectStatementText { get; set; }

        /// <summary>
        /// The public definition is the select text as originally stored, not text rebuilt from the
        /// parse tree.
        /// </summary>
        public string PublicSourceDefinition => OriginalSelectStatementText;
    }
}
