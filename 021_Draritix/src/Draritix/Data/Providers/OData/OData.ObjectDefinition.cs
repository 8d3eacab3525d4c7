using System;
using System.Collections.Generic;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Describes an instance of an object which is a construct that can be queried and potentially filtered server side.
/// </summary>
public class ODataObjectDefinition : ObjectDefinition
{
    /// <summary>
    /// Gets or sets the metadata url.
    /// </summary>
    /// <remarks>
    /// Can be null.
    /// </remarks>
    /// <value>
    /// The metadata url.
    /// </value>
    public string? MetadataUrl { get; private set; }

    /// <summary>
    /// Gets or sets the service URL for selecting data.
    /// </summary>
    /// <value>
    /// The service URL for select.
    /// </value>
    public string ServiceUrlForSelect { get; private set; }

    /// <summary>
    /// Gets or sets the service URL for inserting data.
    /// </summary>
    /// <value>
    /// The service URL for insert.
    /// </value>
    public string ServiceUrlForInsert { get; private set; }

    /// <summary>
    /// Gets or sets the service URL for updating data.
    /// </summary>
    /// <value>
    /// The service URL for update.
    /// </value>
    public string ServiceUrlForUpdate { get; private set; }

    /// <summary>
    /// Gets or sets the service URL for deleting data.
    /// </summary>
    /// <value>
    /// The service URL for delete.
    /// </value>
    public string ServiceUrlForDelete { get; private set; }

    /// <summary>
    /// Gets or sets the server side filter fields.
    /// </summary>
    /// <value>
    /// The server side filter fields.
    /// </value>
    public ServerSideFilters? ServerSideFilterFields { get; private set; }

    /// <summary>
    /// Gets or sets the default filters which can be overridden by the user.
    /// </summary>
    /// <remarks>
    /// The back-end might not use these in all cases.
    /// </remarks>
    /// <value>
    /// The default filters.
    /// </value>
    public Dictionary<string, string>  DefaultFilters { get; private set; }

    /// <summary>
    /// Gets or sets the field selection method.
    /// </summary>
    /// <value>
    /// The field selection method.
    /// </value>
    public ODataFieldSelectionMethod FieldSelectionMethod { get; private set; }

    /// <summary>
    /// Gets or sets the base path.
    /// </summary>
    /// <value>
    /// The base path.
    /// </value>
    public string? BasePath
    {
        get;
        // Unlike the other properties, which have private setters, this one can be set from
        // anywhere in the assembly.
        internal set;
    }

    /// <summary>
    /// Gets or sets if the back-end supports batch insertions.
    /// </summary>
    public bool SupportsBatchInsert { get; private set; }

    /// <summary>
    /// Gets or sets whether the back-end supports filtering on the entity.
    /// </summary>
    /// <value>
    /// The supports filtering.
    /// </value>
    public bool SupportsFiltering { get; private set; }

    /// <summary>
    /// Returns text in English to elaborate the name of this object, suitable for in a tool tip.
    /// </summary>
    /// <returns>
    /// Description to elaborate the object name.
    /// </returns>
    public override string ToolTipText()
    {
        // With no server side filters the tooltip is exactly the base text, with no separators or
        // heading added.
        if (ServerSideFilterFields != null)
        {
            StringBuilder result = new StringBuilder(base.ToolTipText());
            // Both separator calls set the filter section apart from the base text.
            result.AppendSeparated(null, Environment.NewLine);
            result.AppendSeparated(null, Environment.NewLine);
            // These {res:...} tokens are appended as literal text. This method does not resolve
            // them.
            result.Append("{res:fenladex_additional_where_clause_columns_supported}");
            result.Append("{res:fenladex_colon_as_separator}");
            // Uses a fixed CRLF rather than Environment.NewLine. The same "\r\n- " string is
            // passed to GetDocumentation so that the first entry and any later ones start their
            // lines the same way.
            result.Append("\r\n- ");
            result.Append(ServerSideFilterFields.GetDocumentation("\r\n- "));

            return result.ToString();
        }

        return base.ToolTipText();
    }
}
