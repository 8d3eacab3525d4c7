using System;

namespace Draritix.Basics;

/// <summary>
///     Defines good practice names of actors to be used with both trace messages and exceptions.
/// </summary>
public static class ErrorActors
{
    /// <summary>
    ///     Work originating from AI (Artificial Intelligence), Bits of AI or regarding AI.
    /// </summary>
    public const string Ai = "ai";

    /// <summary>
    ///     Work originating from a human or problems related to interaction with a human.
    /// </summary>
    public const string User = "user";

    public const string Forums = "forums";

    public static TException WithActor<TException>(this TException ex, GlobalState owner, ExecutionOptions executionOptions, string actor)
        where TException : Exception
    {
        // The actor is kept in ex.Data under the "draritix-exception-actor" key.
        ExtensionMethods.AddOrKeepUntyped(ex.Data, owner, executionOptions, "draritix-exception-actor", actor, false);

        // Returns the same instance so the call can sit inside a throw expression.
        return ex;
    }
}
