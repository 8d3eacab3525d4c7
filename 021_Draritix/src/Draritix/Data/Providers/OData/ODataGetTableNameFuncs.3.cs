using System;
using System.Diagnostics;
using System.Globalization;
using Microsoft.OData.Edm;

using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using DRABEDEX;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Functions to determine table names for elements of an EDM model and whether properties should be used.
    /// </summary>
    [QVX(0)]
    [HVX(1)]
    public class ODataGetTableNameFuncs
    {
        /// <summary>
        /// Function called by all associated invocations of <c>GetTableName</c> to construct an SQL name of the property with the given <c>IEdmEntitySet</c> in the 
        /// <c>IEdmModel</c> at hand.
        /// </summary>
        /// <remarks>First parameter is <c>GlobalState</c>, second parameter is <c>ExecutionOptions</c>, third parameter is <c>TextInfo</c> of the current culture at hand,
        /// the fourth parameter the EDM entity set and the fifth parameter is the navigation property from the parent to the current entity type.
        /// It should return an instance of <c>ODataGetTableNameOutput</c>.</remarks>
        private Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmEntitySet, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntitySet_;

        /// <summary>
        /// Function called by all associated invocations of <c>GetTableName</c> to construct an name of the property with the given <c>IEdmEntityType</c> in the 
        /// <c>IEdmModel</c> at hand.
        /// </summary>
        /// <remarks>First parameter is <c>GlobalState</c>, second parameter is <c>ExecutionOptions</c>, third parameter is <c>TextInfo</c> of the current culture at hand,
        /// the fourth parameter the EDM entity type and the fifth parameter is the navigation property from the parent to the current entity type.
        /// It should return an instance of <c>ODataGetTableNameOutput</c>.</remarks>
        private Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmEntityType, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityType_;

        /// <summary>
        /// Function called by all associated invocations of <c>GetTableName</c> to construct an name of the property with the given <c>IEdmSingleton</c> in the 
        /// <c>IEdmModel</c> at hand.
        /// </summary>
        /// <remarks>First parameter is <c>GlobalState</c>, second parameter is <c>ExecutionOptions</c>, third parameter is <c>TextInfo</c> of the current culture at hand,
        /// the fourth parameter the EDM singleton and the fifth parameter is the navigation property from the parent to the current singleton.
        /// It should return an instance of <c>ODataGetTableNameOutput</c>.</remarks>
        private Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmSingleton, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromSingleton_;

        /// <summary>
        /// Function called by all associated invocations of <c>GetTableName</c> to construct an name for the given <c>EdmEntityNavigation</c> array in the 
        /// <c>IEdmModel</c> at hand.
        /// </summary>
        /// <remarks>First parameter is <c>GlobalState</c>, second parameter is <c>ExecutionOptions</c>, third parameter is <c>TextInfo</c> of the current culture at hand,
        /// the fourth parameter the EDM entity navigation array and the fifth parameter is the current navigation property.
        /// It should return an instance of <c>ODataGetTableNameOutput</c>.</remarks>
        private Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, EdmEntityNavigation[], IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityNavigation_;

        /// <summary>
        /// Function called by all associated invocations of <c>GetTableName</c> to determine whether a navigation property should be exposed over DRABEDEX:
        /// <ul>
        ///   <li>A link occurs several times in the same model. For example a file has a pointer to the file type and the notification file type also has a pointer to the file type. In such a case it may make sense to not aggregate the file type as a child in the notification file sense.</li>
        ///   <li>Overflow: we (have to) stop at some point.</li>
        /// </ul>
        /// </summary>
        /// <remarks>First parameter is <c>GlobalState</c>, second parameter is <c>ExecutionOptions</c>, third parameter the table name to start with, fourth parameter the <c>IEdmProperty</c> navigation property for the table and the fifth parameter is the parent <c>IEdmProperty</c>for the table, if any.</remarks>
        /// <seealso cref="ODataGetTableNameFuncs"/>
        private Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty, bool> shouldUseProperty_;

        /// <summary>
        /// Constructor to exchange the anonymous functions to be called for constructing names and determining use of properties.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="getTableNameFromEntitySet">Implementation of the <c>ODataGetTableNameFunc</c> func for an <c>IEdmEntitySet</c> to export the model as DRABEDEX typed tables.</param>
        /// <param name="getTableNameFromEntityType">Implementation of the <c>ODataGetTableNameFunc</c> func for an <c>IEdmEntityType</c> to export a function as DRABEDEX.</param>
        /// <param name="getTableNameFromSingleton">Implementation of the <c>ODataGetTableNameFunc</c> func for an <c>IEdmSingleton</c>.</param>
        /// <param name="getTableNameFromEntityNavigation">Implementation of the <c>ODataGetTableNameFunc</c> func for an <c>EdmEntityNavigation[]</c> to determine the parent.</param>
        /// <param name="shouldUseProperty">Implementation of the <c>ShouldUseProperty</c> func to determine whether a property should be used (
        /// visible) and therefore part of the descendatns tree.</param>
        public ODataGetTableNameFuncs(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmEntitySet, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntitySet
            ,
            Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmEntityType, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityType
            ,
            Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, IEdmSingleton, IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromSingleton
            ,
            Func<GlobalState, ExecutionOptions, System.Globalization.TextInfo, EdmEntityNavigation[], IEdmNavigationProperty, string, ODataGetTableNameOutput> getTableNameFromEntityNavigation
            ,
            Func<GlobalState, ExecutionOptions, string, IEdmProperty, IEdmProperty, bool> shouldUseProperty
            )
        {
            // The delegates are stored without a null check. Each must be non-null before the
            // matching GetTableName or ShouldUseProperty is called, or that call throws
            // NullReferenceException.
            getTableNameFromEntitySet_ = getTableNameFromEntitySet;
            // The last string argument of the name delegates carries the path of a navigation
            // property binding. Only the binding overload ever sets it.
            getTableNameFromEntityType_ = getTableNameFromEntityType;
            getTableNameFromSingleton_ = getTableNameFromSingleton;
            // One delegate serves all three navigation-array overloads. They differ only in the
            // navigation property and path they pass to it.
            getTableNameFromEntityNavigation_ = getTableNameFromEntityNavigation;
            shouldUseProperty_ = shouldUseProperty;
        }

        /// <summary>
        /// Returns the name of the <c>IEdmEntitySet</c>.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="edmEntitySet">EdmEntitySet to return the name for.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            IEdmEntitySet edmEntitySet
            )
        {
            // Entry point for a top-level entity set. There is no parent navigation property and
            // no path, so both trailing arguments are null.
            return getTableNameFromEntitySet_(
                owner
                , executionOptions
                , textInfo
                , edmEntitySet
                , null
                , null
                );
        }

        /// <summary>
        /// Returns the name of the <c>IEdmEntityType</c>.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="edmEntityType">EdmEntityType to return the name for.</param>
        /// <param name="edmNavigationProperty">Parent navigation property of the EDM entity type, if any.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            IEdmEntityType edmEntityType
            ,
            IEdmNavigationProperty edmNavigationProperty
            )
        {
            // The navigation property from the parent is passed on as given and may be null. The
            // path is always null here.
            return getTableNameFromEntityType_(
                owner
                ,
                executionOptions
                ,
                textInfo
                ,
                edmEntityType,
                edmNavigationProperty,
                null
                );
        }

        /// <summary>
        /// Returns the name of the <c>IEdmSingleton</c>.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="edmSingleton">EdmSingleton to return the name for.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            IEdmSingleton edmSingleton
            )
        {
            // A singleton is named like a top-level entity set, with no navigation property and no
            // path.
            return getTableNameFromSingleton_(
                owner
                ,
                executionOptions
                ,
                textInfo
                ,
                edmSingleton,
                null
                , null
                );
        }

        /// <summary>
        /// Returns the name of the <c>EdmEntityNavigation</c> array.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="parentsIncludingSelf">EdmEntityNavigation array of parents plus self.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            , 
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            EdmEntityNavigation[] parentsIncludingSelf
            )
        {
            // Only the chain of parents plus self is known, so the navigation property and path
            // are both null. The delegate must accept that.
            return getTableNameFromEntityNavigation_(
                owner
                ,
                executionOptions
                ,
                textInfo
                ,
                parentsIncludingSelf
                ,
                null
                , null
                );
        }

        /// <summary>
        /// Returns the name of the <c>EdmEntityNavigation</c> array.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="parentsIncludingSelf">EdmEntityNavigation array of parents plus self.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <param name="edmNavigationPropertyBinding">EDM model binding for the given navigation property (and path, path may be <c>null</c>).</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            EdmEntityNavigation[] parentsIncludingSelf
            ,
            IEdmNavigationPropertyBinding edmNavigationPropertyBinding
            )
        {
            // The binding is dereferenced, so it must not be null. Its path is optional: when Path
            // is null, the null-conditional yields null for the last argument instead of throwing.
            return getTableNameFromEntityNavigation_(
                owner
                ,
                executionOptions
                ,
                textInfo
                ,
                parentsIncludingSelf
                ,
                edmNavigationPropertyBinding.NavigationProperty
                ,
                edmNavigationPropertyBinding.Path?.Path
                );
        }

        /// <summary>
        /// Returns the name of the <c>EdmEntityNavigation</c> array.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="parentsIncludingSelf">EdmEntityNavigation array of parents plus self.</param>
        /// <param name="textInfo">TextInfo of the culture to return the name for.</param>
        /// <param name="edmNavigationProperty">Current navigation property.</param>
        /// <returns>Resulting name.</returns>
        public ODataGetTableNameOutput GetTableName(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            TextInfo textInfo
            ,
            EdmEntityNavigation[] parentsIncludingSelf
            ,
            IEdmNavigationProperty edmNavigationProperty
            )
        {
            // Same as the binding overload but without a path, so the last argument is always
            // null.
            return getTableNameFromEntityNavigation_(
                owner
                ,
                executionOptions
                ,
                textInfo
                ,
                parentsIncludingSelf
                ,
                edmNavigationProperty
                , null
                );
        }

        /// <summary>
        /// Returns <c>true</c> when the given property should be used, taking into account the current parent.
        /// A link occurs several times in the same model. For example a file has a pointer to the file type and the notification file type also has a pointer to the file type. In such a case it may make sense to not aggregate the file type as a child in the notification file sense.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="tableName">Name of the table the <c>edmProperty</c> belongs with, if any.</param>
        /// <param name="edmProperty">Potential property of interest for the current table.</param>
        /// <param name="parentEdmProperty">Parent property, which is <c>null</c> for a top level table.</param>
        /// <returns><c>true</c>: Property should be used which is default. Otherwise <c>false</c>.</returns>
        public bool ShouldUseProperty(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            string tableName
            ,
            IEdmProperty edmProperty
            ,
            IEdmProperty parentEdmProperty
            )
        {
            // The result comes straight from the delegate. Returning false leaves the property,
            // and with it its descendants, out of the tree.
            return shouldUseProperty_(
                owner
                ,
                executionOptions
                ,
                tableName
                ,
                edmProperty
                ,
                parentEdmProperty
                );
        }
    }

    /// <summary>
    /// Output of an invocation of various GetTableName funcs of this class.
    /// </summary>
    [QVX(0)]
    [HVX(1)]
    public class ODataGetTableNameOutput
    {
        /// <summary>
        /// Name is the table name exposed in DRABEDEX. Use set to false tells the caller to skip this
        /// element and all of its children.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool use_;

        /// <summary>
        /// Constructor for the combination of name and usage criteria.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Options to control the execution.</param>
        /// <param name="name">Table name to use.</param>
        /// <param name="use">Flag whether this property and all children should be used.</param>
        public ODataGetTableNameOutput(
            GlobalState owner
            ,
            ExecutionOptions executionOptions
            ,
            string name
            ,
            bool use)
        {
            // Both values stay mutable after construction through the public setters.
            Name = name;
            Use = use;
        }

        /// <summary>
        /// Table name to use in DRABEDEX.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }

            set
            {
                name_ = value;
            }
        }

        /// <summary>
        /// Flag whether this property and all children should be used.
        /// </summary>
        public bool Use
        {
            get
            {
                return use_;
            }

            set
            {
                use_ = value;
            }
        }
    }
}
