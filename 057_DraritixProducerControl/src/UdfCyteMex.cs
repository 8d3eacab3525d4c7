/*
 * Provides one shared, lazily created UDF provider that returns a single field of a chamber of
 * commerce dossier for a given number. The call parses hints, checks installation, validates the
 * field name and number, and resolves the dossier projection's entity fields. It then hands a
 * one-column query with a dossier_number parameter to the shared result builder. Each failed step
 * returns its own NA wrapper, and exceptions become a value error.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    public class UdfCyteMex : UdfBase
    {
        /// <summary>
        /// The single instance.
        /// </summary>
        private static UdfCyteMex current;

        /// <summary>
        /// The lock for creating the single instance.
        /// </summary>
        private static readonly object lockCurrent = new object();

        /// <summary>
        /// The provider identifier.
        /// </summary>
        public override string Provider => "CyteMex";

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static UdfCyteMex Current
        {
            get
            {
                // The unlocked check avoids taking the lock once the instance exists. The check
                // inside the lock stops two threads that both saw null from each creating an
                // instance.
                if (current == null)
                {
                    lock (lockCurrent)
                    {
                        if (current == null)
                        {
                            current = new UdfCyteMex();
                        }
                    }
                }

                return current;
            }
        }

        #region Functions

         /// <summary>
        /// Gets the cytemex chamber of commerce information.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="coCNumber">The co c number.</param>
        /// <param name="executionHint">The execution hint.</param>
        /// <param name="isNoValueNA">if set to <c>true</c> [is no value n a].</param>
        /// <param name="resultAggregationMethod">The result aggregation method.</param>
        public object GetCyteMexChamberOfCommerceInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, long coCNumber, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            // Parsed before the try block so the catch handler can pass the same hints to its
            // error wrapper.
            var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);
            try
            {
                var connectionManagerHandlingResult = DataContext.Current.GetConnectionManager(owner, executionOptions);
                var check = IsInstalled(owner, executionOptions);

                // The failed check answer goes into the NA wrapper, so its category and text
                // travel with the error.
                if (!check.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, eh, check);
                }

                if (string.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, eh);
                }

                // Only zero is rejected here; negative numbers pass on to the string conversion
                // below.
                if (coCNumber == 0)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, eh, null, $"{nameof(coCNumber)}:{coCNumber}");
                }

                var entitySetProjection = "dutchBusinessGetDossier";

                var entityFields =
                    UdfUtilities.GetEntityFieldsOfTable(
                        owner,
                        executionOptions,
                        null,
                        connectionManagerHandlingResult,
                        entitySetProjection);

                // A null field set yields a MissingEntityFields NA instead of a query.
                if (entityFields != null)
                {
                    var queryObject = new QueryObject();
                    // The field name is checked before it becomes the only column in the select
                    // list.
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    queryObject.SelectFields =
                        new DatabaseColumnList
                        { new DatabaseColumn(owner, executionOptions, fieldName) };

                    // The dossier number is sent as a string-typed parameter, so the numeric input
                    // is converted first.
                    var parameters =
                        new ParameterList
                        {
                            {
                                owner,
                                executionOptions,
                                "dossier_number",
                                "string",
                                DataBasicUtility.ConvertToString(owner, executionOptions, coCNumber),
                                null,
                                false,
                                false
                            }
                        };

                    // No context is given; the builder shapes the returned value from the fields,
                    // the query, the parameters and the no-value and aggregation settings.
                    string context = null;

                    return UdfUtilities.GetResults(owner, executionOptions, context, entityFields, queryObject, isNoValueNA, resultAggregationMethod, eh, fieldName, parameters);
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, eh);
                }
            }
            catch (Exception x)
            {
                // The exception is handled first, then returned as a value error carrying the full
                // exception text.
                UdfUtilities.HandleUdfException(owner, executionOptions, x);

                var failedCheck = new UdfCheckAnswer(false, "itgenuck014", "Error occurred.");
                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, eh, failedCheck, $"{x}");
            }
        }

        #endregion Functions
    }
}
