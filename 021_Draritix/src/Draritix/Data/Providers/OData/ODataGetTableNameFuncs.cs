using System.Globalization;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Hook functions provided by an OData v2 service to generate a suitable name for tables for a keyset.
/// </summary>
public class ODataGetTableNameFuncs
{
    /// <summary>
    /// The last two arguments of every name hook are the navigation property and the binding path.
    /// Only the binding overload of GetTableName fills the path. Only that overload and the
    /// entity-type overload fill the navigation property.
    /// </summary>
    private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntitySet?, IEdmNavigationProperty?, string?, ODataGetTableNameOutput> _getTableNameFromEntitySet;
    private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntityType, IEdmNavigationProperty?, string?, ODataGetTableNameOutput> _getTableNameFromEntityType;
    private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmSingleton, IEdmNavigationProperty?, string?, ODataGetTableNameOutput> _getTableNameFromSingleton;
    private readonly Func<GlobalState, ExecutionOptions, TextInfo, EdmEntityNavigation[], IEdmNavigationProperty?, string?, ODataGetTableNameOutput> _getTableNameFromEntityNavigation;
    /// <summary>
    /// Property hooks get the table name as their third argument, where the name hooks get a
    /// TextInfo.
    /// </summary>
    private readonly Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty?, bool> _shouldEnumerateProperty;
    private readonly Func<GlobalState, ExecutionOptions, string, string, IEdmProperty, IEdmProperty?, string> _getFieldLabelSingular;

    /// <summary>
    /// Initializes a new instance of the <see cref="ODataGetTableNameFuncs"/> object.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="getTableNameFromEntitySet">Function to generate a suitable name for tables constructed from an entity set.</param>
    /// <param name="getTableNameFromEntityType">Function to generate a suitable name for tables constructed from an entity type.</param>
    /// <param name="getTableNameFromSingleton">Function to generate a suitable name for tables constructed from a singleton.</param>
    /// <param name="getTableNameFromEntityNavigation">Function to generate a suitable name for tables constructed from an entity navigation.</param>
    /// <param name="shouldEnumerateProperty">Determine whether the property should be enumerated.</param>
    /// <param name="getFieldLabelSingular">Retrieves a field label in singular.</param>
    /// <param name="flattenSingleValuedNavigationProperties">Should simple nested entity object with single values not result in separate table, but add to the level above?</param>
    /// <param name="foreignKeyColumnNameOverride">Override for the user-identifiable key column in a parent table; null, by default, for system generated.</param>
    public ODataGetTableNameFuncs(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntitySet?, IEdmNavigationProperty?, string?, ODataGetTableNameOutput> getTableNameFromEntitySet,
        Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntityType, IEdmNavigationProperty?, string?, ODataGetTableNameOutput>  getTableNameFromEntityType, 
        Func<GlobalState, ExecutionOptions, TextInfo, IEdmSingleton, IEdmNavigationProperty?, string?, ODataGetTableNameOutput>  getTableNameFromSingleton, 
        Func<GlobalState, ExecutionOptions, TextInfo, EdmEntityNavigation[], IEdmNavigationProperty?, string?, ODataGetTableNameOutput>  getTableNameFromEntityNavigation, 
        Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty?, bool> shouldEnumerateProperty, 
        Func<GlobalState, ExecutionOptions, string, string, IEdmProperty, IEdmProperty?, string> getFieldLabelSingular,
        bool flattenSingleValuedNavigationProperties = true, 
        Func<string, string, string>? foreignKeyColumnNameOverride = null)
    {
        // owner and executionOptions are not kept; each hook gets them again on every call. No
        // hook is checked for null here, so a null delegate fails with NullReferenceException only
        // when its method is first called.
        ForeignKeyColumnNameOverride = foreignKeyColumnNameOverride;
        
        _getTableNameFromEntityType = getTableNameFromEntityType;
        _getTableNameFromSingleton = getTableNameFromSingleton;
        _getTableNameFromEntityNavigation = getTableNameFromEntityNavigation;
        _getTableNameFromEntitySet = getTableNameFromEntitySet;
        _shouldEnumerateProperty = shouldEnumerateProperty;
        _getFieldLabelSingular = getFieldLabelSingular;
        // Defaults to true, so single-valued navigation properties are flattened unless the caller
        // passes false.
        FlattenSingleValuedNavigationProperties = flattenSingleValuedNavigationProperties;
    }
    
    /// <summary>
    /// Instructs whether to make a table of a simple nested object embedded within the parent or not;
    /// just flatten to a single Cartesian table where 1:1, also for nested data.
    /// </summary>
    public bool FlattenSingleValuedNavigationProperties { get; }

    /// <summary>
    /// Function to supply an override for the keys of a parent table.
    /// When set, this overrules the automatic generated key from the table and column name.
    ///
    /// Columns are simple names.
    /// </summary>
    public Func<string, string, string>? ForeignKeyColumnNameOverride { get; }

    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="edmEntitySet"/>.
    /// </summary>
    public ODataGetTableNameOutput? GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmEntitySet edmEntitySet)
    {
        // A top-level entity set has no navigation property or path, so both are null. The hook's
        // entity-set parameter is nullable, but this method never passes null for it.
        return _getTableNameFromEntitySet(owner, executionOptions, textInfo, edmEntitySet, null, null);
    }

    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="edmEntityType"/>.
    /// </summary>
    public ODataGetTableNameOutput? GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmEntityType edmEntityType, 
        IEdmNavigationProperty? edmNavigationProperty)
    {
        // The navigation property may be null here; the path always is.
        return _getTableNameFromEntityType(owner, executionOptions, textInfo, edmEntityType, edmNavigationProperty, null);
    }
    
    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="edmSingleton"/>.
    /// </summary>
    public ODataGetTableNameOutput? GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmSingleton edmSingleton)
    {
        return _getTableNameFromSingleton(owner, executionOptions, textInfo, edmSingleton, null, null);
    }
    
    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="parentsIncludingSelf"/>.
    /// </summary>
    public ODataGetTableNameOutput? GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        EdmEntityNavigation[] parentsIncludingSelf)
    {
        // The array is handed over as is, not copied, so a hook that changes it changes the
        // caller's array.
        return _getTableNameFromEntityNavigation(owner, executionOptions, textInfo, parentsIncludingSelf, null, null);
    }
    
    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="edmNavigationPropertyBinding"/> in <paramref name="parentsIncludingSelf"/>.
    /// </summary>
    public ODataGetTableNameOutput GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        // Parent navigation property, simple or collection
        EdmEntityNavigation[] parentsIncludingSelf,
        // When set, the edm navigation property which is sure to be a collection. Normal navigation links use null.
        IEdmNavigationPropertyBinding edmNavigationPropertyBinding
        // NavigationPropertyBinding can have the path 'Parent/Child1(123)/Child2'
    )
    {
        // Path?.Path yields null when the binding has no path, so the hook must accept a null path
        // here too. The path is passed unparsed, with any key segments it contains.
        return _getTableNameFromEntityNavigation(owner, executionOptions, textInfo, parentsIncludingSelf,
            edmNavigationPropertyBinding.NavigationProperty, edmNavigationPropertyBinding.Path?.Path);
    }
    
    /// <summary>
    /// Returns the properly cased table name for the specific <paramref name="edmNavigationProperty"/> in <paramref name="parentsIncludingSelf"/>.
    /// </summary>
    public ODataGetTableNameOutput GetTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        // Parent navigation property, simple or collection
        EdmEntityNavigation[] parentsIncludingSelf,
        // When set, the edm navigation property which is sure to be a collection. Normal navigation links use null.
        IEdmNavigationProperty edmNavigationProperty
    )
    {
        // Calls the same hook as the binding overload but with a null path. A hook cannot tell
        // this call apart from a binding that has no path.
        return _getTableNameFromEntityNavigation(owner, executionOptions, textInfo, parentsIncludingSelf,
            edmNavigationProperty, null);
    }

    /// <summary>
    /// Determine whether the property should be enumerated.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="tableName">Table name to query. String. Mandatory parameter.</param>
    /// <param name="edmProperty">EDM property definition.</param>
    /// <param name="parentEdmProperty">Optional parent EDM property definition.</param>
    /// <returns>Whether to enumerate this EDM property in the result.</returns>
    public bool ShouldEnumerateProperty(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string tableName,
        IEdmProperty edmProperty,
        IEdmProperty? parentEdmProperty
    )
    {
        // Pure forwarding; the rule for which properties appear lives entirely in the supplied
        // hook.
        return
            _shouldEnumerateProperty(owner, executionOptions, tableName, edmProperty, parentEdmProperty);
    }
    
    /// <summary>
    /// Retrieves a field label in singular.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="tableName">Table name to query. String. Mandatory parameter.</param>
    /// <param name="name">As determined by the service.</param>
    /// <param name="edmProperty">EDM property definition.</param>
    /// <param name="parentEdmProperty">Optional parent EDM property definition.</param>
    /// <returns>Field label in singular.</returns>
    public string GetFieldLabelSingular(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string tableName,
        string name,
        IEdmProperty edmProperty,
        IEdmProperty? parentEdmProperty
    )
    {
        // name passes through unchanged; the hook alone decides the label, including any singular
        // form.
        return
            _getFieldLabelSingular(owner, executionOptions, tableName, name, edmProperty, parentEdmProperty);
    }
}
