using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Function for Odoo.
    /// </summary>
    public class UdfOdoo: UdfBase
    {
        /// <summary>
        /// Singleton infrastructure.
        /// </summary>
        static readonly object __lockConnect= new Object();
        static UdfOdoo __instance;

        #region Draritix.Producer.Control.UdfOdoo.Current
#if true
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static UdfOdoo Current
        {
            get
            {
                if (__instance == null)
                {
                    lock (__lockConnect)
                    {
                        if (__instance == null)
                        {
                            __instance= new UdfOdoo();
                        }
                    }
                }

                return __instance;
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOdoo.Provider
#if true
        public override string Provider
        {
            get
            {
                return "Odoo";
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOdoo.GetOdooUserInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, string, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific Odoo user.
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="databaseName">Name of the Odoo database.</param>
        /// <param name="login">Name of the user.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOdooUserInformation(GlobalState owner, ExecutionOptions executionOptions, string databaseName , string login, string fieldName, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            var executionHints= ExecutionHints.Parse(owner, executionOptions, executionHint);

            try
            {
                var connectionManager= DataContext.Current.GetConnectionManager(owner, executionOptions);

                var modelCheck = IsInstalled(owner, executionOptions);

                if (!modelCheck.IsSuccess)
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.NoModelAndOpenConnection,
                        executionHints,
                        modelCheck,
                        null
                        );
                }

                if (String.IsNullOrEmpty(fieldName))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingFieldName,
                        executionHints,
                        null,
                        null
                        );
                }
                if (String.IsNullOrEmpty(login))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "login:" + login
                    );
                }

                var tableName= "res.users";

                var fields= UdfUtilities.GetEntityFieldsOfTable(
                    owner,
                    executionOptions,
                    null,
                    connectionManager,
                    tableName
                );

                if (fields != null)
                {
                    var qo= new QueryObject();

                    if (!String.IsNullOrEmpty(login))
                    {
                        qo.AddFilter(owner, executionOptions, fields["login"], CompareOperator.Equals, DataBasicUtility.ConvertToString(owner, executionOptions, login));
                    }
                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    ParameterList parameterList = null;
                    String executionHintOverall = null;

                    return
                        UdfUtilities.GetResults(
                            owner,
                            executionOptions,
                            executionHintOverall,
                            fields,
                            qo,
                            isNoValueNA,
                            resultAggregationMethod,
                            executionHints,
                            fieldName,
                            parameterList
                        );
                }
                else
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingEntityFields,
                        executionHints
                    );
                }
            }
            catch (Exception ex)
            {
                UdfUtilities.HandleUdfException(owner, executionOptions, ex);

                var modelCheck= new UdfCheckAnswer(false, "itgenuoo001", "Error occurred.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion
    }
}
