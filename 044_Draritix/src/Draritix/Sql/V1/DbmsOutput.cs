using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utility for all database dbms_output functions.
/// </summary>
public static class DbmsOutput
{
    /// <summary>
    /// Package identifier.
    /// </summary>
    private const string PackageName = "dbms_output";

    /// <summary>
    /// Resolved once when the class initialises, so a missing or renamed Put fails at startup
    /// instead of at the first script call. The builder embeds this MethodInfo in every compiled
    /// call expression.
    /// </summary>
    private static readonly MethodInfo dbmsOutputPutMethodInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(DbmsOutput).GetMethod("Put", BindingFlags.Public | BindingFlags.Static)
                          , "Put");

    /// <summary>
    /// Same early resolution for PutLine; the name string must match the public static method, or
    /// Demand rejects it.
    /// </summary>
    private static readonly MethodInfo dbmsOutputPutLineMethodInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(DbmsOutput).GetMethod("PutLine", BindingFlags.Public | BindingFlags.Static)
                          , "PutLine");

    /// <summary>
    /// Validate the calling of functions for this package.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="packages">Collection of packages.</param>
    public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    {
        // The package is registered under "dbms_output"; scripts reach put and put_line through
        // this package name.
        var package =
            packages.Add(
                owner
                , executionOptions
                , PackageName
                , "Print output utilities"
                , "The dbms_output package provides functions to send text to an output channel.");

        // One parameter list is shared by both put and put_line, so a change here alters the
        // signature of both functions.
        TableFunctionParameterList parameters = new TableFunctionParameterList(2);

        // txt comes first, which makes it the single positional argument of the one-argument form.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, "txt", "string", "varchar2", false, null, "Text to print."));
        // channel is optional; when it is left out, the builder passes a null string instead of a
        // converted value.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, "channel", "string", "varchar2", false, null, "Label of the channel."));

        package.Functions.AddFunction(
            owner
            , executionOptions
            , "put"
            , "Print text"
            , "Output the text supplied as parameter. An optional second parameter is the text label of the channel."
            , PutBuilder
            , parameters);

        package.Functions.AddFunction(
            owner
            , executionOptions
            , "put_line"
            , "Print line of text"
            , "Output the text supplied as parameter and add a linefeed. An optional second parameter is the text label of the channel."
            , PutLineBuilder
            , parameters);
    }

    /// <summary>
    /// Generates an expression for calling the Put function.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="sqlExecutionStep">Execution information</param>
    /// <param name="expressions">Expressions to pass for parameters.</param>
    /// <param name="scope">Session scope.</param>
    public static System.Linq.Expressions.Expression PutBuilder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Dictionary<string, System.Linq.Expressions.Expression> expressions, PSqlScope? scope)
    {
        // The scope supplies the provider manager that is baked into the call as a constant, so no
        // expression can be built without it.
        if (scope is null)
        {
            // This code differs from PutLine's (itgenpse118), so the failing builder can be told
            // apart.
            throw
                new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenpse117"
                    , "Missing scope."
                );
        }

        // Accepts one or two arguments: text alone, or text plus channel. Zero or three arguments
        // are rejected with itgenpse086.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager, "itgenpse086", expressions, 1, 2, "Put");

        // txt is demanded (true), channel is not (false). Together with the count check, this
        // keeps the txt argument present.
        var txtParameterExpression    = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "txt", true);
        // Null here means the caller did not supply a channel.
        var channelParameterExpression = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "channel", false);

        // The argument order must match Put's signature: channel comes before txt, even though the
        // script passes txt first.
        return
            System.Linq.Expressions.Expression.Call(
                dbmsOutputPutMethodInfo
                , [
                    // Parameter selection.
                    TransformToExpression.OwnerParameterExpression
                    , TransformToExpression.ExecutionOptionsParameterExpression
                    , TransformToExpression.SqlExecutionStepParameterExpression

                    // Function custom content.
                    , System.Linq.Expressions.Expression.Constant(scope.Manager, typeof(IProviderManager))
                    , channelParameterExpression is null ? System.Linq.Expressions.Expression.Constant(default, typeof(string)) : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, channelParameterExpression)
                    , Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, txtParameterExpression)

                    // Limitation to prevent differing results through differing execution moments.
                    , System.Linq.Expressions.Expression.Property(null, typeof(DateTime), "UtcNow")
                ]);
    }

    /// <summary>
    /// Outputs text.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="sqlExecutionStep">Execution information</param>
    /// <param name="manager">PSQL manager (contains providers to use).</param>
    /// <param name="txt">Text to output.</param>
    /// <param name="channel">Output channel.</param>
    /// <param name="occurrenceTimeUtc">UTC occurrence moment; meant to be used not directly, but in connection with calendar, fact or period sets instead.</param>
    public static void Put(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IProviderManager manager, string? channel, string? txt, DateTime occurrenceTimeUtc)
    {
        // Note the abstraction.
        manager.WriteToDbmsOutput(owner, executionOptions, channel, txt!, occurrenceTimeUtc);
    }

    /// <summary>
    /// Generates an expression for calling the PutLine function.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="sqlExecutionStep">Execution information</param>
    /// <param name="expressions">Expressions to pass for parameters.</param>
    /// <param name="scope">Session scope.</param>
    public static System.Linq.Expressions.Expression PutLineBuilder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Dictionary<string, System.Linq.Expressions.Expression> expressions, PSqlScope? scope)
    {
        // Same guard as in PutBuilder; the manager from the scope is needed to build the call.
        if (scope is null)
        {
            // Uses its own code, itgenpse118, separate from Put's.
            throw
                new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenpse118"
                    , "Missing scope."
                );
        }

        // Same one-to-two argument rule as put, reported under code itgenpse084.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, scope.Manager, "itgenpse084", expressions, 1, 2, "PutLine");

        // Same lookup rules as PutBuilder: txt is required and channel is optional.
        var txtParameterExpression    = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "txt", true);
        // A missing channel becomes a null string constant below.
        var channelParameterExpression = ExpressionUtility.GetParameterByName(owner, executionOptions, expressions, "channel", false);

        // Apart from the target method, this is the same call shape as PutBuilder, with channel
        // before txt and the moment read at run time.
        return
            System.Linq.Expressions.Expression.Call(
                dbmsOutputPutLineMethodInfo
                , [
                    // Parameter selection.
                    TransformToExpression.OwnerParameterExpression
                    , TransformToExpression.ExecutionOptionsParameterExpression
                    , TransformToExpression.SqlExecutionStepParameterExpression

                    // Function custom content.
                    , System.Linq.Expressions.Expression.Constant(scope.Manager, typeof(IProviderManager))
                    , channelParameterExpression is null ? System.Linq.Expressions.Expression.Constant(default, typeof(string)) : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, channelParameterExpression)
                    , Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, txtParameterExpression)

                    // Limitation to prevent differing results through differing execution moments.
                    , System.Linq.Expressions.Expression.Property(null, typeof(DateTime), "UtcNow")
                ]);
    }

    /// <summary>
    /// Outputs a line of text.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="sqlExecutionStep">Execution information</param>
    /// <param name="manager">PSQL manager (contains providers to use).</param>
    /// <param name="txt">Text to output.</param>
    /// <param name="channel">Output channel.</param>
    /// <param name="occurrenceTimeUtc">UTC occurrence moment; meant to be used not directly, but in connection with calendar, fact or period sets instead.</param>
    public static void PutLine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IProviderManager manager, string? channel, string? txt, DateTime occurrenceTimeUtc)
    {
        // Note the abstraction.
        manager.WriteLineToDbmsOutput(owner, executionOptions, channel, txt!, occurrenceTimeUtc);
    }
}
