/*
 * Registers Exact Online XML objects in the data container metadata and normalises import
 * parameter strings for HTTP requests. AddXmlObjectDefinition rejects date-partitioned objects
 * that lack a server-side "division" filter. It then builds a description from the documentation
 * and the filter documentation, and turns off list and instance presence for topics that are not
 * tables or are restricted. Finally it constructs an XmlObjectDefinition and adds it under its
 * fully qualified name. FormatImportParameters checks each ampersand-separated pair and URL
 * encodes its value, and IsRestrictedTable matches a topic against a fixed name set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;


namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    private const string StartDateFromKey = "startdate_from";
    /// <summary>
    /// Names of the two upload objects that keep their list and instance presence flags even when
    /// the type or topic would otherwise clear them.
    /// </summary>
    internal const string UploadXmlTopicsName = "UploadXMLTopics";
    internal const string UploadXmlTopicFragmentsName = "UploadXMLTopicFragments";

    private void AddXmlObjectDefinition
    (
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            step,
        DataContainerMetadata       dataContainerMetadata,
        string                      name,
        string                      type,
        string                      description,
        string                      url,
        string                      topic,
        string                      startDateColumn,
        string                      endDateColumn,
        string                      startDaysBackDefault,
        ServerSideFilters           serverSideFilters,
        bool                        columnPrefixOnSelect,
        Dictionary<string, string>  defaultFilters,
        double?                     cacheTimeToLiveHours,
        int?                        limit,
        int?                        fetchSize,
        int?                        batchSize,
        string                      catalog               = "ExactOnlineXML",
        string                      schema                = "XML",
        string                      alias                 = null,
        string                      fedXEndPointColumnName = null,
        string                      pageSize              = null,
        DateTime?                   sinceDateTime         = null,
        DateTime?                   dateTimeFrom          = null,
        long?                       sinceId               = null,
        long?                       idFrom                = null,
        bool                        addPresenceAlways     = true,
        bool                        addPresenceViaList    = true,
        bool                        addPresenceViaInstance = true,
        bool                        addPresenceViaUpdateSubscription = false,
        string                      primaryKeyFields      = null,
        string                      defaultDataSource     = null,
        bool?                       defaultTableChangeMonitoringIsSupported = true,
        string                      documentation         = null,
        string                      defaultListProperties = null,
        string                      defaultViewProperties = null,
        bool                        defaultAddReferenceColumn = true,
        TableFunctionParameterList  inputParameters       = null,
        string[]?                   compositePrimaryKeyFields = null
    )
    {
    // A null filter set is treated the same as one without "division"; either way, an object with
    // a start or end date column is then rejected.
    if (serverSideFilters == null
        || !serverSideFilters.IsServerSideFilterField("division")
        )
    {
      // Objects with neither date column need no partition field, so they pass this check.
      if (!string.IsNullOrEmpty(startDateColumn)
          || !string.IsNullOrEmpty(endDateColumn)
          )
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenerr076", $"Partition is missing on the server-side fields for '{name}'.");
      }
    }

    StringBuilder sbDescription = new(128);

    sbDescription.Append(documentation);

    // Only when filters exist does the description gain a translated heading, separated by a blank
    // line, then a colon phrase and the filter documentation.
    if (serverSideFilters != null)

    {
      sbDescription
        .AppendSeparated(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_additional_where_clause_columns_supported"), Environment.NewLine + Environment.NewLine);

      sbDescription
        .Append(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));

      // Each documented filter is meant to start on its own line with a dash; the same separator
      // is also handed to GetDocumentation.
      var sSeparator = Environment.NewLine + "- ";

      sbDescription
        .Append(sSeparator);

      sbDescription
        .Append(serverSideFilters.GetDocumentation(sSeparator));
    }

    // Null or empty alias falls back to the object name.
    if (string.IsNullOrEmpty(alias))
    {
      alias = name;
    }

    var isSpecialObject = name == UploadXmlTopicsName
                       || name == UploadXmlTopicFragmentsName;

    // Only list and instance presence are cleared here; addPresenceAlways and
    // addPresenceViaUpdateSubscription pass through unchanged, and the two upload objects are
    // exempt.
    if ((addPresenceViaList
        || addPresenceViaInstance)
        && !isSpecialObject)
    {
      // Any type other than "table", for example a view, loses list and instance presence, as does
      // a table whose topic is in the restricted set.
      if (type != "table"
          || IsRestrictedTable(topic)
          )
      {
        addPresenceViaList = false;
        addPresenceViaInstance = false;
      }
    }

    // The topic serves as both data source and topic in the constructor call.
    var dataSource = topic;

    // Always null in this method.
    string firstDescriptionLine             = null;
    // With the default catalog and schema and name "Accounts", this becomes
    // "ExactOnlineXML.XML.Accounts".
    string fedXEndPointColumnValueDefault   = $"{catalog}.{schema}.{name}";

    string translationSourceDescription;
    // An empty description is passed as null instead of being looked up as a translation.
    if (string.IsNullOrEmpty(description))
    {
      translationSourceDescription = null;
    }
    else
    {
      translationSourceDescription = Helpers.Translations.GetTranslation(owner, executionOptions, description);
    }

    var objectDefinition
      = new XmlObjectDefinition(owner, executionOptions,
                                dataSource, topic,
                                startDateColumn,
                                endDateColumn,
                                startDaysBackDefault,
                                serverSideFilters,
                                defaultFilters,
                                catalog,
                                schema,
                                name,
                                type,
                                translationSourceDescription,
                                fedXEndPointColumnValueDefault,
                                url,
                                sbDescription.ToString(),
                                fedXEndPointColumnName,
                                pageSize,
                                sinceDateTime,
                                dateTimeFrom,
                                sinceId,
                                idFrom,
                                addPresenceAlways,
                                addPresenceViaList,
                                addPresenceViaInstance,
                                addPresenceViaUpdateSubscription,
                                primaryKeyFields,
                                defaultDataSource,
                                defaultTableChangeMonitoringIsSupported,
                                columnPrefixOnSelect,
                                alias,
                                cacheTimeToLiveHours,
                                limit,
                                fetchSize,
                                batchSize,
                                inputParameters,
                                firstDescriptionLine,
                                defaultListProperties,
                                defaultViewProperties,
                                defaultAddReferenceColumn);

        // Not part of the constructor call; stays null when the caller passes no composite key
        // fields.
        objectDefinition.CompositePrimaryKeyFields = compositePrimaryKeyFields;

        // The key is taken from the built definition itself, so it reflects catalog, schema and
        // name as passed above.
        dataContainerMetadata.Add(owner, executionOptions, step, objectDefinition.GetFullQualifiedName(owner, executionOptions, step), objectDefinition);
    }

  /// <summary>
  /// Normalises a raw XML import parameters string into a query string fragment
  /// that the XML provider can apply directly.
  /// </summary>
  /// <remarks>
  /// Exact Online imports can be parameterised with parameters such as the administration, the division and
  /// filters. These parameters must fit the HTTP request. This method checks
  /// every string pair separated by ampersands until it finds an error and URL encodes
  /// the parameter values.
  ///
  /// Parameters which are not recognized as import parameters cause an exception.
  /// </remarks>
  /// <param name="owner">Owning process.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="importParameters">Raw import parameters string with name value pairs separated by ampersands.</param>
  /// <returns>Normalized import parameters, for instance with URL encoding to ensure validity.</returns>
  public static string FormatImportParameters(GlobalState owner, ExecutionOptions executionOptions, string importParameters)
  {
    // Null, empty or whitespace-only input yields an empty string without validation.
    if (string.IsNullOrWhiteSpace(importParameters))
    {
      return string.Empty;
    }

    var sb = new StringBuilder();

    // Empty entries are dropped, so "&&" or a leading or trailing ampersand adds nothing.
    var items = importParameters.Split(new[] {'&'}, StringSplitOptions.RemoveEmptyEntries);
    foreach (string pair in items)
    {
      // Only the first '=' splits the pair, so "Params_Code=a=b" gives name "Params_Code" and
      // value "a=b".
      var equalsIndex = pair.IndexOf('=');
      // The name is trimmed but the value is kept as written; a pair without '=' gets an empty
      // value.
      var name        = (equalsIndex < 0
        ? pair
        : pair.Substring(0, equalsIndex)).Trim();
      var value = equalsIndex < 0
        ? string.Empty
        : pair.Substring(equalsIndex + 1);

      // The prefix is matched case-insensitively and must be followed by at least one character:
      // "params_x" passes, "Params_" and "Params_a-b" fail. char.IsLetterOrDigit also accepts
      // non-ASCII letters.
      var valid = name.StartsWith("Params_", StringComparison.OrdinalIgnoreCase)
                  && name.Length > "Params_".Length
                  && !name.Any(c => !char.IsLetterOrDigit(c) && c != '_');
      if (!valid)
      {
        // The first invalid pair aborts the whole call, so no partial result is returned.
        throw new ValidationException(owner, executionOptions, "itgeneor935",
                                      StringifyFormat.FormatSafe(
                                          TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_eor935_msg_par1", "The import parameter '{0}' is not accepted: an import parameter of Exact Online starts with 'Params_' and holds letters, digits and underscores only."),
                                          name
                                          ));
      }

      // Every pair, the first included, starts with '&', giving for instance
      // "&Params_A=1&Params_B=2", which can be appended after existing query parameters.
      sb.Append('&');
      sb.Append(name);
      sb.Append('=');
      sb.Append(HttpHelper.UrlEncode(owner, executionOptions, value, false));
    }

    return sb.ToString();
  }

  /// <summary>
  /// Matched with the default string comparer, so names must match exactly, including case.
  /// </summary>
  private static readonly HashSet<string> restrictedTableNames = ["Effectivities.CustomFieldFiscalCalendarValues", "EffectivityPayDeduct.bijtelling", "HRM.EfRates", "HRM.EfTables", "HRM.TariffEf", "PayCodeEffectivity.payDeductPayCode"];

  /// <summary>
  /// Called with the topic of the object; despite the parameter name, that value is what is
  /// compared against the set.
  /// </summary>
  private static bool IsRestrictedTable
  (
    string url
  )
  {
    // Null or empty topics are never treated as restricted.
    if (string.IsNullOrEmpty(url))
    {
      return false;
    }

    return restrictedTableNames.Contains(url);
  }
}
