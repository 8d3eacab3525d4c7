/*
 * Exposes this provider's settings and computed column values as callbacks that all take a
 * GlobalState, ExecutionOptions and SqlExecutionStep; none of the shown bodies reads those three
 * arguments. For each retry setting of the HTTP worker (not-implemented, not-found and
 * too-many-requests errors), a trio of methods returns a default constant, reads the current value
 * from HttpWorkerConfig, or writes a new one straight into it with no range check, so a setter's
 * value is what a later getter returns. A matching getter and setter pair does the same for
 * ApiBaseUrl. The remaining methods share one wider value-getter signature with the XML node,
 * sparse array and column definitions, and compute the sparse-array shared value and the division
 * HID, description and code. Each division getter first looks for its own key in the additional
 * result information and only then falls back to the partition codes selected for the query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider
    : XmlProviderFromHttpBase
{
    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs" />.
    /// </summary>
    private long GetDefaultDownloadErrorNotImplementedSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultErrorMaximumSleepMs;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs" />.
    /// </summary>
    private long GetDownloadErrorNotImplementedSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs" />.
    /// </summary>
    private void SetDownloadErrorNotImplementedSleepMaxMs(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        long value
    ) => HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator" />.
    /// </summary>
    private double GetDefaultDownloadErrorNotImplementedSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultErrorMultiplicator;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator" />.
    /// </summary>
    private double GetDownloadErrorNotImplementedSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator" />.
    /// </summary>
    private void SetDownloadErrorNotImplementedSleepMultiplicator(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        double value
    ) => HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotFoundMaxTries" />.
    /// </summary>
    private int GetDefaultDownloadErrorNotFoundMaxTries(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultNotFoundErrorMaxTries;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotFoundMaxTries" />.
    /// </summary>
    private int GetDownloadErrorNotFoundMaxTries(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.downloadErrorNotFoundMaxTries;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotFoundMaxTries" />.
    /// </summary>
    private void SetDownloadErrorNotFoundMaxTries(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        int value
    ) => HttpWorkerConfig.downloadErrorNotFoundMaxTries = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepInitialMs" />.
    /// </summary>
    private long GetDefaultDownloadErrorNotFoundSleepInitialMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultErrorInitialSleepMs;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepInitialMs" />.
    /// </summary>
    private long GetDownloadErrorNotFoundSleepInitialMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.downloadErrorNotFoundSleepInitialMs;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepInitialMs" />.
    /// </summary>
    private void SetDownloadErrorNotFoundSleepInitialMs(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        long value
    ) => HttpWorkerConfig.downloadErrorNotFoundSleepInitialMs = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMaxMs" />.
    /// </summary>
    private long GetDefaultDownloadErrorNotFoundSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultErrorMaximumSleepMs;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMaxMs" />.
    /// </summary>
    private long GetDownloadErrorNotFoundSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.downloadErrorNotFoundSleepMaxMs;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMaxMs" />.
    /// </summary>
    private void SetDownloadErrorNotFoundSleepMaxMs(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        long value
    ) => HttpWorkerConfig.downloadErrorNotFoundSleepMaxMs = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMultiplicator" />.
    /// </summary>
    private double GetDefaultDownloadErrorNotFoundSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => HttpWorkerConfig.DefaultErrorMultiplicator;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMultiplicator" />.
    /// </summary>
    private double GetDownloadErrorNotFoundSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorNotFoundSleepMultiplicator;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorNotFoundSleepMultiplicator" />.
    /// </summary>
    private void SetDownloadErrorNotFoundSleepMultiplicator(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        double value
    ) => HttpWorkerConfig.downloadErrorNotFoundSleepMultiplicator = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries" />.
    /// </summary>
    private int GetDefaultDownloadErrorTooManyRequestsMaxTries(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.DefaultTooManyRequestsErrorMaxTries;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries" />.
    /// </summary>
    private int GetDownloadErrorTooManyRequestsMaxTries(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries" />.
    /// </summary>
    private void SetDownloadErrorTooManyRequestsMaxTries(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        int value
    ) => HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs" />.
    /// </summary>
    private long GetDefaultDownloadErrorTooManyRequestsSleepInitialMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.DefaultTooManyRequestsErrorInitialSleepMs;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs" />.
    /// </summary>
    private long GetDownloadErrorTooManyRequestsSleepInitialMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs" />.
    /// </summary>
    private void SetDownloadErrorTooManyRequestsSleepInitialMs(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        long value
    ) => HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs" />.
    /// </summary>
    private long GetDefaultDownloadErrorTooManyRequestsSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.DefaultTooManyRequestsErrorMaximumSleepMs;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs" />.
    /// </summary>
    private long GetDownloadErrorTooManyRequestsSleepMaxMs(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs" />.
    /// </summary>
    private void SetDownloadErrorTooManyRequestsSleepMaxMs(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        long value
    ) => HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs = value;

    /// <summary>
    ///     Gets the default for <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator" />.
    /// </summary>
    private double GetDefaultDownloadErrorTooManyRequestsSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.DefaultTooManyRequestsErrorSleepMultiplicator;

    /// <summary>
    ///     Gets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator" />.
    /// </summary>
    private double GetDownloadErrorTooManyRequestsSleepMultiplicator(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) =>
        HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;

    /// <summary>
    ///     Sets <see cref="HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator" />.
    /// </summary>
    private void SetDownloadErrorTooManyRequestsSleepMultiplicator(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        double value
    ) => HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator = value;

    /// <summary>
    ///     Gets <see cref="ApiBaseUrl" />.
    /// </summary>
    private string GetApiBaseUrl(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep) => ApiBaseUrl;

    /// <summary>
    ///     Sets <see cref="ApiBaseUrl" />.
    /// </summary>
    private void SetApiBaseUrl(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        string value
    ) => ApiBaseUrl = value;

    /// <summary>
    ///     Gets the shared value from <see cref="SparseArraySharedObjects" />.
    /// </summary>
    private object GetSparseArraySharedValue(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        XmlNode node,
        ObjectDefinition objectDefinition,
        string path,
        AdditionalResultInformation additionalResultInformation,
        ISparseArray sparseArray,
        XmlDatabaseColumnDefinitionCollection columnDefinitions,
        XmlDatabaseColumnDefinition _fieldDefinition
    ) => SparseArraySharedObjects.GetSharedValue(_owner, executionOptions, GetSparseArraySharedObjectsKey());

    /// <summary>
    ///     Gets the division HID from the additional result information or else from the single selected division.
    /// </summary>
    private object GetDivisionHid(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        XmlNode node,
        ObjectDefinition objectDefinition,
        string path,
        AdditionalResultInformation additionalResultInformation,
        ISparseArray sparseArray,
        XmlDatabaseColumnDefinitionCollection columnDefinitions,
        XmlDatabaseColumnDefinition _fieldDefinition
    )
    {
        // The DIVISION_HID entry comes first: when the result carries its own division, that beats
        // whatever partition selection the query used. A null additionalResultInformation skips
        // straight to the fallback.
        if (
            additionalResultInformation != null &&
            additionalResultInformation.TryGetValue(
                "DIVISION_HID",
                out var divisionHidValue
            )
        )
        {
            // The raw entry goes through DataUtility.ConvertToLong rather than a cast, so the
            // stored value need not already be a long.
            long? divisionHid = DataUtility.ConvertToLong(
                _owner,
                executionOptions,
                divisionHidValue
            );

            // An entry that is present but converts to null does not end the lookup; control falls
            // through to the selected-partition fallback below.
            if (divisionHid.HasValue)
            {
                // The value comes back as a boxed long, which is why the method's return type is
                // object.
                return divisionHid;
            }
        }

        // The fallback only works when exactly one partition code is selected. With a null array,
        // an empty one or several codes there is no single division to name, so the method returns
        // null.
        if (
            SelectedPartitionCodes
                is
                {
                    Length: 1
                }
        )
        {
            // The one selected code is used as the key for the division rows below.
            var divisionCode = SelectedPartitionCodes[0];

            // A null or empty code can match no division, so the Division() lookup is skipped and
            // the method returns null.
            if (!string.IsNullOrEmpty(divisionCode))
            {
                // Rows is typed as nullable, so a null list is allowed here and handled by the
                // null-conditional call below rather than by an exception.
                List<Exact.Web.Api.Models.SystemDivision.Row>? divisionRows =
                    Division()
                        .Rows;

                // Takes the first row whose CodeAsString equals the selected code under invariant
                // culture ignoring case, so a selected code "main" finds a row coded "MAIN". If
                // several rows match, only the first counts, and a null row list gives null.
                Exact.Web.Api.Models.SystemDivision.Row? divisionRow =
                    divisionRows
                        ?.Where(
                            divisionRow =>
                                string.Equals(
                                    divisionRow.CodeAsString,
                                    divisionCode,
                                    StringComparison.InvariantCultureIgnoreCase
                                )
                        )
                        .FirstOrDefault();

                // When no row matches the selected code, control falls to the final return null.
                if (divisionRow is
                    not null)
                {
                    // On this path the result is the row's own HID, not a value converted by
                    // DataUtility as on the first path.
                    return
                        divisionRow
                            .HID;
                }
            }
        }

        // Reached when neither the additional result information nor a single matching selected
        // division supplies a value, so the column gets null.
        return null;
    }

    /// <summary>
    ///     Gets the division description from the additional result information or else from the single selected division.
    /// </summary>
    private object GetDivisionDescription(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        XmlNode node,
        ObjectDefinition objectDefinition,
        string path,
        AdditionalResultInformation additionalResultInformation,
        ISparseArray sparseArray,
        XmlDatabaseColumnDefinitionCollection columnDefinitions,
        XmlDatabaseColumnDefinition _fieldDefinition
    )
    {
        // Mirrors GetDivisionHid, but with the DIVISION_NAME key, and the description is taken as
        // the division's name.
        if (
            additionalResultInformation != null &&
            additionalResultInformation.TryGetValue(
                "DIVISION_NAME",
                out var divisionNameValue
            )
        )
        {
            // DataUtility.ConvertToString turns the stored object into a string, so the entry may
            // hold a non-string value.
            string? divisionName = DataUtility.ConvertToString(
                _owner,
                executionOptions,
                divisionNameValue
            );

            // Only null is rejected here, so an empty string from the entry is returned as the
            // description and stops the fallback. GetDivisionCode instead rejects empty values.
            if (divisionName != null)
            {
                return divisionName;
            }
        }

        // Same single-selection rule as for the HID: zero, several or a null array of partition
        // codes leads to null.
        if (
            SelectedPartitionCodes
                is
                {
                    Length: 1
                }
        )
        {
            // The one selected code is the key for the description lookup.
            var divisionCode = SelectedPartitionCodes[0];

            // An empty code cannot identify a division, so no rows are fetched.
            if (!string.IsNullOrEmpty(divisionCode))
            {
                // Fetches the same division rows that GetDivisionHid uses. Each call of either
                // method runs Division() again rather than sharing a result between them.
                List<Exact.Web.Api.Models.SystemDivision.Row>? divisionRows =
                    Division()
                        .Rows;

                // Same case-insensitive, first-match rule on CodeAsString as in GetDivisionHid, so
                // both getters pick the same row for the same selection.
                Exact.Web.Api.Models.SystemDivision.Row? divisionRow =
                    divisionRows
                        ?.Where(
                            divisionRow =>
                                string.Equals(
                                    divisionRow.CodeAsString,
                                    divisionCode,
                                    StringComparison.InvariantCultureIgnoreCase
                                )
                        )
                        .FirstOrDefault();

                // Without a matching row there is no description, and control falls to return
                // null.
                if (divisionRow is
                    not null)
                {
                    // Returns the row's Description as it stands; a null description on the row is
                    // returned as null.
                    return
                        divisionRow
                            .Description;
                }
            }
        }

        // No entry and no single matching division leaves the description null.
        return null;
    }

    /// <summary>
    ///     Gets the division code from the additional result information or else the single selected division code.
    /// </summary>
    private object GetDivisionCode(
        GlobalState _owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        XmlNode node,
        ObjectDefinition objectDefinition,
        string path,
        AdditionalResultInformation additionalResultInformation,
        ISparseArray sparseArray,
        XmlDatabaseColumnDefinitionCollection columnDefinitions,
        XmlDatabaseColumnDefinition _fieldDefinition
    )
    {
        // The DIVISION_CODE entry beats the selected partition, as the other two division getters
        // do with their keys.
        if (
            additionalResultInformation != null &&
            additionalResultInformation.TryGetValue(
                "DIVISION_CODE",
                out var divisionCodeValue
            )
        )
        {
            // A direct cast, not a DataUtility conversion: the entry must hold a string or null,
            // and any other type throws an InvalidCastException here.
            string? divisionCode = (string?)divisionCodeValue;

            // Both null and empty codes are ignored, so an entry of "" falls through to the
            // selected partition code.
            if (!string.IsNullOrEmpty(divisionCode))
            {
                // The code from the result is returned without being checked against the division
                // rows.
                return divisionCode;
            }
        }

        // Unlike the HID and description getters, this fallback does no Division() lookup. The
        // single selected code is returned exactly as given, even if it matches no division,
        // differs in case from the row's code, or is empty. With zero or several selected codes
        // the result is null.
        return SelectedPartitionCodes is {
                  Length: 1
              }
                ? SelectedPartitionCodes[0]
                : null;
    }
}
