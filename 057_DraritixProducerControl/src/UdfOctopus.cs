using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Office;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Function for Octopus Software.
    /// </summary>
    public class UdfOctopus: UdfBase
    {
        /// <summary>
        /// Singleton infrastructure.
        /// </summary>
        static readonly object __lockConnect= new Object();
        static UdfOctopus __instance;

        private const ExecutionOptions executionOptions= null;

        private static readonly GlobalState ownerStatic= GlobalState.ForAuto(@"c:\smoke\ws-27.0\Draritix.Producer\src\Draritix.Producer.Control\UDF\Platforms\UdfOctopus.cs", "ownerStatic");

        private static readonly DatabaseColumn __column_DOSSIERKEY_ID= new DatabaseColumn(ownerStatic, null, 1, "DOSSIERKEY_ID", "int64", null);
        private static readonly DatabaseColumn __column_DOSSIERKEY= new DatabaseColumn(ownerStatic, null, 1, "DOSSIERKEY", "string", null);
        private static readonly DatabaseColumn __column_BOOKYEARDESCRIPTION= new DatabaseColumn(ownerStatic, null, 1, "BOOKYEARDESCRIPTION", "string", null);
        private static readonly DatabaseColumn __column_BOOKYEARPERIOD= new DatabaseColumn(ownerStatic, null, 1, "BOOKYEARPERIOD", "int64", null);
        private static readonly DatabaseColumn __column_ACCOUNTKEY_ID= new DatabaseColumn(ownerStatic, null, 1, "ACCOUNTKEY_ID", "int64", null);
        private static readonly DatabaseColumn __column_PRODUCTKEY_ID= new DatabaseColumn(ownerStatic, null, 1, "PRODUCTKEY_ID", "int64", null);
        private static readonly DatabaseColumn __column_CODE= new DatabaseColumn(ownerStatic, null, 1, "CODE", "string", null);

        #region Draritix.Producer.Control.UdfOctopus.Current
#if true
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static UdfOctopus Current
        {
            get
            {
                if (__instance == null)
                {
                    lock (__lockConnect)
                    {
                        if (__instance == null)
                        {
                            __instance= new UdfOctopus();
                        }
                    }
                }

                return __instance;
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.Provider
#if true
        public override string Provider
        {
            get
            {
                return "Octopus";
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusCyteMexrmation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific company from the table "Dossiers".
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Identification code of the Octopus company.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusCyteMexrmation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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

                var tableName= "Dossiers";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (!String.IsNullOrEmpty(companyCode))
                    {
                        qo.AddFilter(owner, executionOptions, __column_DOSSIERKEY, CompareOperator.Equals, companyCode);
                    }

                    #pragma warning disable IDE0028
                    var parameterList= new ParameterList();
                    #pragma warning restore IDE0028

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck055", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusBookyearInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, string, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific bookyear.
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Company code of the relevant Octopus company.</param>
        /// <param name="bookyearDescription">Description of the bookyear.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusBookyearInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, string bookyearDescription, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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

                if (String.IsNullOrEmpty(companyCode= GetActivePartition(owner, executionOptions, companyCode)))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                if (!IsPartitionCheckOk(owner, executionOptions, companyCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                var tableName= "Bookyears";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (!String.IsNullOrEmpty(bookyearDescription))
                    {
                        qo.AddFilter(owner, executionOptions, __column_BOOKYEARDESCRIPTION, CompareOperator.Equals, bookyearDescription);
                    }

                    var parameterList= new ParameterList
                    {
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "COMPANY_CODE", "string", companyCode)
                        }
                    };

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck226", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusVatCodeInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, string, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific Octopus VAT code.
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Company code of the relevant Octopus company.</param>
        /// <param name="vatCode">Code of the VAT code.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusVatCodeInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, string vatCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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

                if (String.IsNullOrEmpty(companyCode= GetActivePartition(owner, executionOptions, companyCode)))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                    );
                }

                if (!IsPartitionCheckOk(owner, executionOptions, companyCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                    );
                }

                var tableName= "VATCodes";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (!String.IsNullOrEmpty(vatCode))
                    {
                        qo.AddFilter(owner, executionOptions, __column_CODE, CompareOperator.Equals, vatCode);
                    }

                    var parameterList= new ParameterList
                    {
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "COMPANY_CODE", "string", companyCode)
                        }
                    };

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck227", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusProductInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, long, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific product.
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Octopus company code.</param>
        /// <param name="productKeyId">Octopus product identification value.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusProductInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, long productKeyId, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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

                if (String.IsNullOrEmpty(companyCode= GetActivePartition(owner, executionOptions, companyCode)))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                    );
                }

                if (!IsPartitionCheckOk(owner, executionOptions, companyCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                    );
                }

                var tableName= "Products";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (productKeyId != 0)
                    {
                        qo.AddFilter(owner, executionOptions, __column_PRODUCTKEY_ID, CompareOperator.Equals, productKeyId);
                    }

                    var parameterList= new ParameterList
                    {
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "COMPANY_CODE", "string", companyCode)
                        }
                    };

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck054", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusBookyearPeriodInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, long, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field value of a specific bookyear period
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Company code of the relevant Octopus company.</param>
        /// <param name="bookyearPeriod">Identification value of the bookyear period.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusBookyearPeriodInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, long bookyearPeriod, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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

                if (String.IsNullOrEmpty(companyCode= GetActivePartition(owner, executionOptions, companyCode)))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                if (!IsPartitionCheckOk(owner, executionOptions, companyCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                var tableName= "BookyearPeriods";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (bookyearPeriod != 0)
                    {
                        qo.AddFilter(owner, executionOptions, __column_BOOKYEARPERIOD, CompareOperator.Equals, bookyearPeriod);
                    }

                    var parameterList= new ParameterList
                    {
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "COMPANY_CODE", "string", companyCode)
                        }
                    };

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck228", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.GetOctopusGeneralLedgerAccountInformation(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string, string, string, long, string, bool, Draritix.Data.ResultAggregationMethod)
#if true
        /// <summary>
        /// Lets you retrieve one field of a specific account.
        /// Get the list of relevant values by using the visual query builder of Producer
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options applicable for execution.</param>
        /// <param name="fieldName">Name of the field to be retrieved.</param>
        /// <param name="companyCode">Company code of the relevant Octopus company.</param>
        /// <param name="bookyearDescription">Description of the bookyear.</param>
        /// <param name="generalLedgerAccountCode">The general ledger account code.</param>
        /// <param name="executionHint">JSON-structure with hints for execution.</param>
        /// <param name="isNoValueNA">If no value, NA is returned instead of a null value.</param>
        /// <param name="resultAggregationMethod">How to deal with multiple matches.</param>
        /// <returns>The field value, or an Excel error value.</returns>
        public object GetOctopusGeneralLedgerAccountInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string companyCode, string bookyearDescription, long generalLedgerAccountCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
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
                
                if (String.IsNullOrEmpty(companyCode= GetActivePartition(owner, executionOptions, companyCode)))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                if (!IsPartitionCheckOk(owner, executionOptions, companyCode))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.InvalidParameterValue,
                        executionHints,
                        null,
                        "companyCode"
                        );
                }

                if (String.IsNullOrEmpty(bookyearDescription))
                {
                    return UdfUtilities.GetExcelErrorWrapperNA(
                        owner,
                        executionOptions,
                        NAOrigin.MissingParameterValue,
                        executionHints,
                        null,
                        "bookyearDescription"
                    );
                }

                var tableName= "Accounts";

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

                    UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

                    qo.SelectFields=
                        new DatabaseColumnList
                        {
                            new DatabaseColumn(owner, executionOptions, fieldName)
                        };

                    if (generalLedgerAccountCode != 0)
                    {
                        qo.AddFilter(owner, executionOptions, __column_ACCOUNTKEY_ID, CompareOperator.Equals, generalLedgerAccountCode);
                    }

                    var bookyearKey_id=
                        DataUtility.ConvertToLong(
                            owner,
                            executionOptions,
                            UdfHub.Current.GetOctopusBookyearInformation(
                                "BOOKYEARKEY_ID",
                                companyCode,
                                bookyearDescription,
                                null,
                                isNoValueNA,
                                default(ResultAggregationMethod)
                            )
                        );

                    if (bookyearKey_id == null)
                    {
                        return UdfUtilities.GetExcelErrorWrapperNA(
                            owner,
                            executionOptions,
                            NAOrigin.NoData,
                            executionHints,
                            null,
                            "bookyearKey_id"
                        );
                    }

                    var parameterList= new ParameterList
                    {
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "COMPANY_CODE", "string", companyCode)
                        },
                        {
                            owner,
                            executionOptions,
                            new Parameter(owner, executionOptions, "bookyearKey_id", "int64", bookyearKey_id)
                        }
                    };

                    String executionHintOverall= null;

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

                var modelCheck= new UdfCheckAnswer(false, "itgenuck229", "Error on execution.");

                return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, modelCheck, String.Format("{0}", ex));
            }
        }
#endif
        #endregion

        #region Draritix.Producer.Control.UdfOctopus.IsPartitionCheckOk(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, string)
#if true
        /// <summary>
        /// Controleert of de partitie van het meegegeven administratienummer zichtbaar en geldig is.
        /// </summary>
        /// <param name="owner">Eigenaar van de uitvoering.</param>
        /// <param name="executionOptions">Opties toepasbaar op de uitvoering.</param>
        /// <param name="companyCode">Administratienummer.</param>
        /// <returns>Retourneert <c>true</c> als de partitie zichtbaar is en het administratienummer een bindvariabele of een getal is, <c>false</c> anders.</returns>
        private bool IsPartitionCheckOk(GlobalState owner, ExecutionOptions executionOptions, string companyCode)
        {
            if (!IsPartitionVisible(owner, executionOptions, companyCode))
            {
                return false;
            }

            if (!String.IsNullOrEmpty(companyCode) && companyCode.Contains("@"))
            {
                // Binding variable is not of type long.
                return true;
            }

            return UdfUtilities.IsLong(owner, executionOptions, companyCode);
        }
#endif
        #endregion
    }
}
