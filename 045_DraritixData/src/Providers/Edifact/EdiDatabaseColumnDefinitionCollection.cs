/*
 * Holds the column definitions of an Edifact data source in an observable list and keeps a
 * case-insensitive name index in step with it. Both constructors end in SetFields, which builds a
 * fresh list, hooks CollectionChanged, and only then adds the fields, so the handler that tracks
 * later edits also fills the index at start. The first constructor also takes a generic definition
 * collection, reusing entries that already have the Edifact type and copying the rest. Edits made
 * through Fields with Add, Remove, Replace or Clear are mirrored into FieldsByName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Providers.Edifact
{
    /// <summary>
    ///     A collection of column definitions for the data source holding Edifact messages.
    /// </summary>
    public class EdiDatabaseColumnDefinitionCollection
    {
        /// <summary>
        /// Kept only to pass as context to AddSafe when a name is indexed.
        /// </summary>
        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;

        private ObservableCollection<EdiDatabaseColumnDefinition> _fields;
        private Dictionary<string, EdiDatabaseColumnDefinition> _fieldsByName;

        /// <summary>
        ///     Returns a collection of column definitions for Edifact messages.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="databaseColumnDefinitionCollection">Old, probably generic column definitions.</param>
        public EdiDatabaseColumnDefinitionCollection(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection = null
        )
        {
            _owner = owner;
            _executionOptions = executionOptions;

            // Conversions are gathered first so SetFields builds the list in one pass.
            var toSetColumns = new List<EdiDatabaseColumnDefinition>();

            // A null source collection yields an empty field list.
            if (databaseColumnDefinitionCollection != null)
            {
                foreach (var fieldOld in databaseColumnDefinitionCollection)
                {
                    // Entries that already have the Edifact type are added as the same instance,
                    // not copied.
                    if (fieldOld is EdiDatabaseColumnDefinition column)
                    {
                        toSetColumns.Add(column);
                    }
                    else
                    {
                        // Other definitions are copied property by property, keeping position,
                        // name, both data types, source path, length, scale, precision, label,
                        // documentation and nullability.
                        toSetColumns.Add(new EdiDatabaseColumnDefinition(
                            owner, executionOptions,
                            fieldOld.Position, fieldOld.Name, fieldOld.DotnetDataType, fieldOld.DatabaseDataType,
                            fieldOld.SourcePath,
                            fieldOld.MaximumLengthCharacters,
                            fieldOld.Scale,
                            fieldOld.Precision,
                            fieldOld.LabelSingular,
                            fieldOld.Documentation,
                            fieldOld.Nullable)
                        );
                    }
                }
            }

            SetFields(toSetColumns);
        }

        /// <summary>
        ///     Returns a collection of column definitions for Edifact messages.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="fields">Collection of definition for columns of an Edifact message.</param>
        public EdiDatabaseColumnDefinitionCollection(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<EdiDatabaseColumnDefinition> fields
        )
        {
            _owner = owner;
            _executionOptions = executionOptions;

            // A null sequence gives an empty collection, since SetFields skips the loop.
            SetFields(fields);
        }

        /// <summary>
        /// These attributes tell nullable analysis that both properties are non-null once SetFields
        /// returns, which the constructors rely on.
        /// </summary>
        [MemberNotNull(nameof(Fields))]
        [MemberNotNull(nameof(FieldsByName))]
        private void SetFields(
            IEnumerable<EdiDatabaseColumnDefinition> fields)
        {
            Fields = new ObservableCollection<EdiDatabaseColumnDefinition>();
            // Subscribing before the loop matters: each Add below raises CollectionChanged, which
            // is what puts the initial fields into FieldsByName.
            Fields.CollectionChanged += CollectionChanged;

            // Keys ignore case, so "Amount" and "AMOUNT" share one entry.
            FieldsByName = new Dictionary<string, EdiDatabaseColumnDefinition>(StringComparer.OrdinalIgnoreCase);

            if (fields != null)
            {
                foreach (var field in fields)
                {
                    Fields.Add(field);
                }
            }
        }

        /// <summary>
        ///     List of fields.
        /// </summary>
        public ObservableCollection<EdiDatabaseColumnDefinition> Fields
        {
            get => _fields;
            private set => _fields = value;
        }

        /// <summary>
        ///     Dictionary of fields per name.
        /// </summary>
        public Dictionary<string, EdiDatabaseColumnDefinition> FieldsByName
        {
            get => _fieldsByName;
            private set => _fieldsByName = value;
        }

        /// <summary>
        ///     Number of fields.
        /// </summary>
        public int Count => Fields.Count;

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Replace also appears in the second switch, so the old name is removed before the
                // new one is added; replacing a field with one of the same name then does not
                // clash.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (EdiDatabaseColumnDefinition field in e.OldItems)
                        {
                            FieldsByName.Remove(field.Name);
                        }
                    }

                    break;

                // Clear on an ObservableCollection raises Reset without OldItems, so the whole
                // index is dropped.
                case NotifyCollectionChangedAction.Reset:
                    FieldsByName.Clear();
                    break;
            }

            // Move matches neither switch, since reordering leaves names unchanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    if (e.NewItems != null)
                    {
                        foreach (EdiDatabaseColumnDefinition field in e.NewItems)
                        {
                            FieldsByName.AddSafe(_owner, _executionOptions, field.Name, field);
                        }
                    }

                    break;
            }
        }
    }
}
