using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.UDF;

namespace Draritix.Producer.Control;

/// <summary>
///   Class with public functions (labeled as User Defined Function).
/// </summary>
public class UdfFacebook : UdfBase
{
  /// <summary>
  ///   Current implementation as singleton.
  /// </summary>
  public static UdfFacebook Current
  {
    // Double-checked lazy creation, so concurrent first calls produce only one instance.
    get
    {
      if (_current == null)
      {
        // The second null check inside the lock stops a thread that waited on the lock from
        // creating a second instance.
        lock (_currentCreationLock)
        {
          if (_current == null)
          {
            _current =
              new UdfFacebook();
          }
        }
      }

      return
        _current;
    }
  }

  private static UdfFacebook? _current;

  private static readonly object
    _currentCreationLock =
      new();

  /// <summary>
  ///   Provider providing access to the environment.
  /// </summary>
  public override string Provider =>
    "Facebook";

  #region MyAdAccounts
#pragma warning disable IDE1006
  private static readonly
    DatabaseColumn
      _id;
#pragma warning restore IDE1006
  #endregion // MyAdAccounts

  /// <summary>
  /// Builds the shared id column once per process, using an automatic global state because no
  /// caller context exists yet.
  /// </summary>
  static UdfFacebook()
  {
    Basics.GlobalState
      ownerStatic =
        Basics.GlobalState.ForAuto();

    ExecutionOptions
      executionOptionsStatic =
        ProducerExecutionOptions.GetExecutionOptions(
          ownerStatic,
          null,
          null,
          false
        );

    // Used only as the account filter in GetFacebookAdAccountInformation.
    _id =
      new DatabaseColumn(
        ownerStatic,
        executionOptionsStatic,
        1,
        "id",
        "string",
        null
      );
  }

  /// <summary>
  ///   Function to return a single value of the current user.
  /// </summary>
  /// <param name="owner">For correct execution of API functions.</param>
  /// <param name="executionOptions">For correct execution of API functions.</param>
  /// <param name="fieldName">Facebook entity field name.</param>
  /// <param name="executionHint">Hints for the execution.</param>
  /// <param name="isNoValueNA">Indication if no values is converted to a #N/A.</param>
  /// <param name="resultAggregationMethod">Method to aggregate multiple rows to one value.</param>
  /// <returns>Single value based on dispatched request identified by key.</returns>
  public object GetFacebookMeInformation(
    Basics.GlobalState owner,
    ExecutionOptions executionOptions,
    string fieldName,
    string executionHint,
    bool isNoValueNA,
    ResultAggregationMethod resultAggregationMethod
  )
  {
    // Hints are parsed before the try block, so the error wrappers in the catch can always use
    // them; a parse failure itself propagates to the caller.
    ExecutionHints
      hints =
        ExecutionHints
         .Parse(
            owner,
            executionOptions,
            executionHint
          );

    try
    {
      ConnectionManager
        connectionManager =
          Data.DataContext
             .Current
             .GetConnectionManager(
                owner,
                executionOptions
              );

      // The installation check runs before the field name check, so a missing connection takes
      // precedence over a missing field name.
      UdfCheckAnswer
        installationCheckAnswer =
          IsInstalled(
            owner,
            executionOptions
          );

      if (!installationCheckAnswer
       .IsSuccess)
      {
        return
          UdfUtilities
           .GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              hints,
              installationCheckAnswer
            );
      }

      if (string.IsNullOrEmpty(fieldName))
      {
        return
          UdfUtilities.GetExcelErrorWrapperNA(
            owner,
            executionOptions,
            NAOrigin.MissingFieldName,
            hints
          );
      }

      const string
        tableName =
          "Me";

      EntityFieldCollection
        tableEntityFields =
          UdfUtilities
              .GetEntityFieldsOfTable(
              owner,
              executionOptions,
              null,
              connectionManager,
              tableName
            );

      // Null entity fields mean the table is unknown to the connection, and the call ends in a
      // #N/A.
      if (tableEntityFields != null)
      {
        QueryObject
          listQuery =
            new();

        // The name is validated before it is used as a select column.
        UdfUtilities
         .CheckFieldName(
            owner,
            executionOptions,
            fieldName
          );

        listQuery.SelectFields =
        [
          new DatabaseColumn(
            owner,
            executionOptions,
            fieldName
          )
        ];

        ParameterList
          methodParameters =
            new();

        // Null session id: results are not tied to a cached session.
        const string
          cachedSessionId =
            null;

        return
          UdfUtilities
           .GetResults(
              owner,
              executionOptions,
              cachedSessionId,
              tableEntityFields,
              listQuery,
              isNoValueNA,
              resultAggregationMethod,
              hints,
              fieldName,
              methodParameters
            );
      }

      // Generate a #N/A with the error message as result.
      return
        UdfUtilities
         .GetExcelErrorWrapperNA(
            owner,
            executionOptions,
            NAOrigin
             .MissingEntityFields,
            hints
          );
    }
    catch (Exception ex)
    {
      // The exception is handled and then converted into a #N/A value, so the worksheet formula
      // never throws.
      UdfUtilities
       .HandleUdfException(
          owner,
          executionOptions,
          ex
        );

      UdfCheckAnswer
        checkAnswer =
          new(
            false,
            "itgenuck074",
            "Error occurred."
          );

      return
        UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          hints,
          checkAnswer,
          $"{ex}"
        );
    }
  }

  #region MyAdAccounts
  /// <summary>
  ///   Function to return a single value of an ad account of the current user.
  /// </summary>
  /// <param name="owner">For correct execution of API functions.</param>
  /// <param name="executionOptions">For correct execution of API functions.</param>
  /// <param name="fieldName">Facebook entity field name.</param>
  /// <param name="accountId">Filter on account_q type account identifier.</param>
  /// <param name="executionHint">Hints for the execution.</param>
  /// <param name="isNoValueNA">Indication if no values is converted to a #N/A.</param>
  /// <param name="resultAggregationMethod">Method to aggregate multiple rows to one value.</param>
  /// <returns>Single value based on dispatched request identified by key.</returns>
  public object GetFacebookAdAccountInformation(
    Basics.GlobalState owner,
    ExecutionOptions executionOptions,
    string fieldName,
    string accountId,
    string executionHint,
    bool isNoValueNA,
    ResultAggregationMethod resultAggregationMethod
  )
  {
    ExecutionHints
      hints =
        ExecutionHints
         .Parse(
            owner,
            executionOptions,
            executionHint
          );

    try
    {
      ConnectionManager
        connectionManager =
          Data.DataContext
             .Current
             .GetConnectionManager(
                owner,
                executionOptions
              );

      UdfCheckAnswer
        installationCheckAnswer =
          this
           .IsInstalled(
              owner,
              executionOptions
            );

      if (!installationCheckAnswer
       .IsSuccess)
      {
        return
          UdfUtilities
           .GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              hints,
              installationCheckAnswer
            );
      }

      if (string.IsNullOrEmpty(fieldName))
      {
        return
          UdfUtilities.GetExcelErrorWrapperNA(
            owner,
            executionOptions,
            NAOrigin.MissingFieldName,
            hints
          );
      }

      // NS not possible, because context depends on service endpoint path.
      string
        tableName =
          "MyAdAccounts";

      EntityFieldCollection
        tableEntityFields =
          UdfUtilities
              .GetEntityFieldsOfTable(
              owner,
              executionOptions,
              null,
              connectionManager,
              tableName
            );

      if (tableEntityFields != null)
      {
        QueryObject
          listQuery =
            new();

        UdfUtilities
         .CheckFieldName(
            owner,
            executionOptions,
            fieldName
          );

        listQuery.SelectFields =
        [
          new DatabaseColumn(
            owner,
            executionOptions,
            fieldName
          )
        ];

        ParameterList
          methodParameters =
            new();

        // Without an account id, every ad account of the user is included, and multiple rows are
        // combined by the aggregation method.
        if (!string.IsNullOrEmpty(accountId))
        {
          listQuery.AddFilter(
            owner,
            executionOptions,
            _id,
            CompareOperator.Equals,
            accountId
          );
        }

        const string
          cachedSessionId =
            null;

        return
          UdfUtilities
           .GetResults(
              owner,
              executionOptions,
              cachedSessionId,
              tableEntityFields,
              listQuery,
              isNoValueNA,
              resultAggregationMethod,
              hints,
              fieldName,
              methodParameters
            );
      }

      // Generate a #N/A with the error message as result.
      return
        UdfUtilities
         .GetExcelErrorWrapperNA(
            owner,
            executionOptions,
            NAOrigin
             .MissingEntityFields,
            hints
          );
    }
    catch (Exception ex)
    {
      UdfUtilities
       .HandleUdfException(
          owner,
          executionOptions,
          ex
        );

      UdfCheckAnswer
        checkAnswer =
          new(
            false,
            "itgenuck075",
            "Error occurred."
          );

      return
        UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          hints,
          checkAnswer,
          $"{ex}"
        );
    }
  }
  #endregion // MyAdAccounts
}
