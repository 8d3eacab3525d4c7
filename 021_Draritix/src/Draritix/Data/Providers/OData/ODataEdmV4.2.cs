/*
 * Turns an OData version 4 entity data model into a stream of table descriptions
 * (EdmEntityInformation), each with its columns, a path segment and, for navigation targets, the
 * parameters that path needs. EnumerateEntitySet and EnumerateSingleton are the entry points. Each
 * first yields the description of its own entity type, then, if asked, hands a chain of parent
 * navigation steps and the current path to EnumerateNavigationPropertyBindings or
 * EnumerateNavigationProperties, which add one description per reachable entity type.
 * EnumerateNavigationProperties and EnumerateNavigationPropertiesFromParent call themselves one
 * level deeper each time and stop at depth 3. All of them are lazy iterators, so nothing runs
 * until the caller enumerates the result.
 */
namespace Draritix.Data.Providers.OData;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using Draritix.Basics;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Microsoft.OData.Edm.Vocabularies;
using Microsoft.OData.Edm.Vocabularies.V1;


/// <summary>
/// Exposes OData Entity data model of version 4 or higher
/// </summary>
public static partial class ODataEdmV4
{
    /// <summary>
    /// <para type="description">Enumerates an entity set from a Entity Data Model.</para>
    /// </summary>
    /// <param name="owner">Owner of this object context.</param>
    /// <param name="executionOptions">Execution options to perform.</param>
    /// <param name="textInfo">Convention for text operations using culture.</param>
    /// <param name="model">Entity Data Model</param>
    /// <param name="edmEntitySet">Entity set to enumerate.</param>
    /// <param name="getTableNameFuncs">Set of functions to generate and filter table names.</param>
    /// <param name="enumerateNavigationPropertyBindings">If <c>true</c> attempt to enumerate all navigation properties of
    /// the collection, also over multiple levels (max 3).</param>
    /// <param name="enumerateNavigationProperties">If <c>true</c> attempt to enumerate all navigation properties of
    /// the collection, also over multiple levels (max 3).</param>
    /// <param name="maxDepth">Maximum depth of enumerating hierarchical structures.</param>
    /// <returns><c>EdmEntityInformation</c>Information about the entity, incl. owned columns.</returns>
    public static IEnumerable<EdmEntityInformation> EnumerateEntitySet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        IEdmEntitySet edmEntitySet,
        ODataGetTableNameFuncs getTableNameFuncs,
        bool enumerateNavigationPropertyBindings,
        bool enumerateNavigationProperties,
        int maxDepth)
    {
        // The method is an iterator, so this trace, the lookups below and the possible exception
        // only happen on the caller's first MoveNext, not when EnumerateEntitySet is called.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Enumerating entity set '" + edmEntitySet.Name + "'.",
            "itgenoev005");

        // The entity type is fetched before the table name filter runs, but it is only checked for
        // null once the filter has accepted the set.
        IEdmEntityType edmEntityType = ODataEdmV4.GetEntityType(edmEntitySet);

        ODataGetTableNameOutput getTableNameOutput = getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, edmEntitySet);

        // When the table name functions reject the entity set, the sequence is empty and no
        // navigation bindings or properties of the set are visited either.
        if (getTableNameOutput.Use)
        {
            string? tableName = getTableNameOutput.Name;
            string? dbPrimaryKeyColumnName = null;
            string? dbCurrentlyPresentColumnName = null;

            if (edmEntityType != null)
            {

                // Only the first key property is taken, so for a composite key such as (OrderId,
                // LineNo) the key column name is "OrderId"; a type without a key gives null.
                string? edmKeyColumnName = edmEntityType.Key()?.FirstOrDefault()?.Name;
                // The same counter is passed by reference to every AddColumns call below, so the
                // column positions run on across all properties of the type instead of restarting
                // for each one.
                int columnPosition = 0;

                // Prefers the set's own path and falls back to its name, so a set "Customers" with
                // no path gets the folder "Customers". The same rule is repeated further down for
                // the navigation path.
                var folder =
                    string.IsNullOrEmpty(edmEntitySet.Path?.Path)
                        ? edmEntitySet.Name
                        : edmEntitySet.Path.Path;

                var edmProperties = edmEntityType.Properties();
                var columns = new DatabaseColumnDefinitionCollection(edmProperties.Count());

                foreach (var edmProperty in edmProperties)
                {
                    // Every structural property is turned into one or more column definitions
                    // named under the table name, starting at nesting depth 0 and limited by
                    // maxDepth.
                    ODataEdmV4.AddColumns(
                        owner, executionOptions, columns,
                        edmProperty,
                        null, tableName,
                        null, null,
                        false,
                        ref columnPosition,
                        0, maxDepth,
                        getTableNameFuncs);
                }

                // Stays empty when single-valued navigation properties are flattened, so the
                // resulting entity then has an empty CollectionNavigations list rather than null.
                var collectionNavigations = new List<EdmEntityCollectionNavigation>();

                if (!getTableNameFuncs.FlattenSingleValuedNavigationProperties)
                {
                    // Receives the column collection just built together with the table name, so
                    // collection navigation data for the type is placed into these same columns
                    // before the entity information is created from them.
                    Populate_CollectionNavigations(
                        owner,
                        executionOptions,
                        edmEntityType,
                        columns,
                        tableName,
                        getTableNameFuncs);

                    // The collection navigations are computed from the entity type and the table
                    // name functions alone, independent of the columns.
                    collectionNavigations
                        .AddRange(EnumerateCollectionNavigations(
                            edmEntityType,
                            getTableNameFuncs));
                }

                // The read-only flag is worked out from the model and the entity type; it is the
                // only model-level check made before the description is built.
                TestForReadonly(model, edmEntityType, out var isReadOnly);

                // Entity sets are reported as kind "table" without parameters. The last three
                // arguments are true here, while singletons and all navigation targets pass false
                // for them.
                var edmEntityContainer =
                        new EdmEntityInformation(
                                tableName,
                                folder,
                                edmKeyColumnName,
                                "table",
                                columns,
                                null, // Parameters
                                dbPrimaryKeyColumnName,
                                dbCurrentlyPresentColumnName,
                                isReadOnly,
                                true,
                                true,
                                true)
                {
                    CollectionNavigations =
                        collectionNavigations
                };

                // The set's own description is yielded before any navigation target, so a consumer
                // always sees the parent entity first.
                yield return
                    edmEntityContainer;
            }
            else
            {
                // Thrown only for an accepted entity set whose entity type is missing; because
                // this ends the iterator, the navigation code below always works with a non-null
                // entity type.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoev027",
                    "Missing entity type of entity set.");
            }

            // The navigation chain starts with the entity set itself; each deeper level in
            // EnumerateNavigationProperties appends one step to a new array built from this one.
            EdmEntityNavigation[] parents = [EdmEntityNavigation.FromEdmEntitySet(edmEntitySet)];
            // Same value as the folder above, so every navigation path starts with the set's path
            // or name.
            string path = string.IsNullOrEmpty(edmEntitySet.Path?.Path) ? edmEntitySet.Name : edmEntitySet.Path.Path;

            if (enumerateNavigationPropertyBindings)
            {
                var navigationPropertyBindings = edmEntitySet.NavigationPropertyBindings;

                // A set without binding information yields nothing more from this branch, but
                // navigation properties can still be enumerated below.
                if (navigationPropertyBindings != null)
                {
                    var entityInformations =
                        EnumerateNavigationPropertyBindings(
                            owner,
                            executionOptions,
                            textInfo,
                            model,
                            getTableNameFuncs,
                            parents,
                            edmEntityType,
                            path,
                            navigationPropertyBindings,
                            maxDepth);

                    foreach (var entityInformation in entityInformations)
                    {
                        yield return
                            entityInformation;
                    }
                }
            }

            if (enumerateNavigationProperties)
            {
                // Starts the recursive walk at depth 0 with no inherited parameters; the walk
                // itself stops after three levels whatever maxDepth says.
                var entityInformations =
                    EnumerateNavigationProperties(
                        owner,
                        executionOptions,
                        textInfo,
                        model,
                        getTableNameFuncs,
                        parents,
                        edmEntityType,
                        path,
                        null, // Parameters
                        edmEntityType.NavigationProperties(),
                        0,
                        maxDepth);

                foreach (var entityInformation in entityInformations)
                {
                    yield return
                        entityInformation;
                }
            }
        }
    }


    /// <summary>
    /// <para type="description">Enumerates entity sets from a Entity Data Model for the given navigation property.</para>
    /// </summary>
    /// <param name="owner">Owner of this object context.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="textInfo">Convention for text operations using culture.</param>
    /// <param name="model">Entity Data Model</param>
    /// <param name="parents">Parent navigation properties.</param>
    /// <param name="entityType">Parent entity.</param>
    /// <param name="path">Actual path in which parent entity is found.</param>
    /// <param name="navigationPropertyBindings">Select from.</param>
    /// <param name="getTableNameFuncs">Set of functions to generate and filter table names.</param>
    /// <param name="maxDepth">Maximum depth of enumerating hierarchical structures.</param>
    /// <returns><c>EdmEntityInformation</c>Information about the entity, incl. owned columns.</returns>
    private static IEnumerable<EdmEntityInformation> EnumerateNavigationPropertyBindings(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        ODataGetTableNameFuncs getTableNameFuncs,
        EdmEntityNavigation[] parents,
        IEdmEntityType entityType,
        string path,
        IEnumerable<IEdmNavigationPropertyBinding> navigationPropertyBindings,
        int maxDepth)
    {
        // Each binding yields at most one description; bindings are not followed any further,
        // unlike navigation properties.
        foreach (var navigationPropertyBinding in navigationPropertyBindings)
        {
            // Written once per binding, naming the parent entity rather than the binding.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Enumerating navigation property bindings from entity '{entityType.Name}'.",
                "itgenoev006");

            // Bindings whose target cannot be resolved to an entity type are silently skipped.
            var navigationEntityType = navigationPropertyBinding.NavigationProperty.ToEntityType();

            if (navigationEntityType!=null)
            {
                string? edmKeyColumnName = navigationEntityType.Key()?.FirstOrDefault()?.Name;
                int columnPosition = 0;

                // The table name functions see the whole parent chain and the binding, so they can
                // name or drop each target separately; a dropped target yields nothing.
                var tableName = getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, parents, navigationPropertyBinding);

                if (tableName.Use)
                {
                    var tableParameter = tableName.Name;
                    string? dbPrimaryKeyColumnName = null;
                    string? dbCurrentlyPresentColumnName = null;

                    // Builds the request path as parent path, then one "{key}/" segment per parent
                    // key, then the binding path. For path "Customers", key "Id" and navigation
                    // property "Orders" the result is "Customers/{Id}/Orders/".
                    var stringBuilder = new StringBuilder(256);

                    // A trailing slash is added only when missing, so both "Customers" and
                    // "Customers/" lead to "Customers/".
                    if (!string.IsNullOrEmpty(path))
                    {
                        stringBuilder.Append(path);

                        if (!path.EndsWith("/"))
                            stringBuilder.Append("/");
                    }

                    // The parameter list holds one entry per parent key, in the same order as the
                    // placeholders written into the path.
                    var parameters = new TableFunctionParameterList();

                    // Placeholders use the bare key name here, unlike
                    // EnumerateNavigationProperties, which prefixes the entity type name.
                    foreach (var parentKey in entityType.Key())
                    {
                        stringBuilder.Append("{");
                        stringBuilder.Append(parentKey.Name);
                        stringBuilder.Append("}");
                        stringBuilder.Append("/");

                        // This overload is called only for its out values; the OData type name,
                        // data type and nullability of the key decide the parameter's type below.
                        ODataEdmV4.AddColumns(owner, executionOptions, tableParameter, parentKey.Name, parentKey.Type, out _, out var odataTypeName, out var dataType, out var isNullable, out _, out _, out _);

                        // The key type is mapped to a database type name, and a parameter is
                        // marked as required exactly when the key type is not nullable.
                        parameters.Add(
                            new TableFunctionParameter(
                                owner, executionOptions, parentKey.Name,
                                ODataEdmV4.ConvertOdataTypeToDbDataTypeName(owner, executionOptions, parentKey.Name, odataTypeName),
                                dataType,
                                !isNullable,
                                null,
                                null,
                                null,
                                null,
                                null,
                                false));
                    }

                    // An explicit binding path wins; otherwise the navigation property name is
                    // used as the last segment, both followed by a slash.
                    if (!string.IsNullOrEmpty(navigationPropertyBinding.Path?.Path))
                    {
                        stringBuilder.Append(navigationPropertyBinding.Path.Path);
                        stringBuilder.Append("/");
                    }
                    else
                    {
                        stringBuilder.Append(navigationPropertyBinding.NavigationProperty.Name);
                        stringBuilder.Append("/");
                    }

                    var edmPath = stringBuilder.ToString();

                    // The target's columns are named under the target's table name and numbered
                    // from 0, independently of the parent's columns.
                    var edmProperties = navigationEntityType.Properties();
                    var columns = new DatabaseColumnDefinitionCollection(edmProperties.Count());

                    foreach (var edmProperty in edmProperties)
                    {
                        ODataEdmV4.AddColumns(
                            owner, executionOptions, columns,
                            edmProperty,
                            null, tableParameter,
                            null, null,
                            false,
                            ref columnPosition,
                            0, maxDepth,
                            getTableNameFuncs);
                    }

                    TestForReadonly(model, navigationEntityType, out var isReadOnly);

                    // Reported as kind "tablefunction" because the path contains key placeholders
                    // that must be filled from the parameters.
                    var edmEntityContainer =
                        new EdmEntityInformation(
                                tableParameter,
                                edmPath,
                                edmKeyColumnName,
                                "tablefunction",
                                columns,
                                parameters,
                                dbPrimaryKeyColumnName,
                                dbCurrentlyPresentColumnName,
                                isReadOnly,
                                false,
                                false,
                                false);

                    yield return edmEntityContainer;
                }
            }
        }
    }


    /// <summary>
    /// <para type="description">Enumerates entity sets from a Entity Data Model for the given navigation property.</para>
    /// </summary>
    /// <param name="owner">Owner of this object context.</param>
    /// <param name="executionOptions">Execution options to perform.</param>
    /// <param name="textInfo">Convention for text operations using culture.</param>
    /// <param name="model">Entity Data Model</param>
    /// <param name="parents">Parent navigation properties.</param>
    /// <param name="entityType">Parent entity.</param>
    /// <param name="path">Actual path in which parent entity is found.</param>
    /// <param name="parentParameters">Currently passed parameters.</param>
    /// <param name="navigationProperties">Navigation properties to enumerate to.</param>
    /// <param name="getTableNameFuncs">Set of functions to generate and filter table names.</param>
    /// <param name="depth">Current depth</param>
    /// <param name="maxDepth">Maximum depth of enumerating hierarchical structures.</param>
    /// <returns><c>EdmEntityInformation</c>Information about the entity, incl. owned columns.</returns>
    private static IEnumerable<EdmEntityInformation> EnumerateNavigationProperties(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        ODataGetTableNameFuncs getTableNameFuncs,
        EdmEntityNavigation[] parents,
        IEdmEntityType entityType,
        string path,
        TableFunctionParameterList? parentParameters,
        IEnumerable<IEdmNavigationProperty> navigationProperties,
        int depth,
        int maxDepth)
    {
        // The limit of three levels is fixed here, so depths 0, 1 and 2 are produced; maxDepth
        // only limits nesting inside AddColumns. This bound also stops cycles such as
        // self-referencing navigation properties.
        if (depth<3)
        {
            foreach (var navigationProperty in navigationProperties)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Enumerating navigation property '{navigationProperty.Name}' from entity '{entityType.Name}'.",
                    "itgenoev007");

                // Navigation properties whose target is not an entity type are skipped along with
                // their whole subtree.
                var parameterEntityType = navigationProperty.ToEntityType();

                if (parameterEntityType != null)
                {
                    string? edmKeyColumnName = parameterEntityType.Key()?.FirstOrDefault()?.Name;
                    int columnPosition = 0;

                    // When the table name functions reject a navigation property, its target and
                    // everything beneath it are left out.
                    var tableName = getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, parents, navigationProperty);

                    if (tableName.Use)
                    {
                        var tableParameter = tableName.Name;
                        string? dbPrimaryKeyColumnName = null;
                        string? dbCurrentlyPresentColumnName = null;

                        var stringBuilder = new StringBuilder(256);

                        if (!string.IsNullOrEmpty(path))
                        {
                            stringBuilder.Append(path);

                            if (!path.EndsWith("/"))
                                stringBuilder.Append("/");
                        }

                        // A new list is created from the parent's parameters, so this level's keys
                        // are added to the new list and not to parentParameters, and each child
                        // keeps the parameters of all levels above it.
                        var parameters =
                            parentParameters != null
                                ? new TableFunctionParameterList(owner, executionOptions, parentParameters)
                                : new TableFunctionParameterList();

                        foreach (var parentKey in entityType.Key())
                        {
                            // Parameter names combine type and key name, for example "Customer"
                            // and "Id" give "CustomerId", so keys of different entity types along
                            // the path do not clash.
                            var parameterName = entityType.Name + parentKey.Name;

                            // A type met again at a deeper level, such as a self-referencing
                            // navigation property, also carries the depth in its parameter name.
                            if (path?.Contains("{" + parameterName + "}") == true)
                                parameterName = entityType.Name + depth.ToString(CultureInfo.InvariantCulture) + parentKey.Name;

                            // Each key becomes a "{name}/" segment. For an Employee with key "Id"
                            // and a self-reference "Manager" starting at "Employees", depth 0
                            // gives "Employees/{EmployeeId}/Manager/" and depth 1 gives
                            // "Employees/{EmployeeId}/Manager/{Employee1Id}/Manager/".
                            stringBuilder.Append("{");
                            stringBuilder.Append(parameterName);
                            stringBuilder.Append("}");
                            stringBuilder.Append("/");

                            // Called only for its out values, which give the type of the parameter
                            // built under the adjusted name.
                            ODataEdmV4.AddColumns(owner, executionOptions, tableParameter, parameterName, parentKey.Type, out _, out var odataTypeName, out var dataType, out var isNullable, out _, out _, out _);

                            parameters.Add(
                                new TableFunctionParameter(
                                    owner, executionOptions, parameterName,
                                    ODataEdmV4.ConvertOdataTypeToDbDataTypeName(owner, executionOptions, parameterName, odataTypeName),
                                    dataType,
                                    !isNullable,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    false));
                        }

                        // Unlike bindings, only the navigation property name is appended here,
                        // never a binding path.
                        stringBuilder.Append(navigationProperty.Name);
                        stringBuilder.Append("/");

                        var edmPath = stringBuilder.ToString();

                        // Columns come from the navigation target's type and are numbered from 0
                        // under the target's table name.
                        var edmProperties = parameterEntityType.Properties();
                        var columns = new DatabaseColumnDefinitionCollection(edmProperties.Count());

                        foreach (var edmProperty in edmProperties)
                        {
                            ODataEdmV4.AddColumns(
                                owner, executionOptions, columns,
                                edmProperty,
                                null, tableParameter,
                                null, null,
                                false,
                                ref columnPosition,
                                0, maxDepth,
                                getTableNameFuncs);
                        }

                        TestForReadonly(model, parameterEntityType, out var isReadOnly);

                        // Every navigation target is a "tablefunction" carrying the accumulated
                        // parameters, matching the placeholders in edmPath.
                        var edmEntityContainer =
                            new EdmEntityInformation(
                                    tableParameter,
                                    edmPath,
                                    edmKeyColumnName,
                                    "tablefunction",
                                    columns,
                                    parameters,
                                    dbPrimaryKeyColumnName,
                                    dbCurrentlyPresentColumnName,
                                    isReadOnly,
                                    false,
                                    false,
                                    false);

                        // The entity is yielded before its children, so the sequence is
                        // depth-first with every parent before its descendants.
                        yield return edmEntityContainer;

                        // The next step in the chain is named by the partner navigation path when
                        // there is one, otherwise by the navigation property's own name.
                        EdmEntityNavigation[] childParents =
                            [.. parents, EdmEntityNavigation.FromEdmEntityType(parameterEntityType, navigationProperty.GetPartnerPath()?.Path ?? navigationProperty.Name)];

                        // Recurses into the target's navigation properties, passing the path with
                        // this level's placeholders and the grown parameter list so deeper levels
                        // can reuse and extend both.
                        var entityInformations =
                            EnumerateNavigationProperties(
                                owner,
                                executionOptions,
                                textInfo,
                                model,
                                getTableNameFuncs,
                                childParents,
                                parameterEntityType,
                                edmPath,
                                parameters,
                                parameterEntityType.NavigationProperties(),
                                depth + 1,
                                maxDepth);

                        foreach (var entityInformation in entityInformations)
                        {
                            yield return
                                entityInformation;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// <para type="description">Enumerates entity sets from a Entity Data Model for the given navigation property.</para>
    /// </summary>
    /// <param name="owner">Owner of this object context.</param>
    /// <param name="executionOptions">Execution options to perform.</param>
    /// <param name="textInfo">Convention for text operations using culture.</param>
    /// <param name="model">Entity Data Model</param>
    /// <param name="parents">Parent navigation properties.</param>
    /// <param name="parentNavigationProperty">The parent navigation property</param>
    /// <param name="parentNavigationPath">Path leading to included navigation properties and children.</param>
    /// <param name="parentName">The name of the parent, an entity name or navigation property name.</param>
    /// <param name="parameters">Currently passed parameters.</param>
    /// <param name="getTableNameFuncs">Set of functions to generate and filter table names.</param>
    /// <param name="depth">Current depth of enumeration of entities.</param>
    /// <param name="maxDepth">Maximum depth of enumerating hierarchical structures.</param>
    /// <returns><c>EdmEntityInformation</c>Information about the entity, incl. owned columns.</returns>
    private static IEnumerable<EdmEntityInformation> EnumerateNavigationPropertiesFromParent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        EdmEntityNavigation[] parents,
        IEdmNavigationProperty parentNavigationProperty,
        string? parentNavigationPath,
        string parentName,
        ParameterList? parameters,
        ODataGetTableNameFuncs getTableNameFuncs,
        int depth,
        int maxDepth)
    {
        // The same fixed three-level limit as in EnumerateNavigationProperties; maxDepth is only
        // passed on to AddColumns.
        if (depth<3)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Enumerating navigation properties from parent '" + parentName + "'.",
                "itgenoev008");

            // The entity type is taken from the parent navigation property and is used below
            // without a null check.
            var entityType = parentNavigationProperty.ToEntityType();
            var path = parentNavigationPath;

            // The name "me" in any casing is rewritten letter by letter, so "me" becomes "my" and
            // "Me" becomes "My", before it is used as the prefix of every child name.
            if (string.Equals(parentName, "me", StringComparison.OrdinalIgnoreCase))
            {
                parentName = parentName.Replace("e", "y").Replace("E", "Y");
            }

            // The prefix builds up over the recursion: each child is named prefix plus its table
            // name and passes that name on, so names grow as "my" + "Messages" + "Attachments".
            var prefix = parentName;

            // The child chain is built once for this parent, and all navigation properties of the
            // entity type share it.
            EdmEntityNavigation[] childParents =
                [.. parents, EdmEntityNavigation.FromEdmEntityType(entityType, parentNavigationProperty.GetPartnerPath()?.Path ?? parentNavigationProperty.Name)];

            foreach (var edmNavigationProperty in entityType.NavigationProperties())
            {
                var exposableEntityType = edmNavigationProperty.ToEntityType();

                if (exposableEntityType != null)
                {
                    string? edmKeyColumnName = exposableEntityType.Key()?.FirstOrDefault()?.Name;
                    int columnPosition = 0;

                    // This overload gets the parent entity type and the navigation property
                    // instead of the full parent chain.
                    var tableName = getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, entityType, edmNavigationProperty);

                    if (tableName.Use)
                    {
                        var tableParameter = tableName.Name;

                        // For a prefix "my" and a table name "Messages" the resulting name is
                        // "myMessages"; it is used both as the entity name and as the prefix for
                        // column names.
                        string name =
                                prefix
                                + tableParameter;

                        string? dbPrimaryKeyColumnName = null;
                        string? dbCurrentlyPresentColumnName = null;

                        var stringBuilder = new StringBuilder(256);

                        // No slash is added here, so the path is expected to end in a slash
                        // already; the recursive call passes edmPath, which always does.
                        if (!string.IsNullOrEmpty(path))
                        {
                            stringBuilder.Append(path);
                        }

                        // No key placeholders are inserted, so the result is a plain "table"
                        // without parameters, in contrast to the other navigation enumerators.
                        stringBuilder.Append(edmNavigationProperty.Name);
                        stringBuilder.Append("/");

                        var edmPath = stringBuilder.ToString();

                        var edmProperties = exposableEntityType.Properties();
                        var columns = new DatabaseColumnDefinitionCollection(edmProperties.Count());

                        foreach (var edmProperty in edmProperties)
                        {
                            ODataEdmV4.AddColumns(
                                owner, executionOptions, columns,
                                edmProperty,
                                null, name,
                                null, null,
                                false,
                                ref columnPosition,
                                0, maxDepth,
                                getTableNameFuncs);
                        }

                        // Read-only status is decided for the target type alone, the same way as
                        // for entity sets and singletons.
                        TestForReadonly(model, exposableEntityType, out var isReadOnly);

                        var edmEntityContainer =
                            new EdmEntityInformation(
                                    name,
                                    edmPath,
                                    edmKeyColumnName,
                                    "table",
                                    columns,
                                    null, // Parameters
                                    dbPrimaryKeyColumnName,
                                    dbCurrentlyPresentColumnName,
                                    isReadOnly,
                                    false,
                                    false,
                                    false);

                        yield return edmEntityContainer;

                        // Recurses with the navigation property as the new parent, the extended
                        // path and the prefixed name, so each deeper level extends both the path
                        // and the name of its parent.
                        var entityInformations =
                            EnumerateNavigationPropertiesFromParent(
                                owner,
                                executionOptions,
                                textInfo,
                                model,
                                childParents,
                                edmNavigationProperty,
                                edmPath,
                                name,
                                null,
                                getTableNameFuncs,
                                depth + 1,
                                maxDepth);

                        foreach (var entityInformation in entityInformations)
                        {
                            yield return
                                entityInformation;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// <para type="description">Enumerates a singleton from a Entity Data Model.</para>
    /// </summary>
    /// <param name="owner">Owner of this object context.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="textInfo">Convention for text operations using culture.</param>
    /// <param name="model">Entity Data Model</param>
    /// <param name="singleton">Singleton to enumerate.</param>
    /// <param name="getTableNameFuncs">Set of functions to generate and filter table names.</param>
    /// <param name="enumerateNavigationPropertyBindings">If <c>true</c> attempt to enumerate all navigation properties of
    /// the collection, also over multiple levels (max 3).</param>
    /// <param name="enumerateNavigationProperties">If <c>true</c> attempt to enumerate all navigation properties of
    /// the collection, also over multiple levels (max 3).</param>
    /// <param name="maxDepth">Maximum depth of enumerating hierarchical structures.</param>
    /// <returns><c>EdmEntityInformation</c>Information about the entity, incl. owned columns.</returns>
    public static IEnumerable<EdmEntityInformation> EnumerateSingleton(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        IEdmSingleton singleton,
        ODataGetTableNameFuncs getTableNameFuncs,
        bool enumerateNavigationPropertyBindings,
        bool enumerateNavigationProperties,
        int maxDepth)
    {
        // Like EnumerateEntitySet this is an iterator, so the trace and all lookups wait for the
        // caller's first MoveNext.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Enumerating singleton '" + singleton.Name + "'.",
            "itgenoev009");

        IEdmEntityType edmEntityType = ODataEdmV4.GetEntityType(singleton);

        // The folder is worked out before the table name filter, preferring the singleton's path
        // and falling back to its name; it later serves as the base path for navigation targets
        // too.
        string folder;

        if (!string.IsNullOrEmpty(singleton.Path?.Path))
        {
            folder = singleton.Path.Path;
        }
        else
        {
            folder = singleton.Name;
        }

        var getTableNameOutput = getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, singleton);

        // A rejected singleton yields nothing at all, including no navigation targets.
        if (getTableNameOutput.Use)
        {
            // The navigation chain starts with the singleton itself.
            var parents = new[] { EdmEntityNavigation.FromEdmSingleton(singleton) };

            string? tableName = getTableNameOutput.Name;
            string? dbPrimaryKeyColumnName = null;
            string? dbCurrentlyPresentColumnName = null;

            if (edmEntityType != null)
            {
                // Only the first key property is kept; a singleton whose type has no key gets a
                // null key column name.
                string? edmKeyColumnName = edmEntityType.Key()?.FirstOrDefault()?.Name;
                int columnPosition = 0;

                var edmProperties = edmEntityType.Properties();
                var columns = new DatabaseColumnDefinitionCollection(edmProperties.Count());

                foreach (var edmProperty in edmProperties)
                {
                    ODataEdmV4.AddColumns(
                        owner, executionOptions, columns,
                        edmProperty,
                        null, tableName,
                        null, null,
                        false,
                        ref columnPosition,
                        0, maxDepth,
                        getTableNameFuncs);
                }

                // The read-only flag is derived from the model and the singleton's entity type.
                ODataEdmV4.TestForReadonly(model, edmEntityType, out bool isReadOnly);

                // Singletons are reported as kind "table" with the last three flags false, unlike
                // entity sets, and no collection navigations are gathered for them.
                var edmEntityContainer =
                        new EdmEntityInformation(
                                tableName,
                                folder,
                                edmKeyColumnName,
                                "table",
                                columns,
                                null, // Parameters
                                dbPrimaryKeyColumnName,
                                dbCurrentlyPresentColumnName,
                                isReadOnly,
                                false,
                                false,
                                false);

                // The singleton's own description comes before any of its navigation targets.
                yield return
                    edmEntityContainer;
            }
            else
            {
                // Throwing ends the iterator, so the navigation enumeration below only runs with a
                // non-null entity type.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoev028",
                    "Missing entity type of singleton.");
            }

            if (enumerateNavigationPropertyBindings)
            {
                // Binding targets of the singleton get paths below the folder, for example
                // "Me/{Id}/Manager/" for folder "Me", key "Id" and navigation property "Manager".
                if (singleton.NavigationPropertyBindings != null)
                {
                    var entityInformations =
                        EnumerateNavigationPropertyBindings(
                            owner,
                            executionOptions,
                            textInfo,
                            model,
                            getTableNameFuncs,
                            parents,
                            edmEntityType,
                            folder,
                            singleton.NavigationPropertyBindings,
                            maxDepth);

                    foreach (var entityInformation in entityInformations)
                    {
                        yield return
                            entityInformation;
                    }
                }
            }

            if (enumerateNavigationProperties)
            {
                // Starts the recursive walk at depth 0 from the singleton's folder with no
                // inherited parameters, so the first level's key placeholders are named after the
                // singleton's entity type.
                var entityInformations =
                    EnumerateNavigationProperties(
                        owner,
                        executionOptions,
                        textInfo,
                        model,
                        getTableNameFuncs,
                        parents,
                        edmEntityType,
                        folder,
                        null, // Parameters
                        edmEntityType.NavigationProperties(),
                        0,
                        maxDepth);

                foreach (var entityInformation in entityInformations)
                {
                    yield return
                        entityInformation;
                }
            }
        }
    }
}
