/*
 * Routes OData naming decisions to delegates supplied at construction, so the naming rules can
 * change without touching callers. Each GetTableName overload picks the delegate that matches its
 * model element (entity set, entity type, singleton or navigation chain) and fills the navigation
 * property and path arguments, using null where that overload has none. ShouldEnumerateProperty
 * and GetFieldLabelSingular pass their arguments straight through. Only the delegates are kept;
 * owner, options and text info travel with every call.
 */
using System;
using System.Globalization;
using Draritix.Basics;
using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Holds one delegate per decision; every public method is a thin forwarder, so the real naming and
/// filtering rules live in whatever functions the creator passes in.
/// </summary>
public class ODataGetTableNameFuncs
{
/// <summary>
/// In each table-name delegate the last two parameters are the navigation property and the binding
/// path text; only the binding overload of GetTableName ever passes a non-null path.
/// </summary>
private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntitySet, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntitySet;
private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntityType, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityType;
private readonly Func<GlobalState, ExecutionOptions, TextInfo, IEdmSingleton, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromSingleton;
private readonly Func<GlobalState, ExecutionOptions, TextInfo, EdmEntityNavigation[], IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityNavigation;
/// <summary>
/// Takes the table name, the property and its parent property and returns whether that property
/// should be listed.
/// </summary>
private readonly Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty, bool> shouldEnumerateProperty;
private readonly Func<GlobalState, ExecutionOptions, string, string, IEdmProperty, IEdmProperty, string> getFieldLabelSingular;

/// <summary>
/// Delegates are stored exactly as given, with no null check, so a null delegate fails only when
/// the method that invokes it is called.
/// </summary>
public ODataGetTableNameFuncs( GlobalState                                                                                                             owner
                             , ExecutionOptions                                                                                                        executionOptions
                             , Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntitySet, IEdmNavigationProperty, string, ODataGetTableNameOutput>  getTableNameFromEntitySet
                             , Func<GlobalState, ExecutionOptions, TextInfo, IEdmEntityType, IEdmNavigationProperty, string, ODataGetTableNameOutput>  getTableNameFromEntityType
                             , Func<GlobalState, ExecutionOptions, TextInfo, IEdmSingleton, IEdmNavigationProperty, string, ODataGetTableNameOutput>    getTableNameFromSingleton
                             , Func<GlobalState, ExecutionOptions, TextInfo, EdmEntityNavigation[], IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityNavigation
                             , Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty, bool>                                           shouldEnumerateProperty
                             , Func<GlobalState, ExecutionOptions, string, string, IEdmProperty, IEdmProperty, string>                                 getFieldLabelSingular
                             )

{
    this.getTableNameFromEntitySet = getTableNameFromEntitySet;
    this.getTableNameFromEntityType = getTableNameFromEntityType;
    this.getTableNameFromSingleton = getTableNameFromSingleton;
    this.getTableNameFromEntityNavigation = getTableNameFromEntityNavigation;
    this.shouldEnumerateProperty = shouldEnumerateProperty;
    this.getFieldLabelSingular = getFieldLabelSingular;
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , IEdmEntitySet edmEntitySet
                                           )
{
    // An entity set is reached without navigation, so both the navigation property and the path
    // are passed as null.
    return getTableNameFromEntitySet(
        owner
      , executionOptions
      , textInfo
      , edmEntitySet
      , null
      , null
    );
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , IEdmEntityType edmEntityType
                                           , IEdmNavigationProperty edmNavigationProperty
                                           )
{
    // The navigation property that led to this entity type is forwarded so the delegate can name
    // the type from that context; the path stays null.
    return getTableNameFromEntityType(
        owner
      , executionOptions
      , textInfo
      , edmEntityType
      , edmNavigationProperty
      , null
    );
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , IEdmSingleton edmSingleton
                                           )
{
    // Like the entity set case, a singleton is named with no navigation property and no path.
    return getTableNameFromSingleton(
        owner
      , executionOptions
      , textInfo
      , edmSingleton
      , null
      , null
    );
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , EdmEntityNavigation[] parentsIncludingSelf
                                           )
{
    // No final navigation hop is given, so the delegate has only parentsIncludingSelf to work
    // from.
    return getTableNameFromEntityNavigation(
        owner
      , executionOptions
      , textInfo
      , parentsIncludingSelf
      , null
      , null
    );
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , EdmEntityNavigation[] parentsIncludingSelf
                                           , IEdmNavigationPropertyBinding edmNavigationPropertyBinding
                                           )
{
    // Unwraps the binding into its navigation property and path text. Path?.Path yields null when
    // the binding has no path, while a null binding throws before the delegate runs. Example: a
    // binding whose Path.Path is "Orders/Items" passes that string as the last argument.
    return getTableNameFromEntityNavigation(
        owner
      , executionOptions
      , textInfo
      , parentsIncludingSelf
      , edmNavigationPropertyBinding.NavigationProperty
      , edmNavigationPropertyBinding.Path?.Path
    );
}

public ODataGetTableNameOutput GetTableName( GlobalState   owner
                                           , ExecutionOptions executionOptions
                                           , TextInfo      textInfo
                                           , EdmEntityNavigation[] parentsIncludingSelf
                                           , IEdmNavigationProperty edmNavigationProperty
                                           )
{
    // Uses the same delegate as the binding overload, but the navigation property is given
    // directly and there is no path to pass.
    return getTableNameFromEntityNavigation(
        owner
      , executionOptions
      , textInfo
      , parentsIncludingSelf
      , edmNavigationProperty
      , null
    );
}

public bool ShouldEnumerateProperty( GlobalState       owner
                                   , ExecutionOptions   executionOptions
                                   , string          tableName
                                   , IEdmProperty    edmProperty
                                   , IEdmProperty?   parentEdmProperty
                                   )
{
    // Forwarded unchanged; parentEdmProperty may be null, as its nullable type allows.
    return shouldEnumerateProperty(
        owner
      , executionOptions
      , tableName
      , edmProperty
      , parentEdmProperty
    );
}

public string GetFieldLabelSingular( GlobalState       owner
                                   , ExecutionOptions   executionOptions
                                   , string          tableName
                                   , string          name
                                   , IEdmProperty    edmProperty
                                   , IEdmProperty?   parentEdmProperty
                                   )
{
    // The label comes entirely from the delegate, which also receives the table name and the
    // parent property so it can tell apart fields that share a name.
    return getFieldLabelSingular(
        owner
      , executionOptions
      , tableName
      , name
      , edmProperty
      , parentEdmProperty
    );
}
}
