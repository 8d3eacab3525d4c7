/*
 * Turns calls to the SQL validation functions (e-mail, EU VAT, GUID, IBAN, number, phone number,
 * URI, VIES VAT) and to the JSON decode function into LINQ expression nodes while a statement is
 * translated. Each handler first checks the license feature, then checks that the argument count
 * is within its minimum and maximum. When the arguments are constants in a shape the handler
 * recognizes, it calls the target method at once and returns a typed constant. Otherwise it
 * coerces the arguments with Coerce and emits a call through a stored MethodInfo. Every handler
 * returns the same four-part tuple: the expression, a null second item, the folded value (null
 * when not folded) and a flag that is false only when the result was folded.
 */
using System;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Transforms an SQL statement to an expression.
/// In the process, check syntax and reference parts.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Handles is_email with one to three arguments: the address, a flag passed as
    /// modeVatInsteadOfTax (default false) and a flag passed as modeInternet (default true).
    /// Folding happens only for exactly one or exactly three constant arguments, so two arguments
    /// always go through the runtime call, even when both are constants.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_email
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      // The license check runs before the count check, so an unlicensed function is rejected
      // before its arguments are inspected or evaluated.
      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_email", sqlFunctionLowerCase);

      // Bounds the argument count to one through three, which the branches below depend on when
      // they test Length.
      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn336", expressions, 1, 3, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      // Stays null unless the call is folded; callers receive it as the third tuple item.
      Object returnValueForConstant = null;

      // True while the result is a runtime call; each branch that folds the value into a constant
      // sets it to false.
      Boolean notOwnedExpression = true;

      // Declared type of a folded constant; typing it bool? lets a null result from the validator
      // be stored in the constant.
      System.Type           typeofResolved = typeof(bool?);

      if (expressions.Length == 3 && expressions[0] is ConstantExpression valueExpressionEmailAddress && expressions[1] is ConstantExpression valueExpressionModeVatInsteadOfTax && expressions[2] is ConstantExpression valueExpressionModeInternet)
      {
        String? emailAddress    = DataBasicUtility.ConvertToString (owner, executionOptions, valueExpressionEmailAddress.Value);
        bool? modeVatInsteadOfTax =  DataUtility.ConvertToBoolean(owner, executionOptions, valueExpressionModeVatInsteadOfTax.Value);
        bool? modeInternet =  DataUtility.ConvertToBoolean(owner, executionOptions, valueExpressionModeInternet.Value);
        // A null flag from ConvertToBoolean falls back to false and true, the same defaults the
        // shorter forms use. Any exception from IsEmail is raised here, during translation, not
        // when the compiled expression runs.
        returnValueForConstant =  IsEmail(owner, executionOptions, sqlExecutionStep, queryState.Manager, emailAddress, modeVatInsteadOfTax ?? false, modeInternet ?? true);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? emailAddress = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // A single constant uses the fixed defaults false and true and needs no other conversion.
        returnValueForConstant =  IsEmail(owner, executionOptions, sqlExecutionStep, queryState.Manager, emailAddress, false, true);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // Runtime path: the address is coerced to a string expression, so it is computed each time
        // the compiled expression is invoked.
        Expression emailAddressExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // A missing second argument becomes constant false. A present one is coerced to boolean,
        // and Expression.Coalesce replaces a null with false at run time, so the call always
        // receives a non-null flag.
        Expression modeVatInsteadOfTaxExpression =
          expressions.Length < 2
            ? Expression.Constant(false, typeof(bool))
            : Expression.Coalesce(Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1]), Expression.Constant(false, typeof(bool)));

        // Same rule for the third argument with default true. Example: is_email(col, 1) coerces
        // the second argument and passes constant true here.
        Expression modeInternetExpression =
          expressions.Length < 3
            ? Expression.Constant(true, typeof(bool))
            : Expression.Coalesce(Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[2]), Expression.Constant(true, typeof(bool)));

        // Owner, options and step come from the shared parameter expressions, not from the current
        // values, while the manager is captured as a constant from queryState.Manager at
        // translation time. The argument count and types must match the method behind
        // isEmailMethodInfo, or Expression.Call throws.
        expression =
          Expression.Call
          (
            isEmailMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            emailAddressExpression,
            modeVatInsteadOfTaxExpression,
            modeInternetExpression
          );
      }

      // The second tuple item is null in every handler here.
      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Handles is_eu_vat with exactly one argument. A constant is checked once during translation;
    /// any other argument goes through isEuVatMethodInfo at run time.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_eu_vat
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_eu_vat", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn365", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type           typeofResolved = typeof(bool?);

      // The count check already allows only one argument, so folding depends only on whether that
      // argument is a ConstantExpression. Any exception from IsEuVat is raised here, during
      // translation.
      if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? eu_vat = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        returnValueForConstant =  IsEuVat(owner, executionOptions, sqlExecutionStep, queryState.Manager, eu_vat);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // Runtime path: the VAT value is coerced to a string expression and checked on each
        // invocation.
        Expression eu_vatExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // The manager is embedded as a constant, while owner, options and step stay bound to the
        // shared parameter expressions.
        expression =
          Expression.Call
          (
            isEuVatMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            eu_vatExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Handles is_eu_vat_reason, which resolves to a String instead of bool? and otherwise follows
    /// the same folding and runtime paths as is_eu_vat.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_eu_vat_reason
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      // Uses the same license key as is_eu_vat, so both functions are enabled or rejected
      // together.
      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_eu_vat", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn378", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      // The constant is typed String, so a folded null reason stays a typed null string.
      System.Type           typeofResolved = typeof(String);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? eu_vat = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // The reason is computed once for a constant input and stored in the constant.
        returnValueForConstant =  IsEuVatReason(owner, executionOptions, sqlExecutionStep, queryState.Manager, eu_vat);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        Expression eu_vatExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        expression =
          Expression.Call
          (
            isEuVatReasonMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            eu_vatExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }
    /// <summary>
    /// Handles is_guid with exactly one argument. Unlike the other handlers, the value is passed as
    /// an untyped object in both paths, not converted to a string first.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_guid
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_guid", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn253", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type           typeofResolved = typeof(bool?);
      // There is no Length test because the count check allows exactly one argument.
      if (expressions[0] is ConstantExpression valueExpression)
      {
        Object guid = valueExpression.Value; // Warning: value can be null.
        // The raw constant value reaches IsGuid with whatever CLR type the literal has, including
        // null.
        returnValueForConstant = IsGuid(owner, executionOptions, sqlExecutionStep, guid);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // The argument is coerced to object rather than string, matching the untyped value passed
        // in the folded branch.
        Expression objectWithGuidExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // This call passes no queryState.Manager constant, unlike the other validation calls in this
        // file.
        expression =
          Expression.Call
          (
            isGuidMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            objectWithGuidExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Handles is_iban with the IBAN and an optional strict flag that defaults to false.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_iban
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_iban", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn337", expressions, 1, 2, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;
      System.Type typeofResolved = typeof(bool?);

      // Folds only when both arguments are constants; a constant IBAN with a non-constant flag
      // goes through the runtime call.
      if (expressions.Length == 2 && expressions[0] is ConstantExpression valueExpressionIban && expressions[1] is ConstantExpression valueExpressionStrict)
      {
        String? iban    = DataBasicUtility.ConvertToString (owner, executionOptions, valueExpressionIban.Value);
        bool? strict =       DataUtility.ConvertToBoolean(owner, executionOptions, valueExpressionStrict.Value);
        // A null strict value falls back to false, the same as omitting the flag.
        returnValueForConstant =  IsIban(owner, executionOptions, sqlExecutionStep, queryState.Manager, iban, strict ?? false);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? iban = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // The single-argument form uses non-strict mode.
        returnValueForConstant =  IsIban(owner, executionOptions, sqlExecutionStep, queryState.Manager, iban, false);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        Expression ibanExpression =  Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // After the count check, Length != 2 means exactly one argument, so the flag is constant
        // false. A present flag is coerced, and a null is replaced by false at run time.
        Expression modeStrictExpression =
          expressions.Length != 2
            ? Expression.Constant(false, typeof(bool))
            : Expression.Coalesce(Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1]), Expression.Constant(false, typeof(bool)));

        // Same argument layout as the other runtime calls: the shared parameters, the manager
        // constant, then the IBAN and the non-null strict flag.
        expression = Expression.Call(isIbanMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager), ibanExpression, modeStrictExpression);
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Handles is_number with a value and an optional format string. The value is kept as an
    /// untyped object in both paths, and an omitted format is passed as null.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_number
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_number", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn249", expressions, 1, 2, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type           typeofResolved = typeof(bool?);

      if (expressions.Length == 2 && expressions[0] is ConstantExpression valueExpressionNumberWithFormat && expressions[1] is ConstantExpression valueExpressionFormat)
      {
        // The value is not converted to a string, so IsNumber receives the literal's own type;
        // only the format is converted.
        Object numberWithFormat         =                   valueExpressionNumberWithFormat.Value;
        String? formatOfNumberWithFormat =  DataBasicUtility.ConvertToString(owner, executionOptions, valueExpressionFormat.Value);
        returnValueForConstant          = IsNumber(owner, executionOptions, sqlExecutionStep, queryState.Manager, numberWithFormat, formatOfNumberWithFormat);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        Object numberWithFormat = valueExpression.Value;
        // A null format marks the one-argument form.
        returnValueForConstant =  IsNumber(owner, executionOptions, sqlExecutionStep, queryState.Manager, numberWithFormat, null);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // Coerced to object, mirroring the unconverted constant value in the folded branches.
        Expression numberWithFormatExpression =
          Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // The omitted format is a null constant typed String, matching the coerced string used
        // when a format is given.
        Expression formatOfNumberWithFormatExpression =
          expressions.Length == 2
            ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
            : Expression.Constant(null, typeof(String));

        expression
          = Expression.Call
          (
            isNumberMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            numberWithFormatExpression,
            formatOfNumberWithFormatExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Handles is_phone_number with the number and an optional region string, which is null when
    /// omitted.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_phone_number
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_phone_number", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn355", expressions, 1, 2, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type           typeofResolved = typeof(bool?);

      // Folds only when both the number and the region are constants; both are converted to
      // strings before IsPhoneNumber runs.
      if (expressions.Length == 2 && expressions[0] is ConstantExpression valueExpressionNumber && expressions[1] is ConstantExpression valueExpressionRegion)
      {
        String? phoneNumber = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpressionNumber.Value);
        String? region = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpressionRegion.Value);
        returnValueForConstant = IsPhoneNumber(owner, executionOptions, sqlExecutionStep, queryState.Manager, phoneNumber, region);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? phoneNumber = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // The one-argument form passes a null region.
        returnValueForConstant = IsPhoneNumber(owner, executionOptions, sqlExecutionStep, queryState.Manager, phoneNumber, null);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        Expression phoneNumberExpression =
          Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // Without a second argument the region is a null constant typed String, matching the
        // coerced region of the two-argument form.
        Expression regionExpression =
          expressions.Length == 2
            ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
            : Expression.Constant(null, typeof(String));

        expression
          = Expression.Call
          (
            isPhoneNumberMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            phoneNumberExpression,
            regionExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }
    /// <summary>
    /// Handles is_uri with exactly one argument, converted to a string in both paths.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_uri
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_uri", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn338", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type           typeofResolved = typeof(bool?);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? uri = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // A constant URI is checked once here, and the bool? result becomes the constant.
        returnValueForConstant = IsUri(owner, executionOptions, sqlExecutionStep, queryState.Manager, uri);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // Runtime path: the argument is coerced to a string expression and passed to
        // isUriMethodInfo on each invocation.
        Expression uriExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        expression
          = Expression.Call
          (
            isUriMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            uriExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }
    /// <summary>
    /// Handles is_vies_eu_vat with exactly one argument. It has its own license key, separate from
    /// is_eu_vat.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionIs_vies_eu_vat
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_is_vies_eu_vat", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn367", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      System.Type typeofResolved = typeof(bool?);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? eu_vat = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // For a constant, IsViesEuVat runs during translation, so its result is fixed in the
        // expression and not computed again when the compiled expression runs.
        returnValueForConstant = IsViesEuVat(owner, executionOptions, sqlExecutionStep, queryState.Manager, eu_vat);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else
      {
        // Runtime path: the VAT value is coerced to a string and checked on each invocation
        // through isViesEuVatMethodInfo.
        Expression eu_vatExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        expression
          = Expression.Call
          (
            isViesEuVatMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            SqlExecutionStepParameterExpression,
            Expression.Constant(queryState.Manager),
            eu_vatExpression
          );
      }

      return (expression, null, returnValueForConstant, notOwnedExpression);
    }

    /// <summary>
    /// Function 'fenladex_sql_func_jsondecode'.
    /// </summary>
    private (Expression, bool?, Object, bool) HandleFunctionJsonDecode
    (
      GlobalState         owner,
      ExecutionOptions    executionOptions,
      SqlExecutionStep    sqlExecutionStep,
      IProviderManager    manager,
      ExpressionAndFilter[] expressionAndFilters,
      Expression[] expressions,
      String              sqlFunctionLowerCase
    )
    {
      #region Check

      // The function name and the license key are the same string.
      CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_jsondecode", sqlFunctionLowerCase);

      ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn166", expressions, 1, 1, sqlFunctionLowerCase);

      #endregion Check

      Expression expression;
      Object returnValueForConstant = null;

      Boolean notOwnedExpression = true;

      // Resolves to String; a null input produces a typed null string constant.
      System.Type typeofResolved = typeof(String);

      if (expressions.Length == 1 && expressions[0] is ConstantExpression valueExpression)
      {
        String? jsonEncodedObject = DataBasicUtility.ConvertToString(owner, executionOptions, valueExpression.Value);
        // A null string skips JsonDecode and leaves the folded value null, so JsonDecode only ever
        // receives a non-null string here.
        returnValueForConstant = jsonEncodedObject == null ? null : JsonDecode(owner, executionOptions, sqlExecutionStep, jsonEncodedObject!);

        expression = Expression.Constant(returnValueForConstant, typeofResolved);
        notOwnedExpression = false;
      }
      else 
      {
        // Runtime path: the argument is coerced to a string expression, which the condition below
        // tests before decoding.
        Expression jsonEncodedObjectExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

        // Expression.Condition tests for null first, so stringJsonDecodeMethodInfo is invoked only
        // for non-null strings, keeping the same null rule as the folded branch. Example: a null
        // column value yields a null String without a decode call.
        expression
          = Expression.Condition
          (
            Expression.Equal(jsonEncodedObjectExpression, Expression.Constant(null, jsonEncodedObjectExpression.Type)),
            Expression.Constant(null, typeofResolved),
            Expression.Call
            (
              stringJsonDecodeMethodInfo,
              OwnerParameterExpression,
              ExecutionOptionsParameterExpression,
              SqlExecutionStepParameterExpression,
              jsonEncodedObjectExpression
            )
          );
      }

      // The fourth item is false only when the constant branch ran; a conditional expression keeps
      // it true.
      return (expression, null, returnValueForConstant, notOwnedExpression);
    }
  }
