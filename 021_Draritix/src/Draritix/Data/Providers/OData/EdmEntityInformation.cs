/*
 * Holds descriptive data for one entity: its name, URL, primary key, column and parameter
 * definitions, documentation texts and flags for whether filter, insert, update and delete are
 * allowed. Every constructor value is copied into a public settable property; only the collection
 * navigations are not passed in, starting empty and replaceable solely from within the assembly.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.OData;

public class EdmEntityInformation(
    string name
  , string url
  , string primaryKey
  , string? objectType
  , DatabaseColumnDefinitionCollection fields
  , TableFunctionParameterList parameters
  , string documentation
  , string technicalDocumentation
  , bool canFilter
  , bool canInsert
  , bool canUpdate
  , bool canDelete
)
{
    /// <summary>
    /// Starts as an empty list so readers get no null before assembly code assigns navigations
    /// through the internal setter.
    /// </summary>
    private IReadOnlyList<EdmEntityCollectionNavigation> _collectionNavigations = [];

    public IReadOnlyList<EdmEntityCollectionNavigation> CollectionNavigations
    {
        get => _collectionNavigations;
        internal set => _collectionNavigations = value;
    }

    public string Name { get; set; } = name;
    public string Documentation { get; set; } = documentation;
    public string TechnicalDocumentation { get; set; } = technicalDocumentation;
    public string Url { get; set; } = url;
    public string PrimaryKey { get; set; } = primaryKey;
    public string? ObjectType { get; set; } = objectType;
    public DatabaseColumnDefinitionCollection Fields { get; set; } = fields;
    public TableFunctionParameterList Parameters { get; set; } = parameters;
    public bool CanFilter { get; set; } = canFilter;
    public bool CanInsert { get; set; } = canInsert;
    public bool CanUpdate { get; set; } = canUpdate;
    public bool CanDelete { get; set; } = canDelete;
}
