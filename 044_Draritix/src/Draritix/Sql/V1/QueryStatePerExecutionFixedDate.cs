/*
 * Captures one UTC instant and its local equivalent when an execution's query state is built. It
 * then returns those same stored values on every later call, so every date lookup in one execution
 * agrees. The three constructors differ only in where the UTC instant comes from. Each derives the
 * local value from the UTC one.
 */
using Draritix.Basics;

using Draritix.Data;

using Draritix.Sql.V1.Debugging;



using System;

using System.Diagnostics.CodeAnalysis;


using System.Runtime.CompilerServices;





namespace Draritix.Sql.V1;



public class QueryStatePerExecutionFixedDate : QueryStatePerExecution

{

    private readonly DateTime fixedLocalNowDateTime;

    private readonly DateTime fixedUtcNowDateTime;



    public QueryStatePerExecutionFixedDate(

        [NotNull] GlobalState owner,

        [NotNull] ExecutionOptions executionOptions,

        [NotNull] IProviderManager manager,

        [CallerMemberName]

        string caller = null)

        : base(

            owner,

            executionOptions,

            manager,

            caller)

    {

        DateTime? overriddenUtcNow = DateTimeSupport.OverriddenUtcNow;

        // A set DateTimeSupport.OverriddenUtcNow takes precedence. Only when it is null is the
        // clock read through PSqlDebugRuntime with these execution options.
        fixedUtcNowDateTime = overriddenUtcNow.HasValue ? overriddenUtcNow.GetValueOrDefault() : PSqlDebugRuntime.GetUtcNow(executionOptions);

        fixedLocalNowDateTime = DateTimeSupport.ToLocalDateTime(fixedUtcNowDateTime);

    }



    public QueryStatePerExecutionFixedDate(

        [NotNull] GlobalState owner,

        [NotNull] ExecutionOptions executionOptions,

        [NotNull] IProviderManager manager,

        DateTime fixedUtcNowDateTime,

        [CallerMemberName]

        string caller = null)

        : base(

            owner,

            executionOptions,

            manager,

            caller)

    {

        // SpecifyKind relabels without converting. For example, 10:00 of kind Local stays 10:00
        // but is treated as UTC from here on.
        this.fixedUtcNowDateTime = DateTime.SpecifyKind(fixedUtcNowDateTime, DateTimeKind.Utc);

        fixedLocalNowDateTime = DateTimeSupport.ToLocalDateTime(this.fixedUtcNowDateTime);

    }



    public QueryStatePerExecutionFixedDate(

        [NotNull] GlobalState owner,

        [NotNull] ExecutionOptions executionOptions,

        [NotNull] IQueryStatePerExecution queryStatePerExecution,

        [CallerMemberName]

        string caller = null)

        : base(

            owner,

            executionOptions,

            queryStatePerExecution,

            caller)

    {

        // This constructor does not consult DateTimeSupport.OverriddenUtcNow.
        fixedUtcNowDateTime = PSqlDebugRuntime.GetUtcNow(executionOptions);

        fixedLocalNowDateTime = DateTimeSupport.ToLocalDateTime(fixedUtcNowDateTime);

    }



    /// <summary>
    /// Both arguments are ignored. The value fixed at construction is returned unchanged.
    /// </summary>
    public override DateTime GetFixedLocalNowDateTime(GlobalState owner, ExecutionOptions executionOptions)

    {

        return fixedLocalNowDateTime;

    }



    public override DateTime GetFixedUtcNowDateTime(GlobalState owner, ExecutionOptions executionOptions)

    {

        return fixedUtcNowDateTime;

    }

}
