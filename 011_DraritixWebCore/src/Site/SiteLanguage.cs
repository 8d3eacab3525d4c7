using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Site;

/// <summary>
/// The language a page is rendered in for the current request.
///
/// <para>The value is held in an AsyncLocal, so it flows with the execution context of the request rather than with a thread, and texts and
/// exceptions further down the call chain use the same language as the page.</para>
/// </summary>
public static class SiteLanguage
{
    /// <summary>
    /// The claim in which the signed-in user's locale is found, e.g. <c>en-US</c> or <c>nl-NL</c>.
    /// </summary>
    public const string LOCALE_CLAIM = "locale";

    /// <summary>
    /// The language of the current execution context.
    /// </summary>
    private static readonly AsyncLocal<string> currentLanguage = new AsyncLocal<string>();

    /// <summary>
    /// The current language; English when none has been set.
    /// </summary>
    public static string Current => currentLanguage.Value ?? "en";

    /// <summary>
    /// Sets the current language for this execution context and returns it.
    /// </summary>
    public static string Use(string language)
    {
        currentLanguage.Value = language;

        return language;
    }

    /// <summary>
    /// Adds an endpoint filter to the builder which sets the current language to that of the signed-in user before the endpoint runs.
    /// </summary>
    public static TBuilder InLanguageOfSignedInUser<TBuilder>(this TBuilder builder) where TBuilder : IEndpointConventionBuilder =>
        builder.AddEndpointFilter(async (contextOfInvocation, following) =>
        {
            // The filter runs per invocation, so the language is set anew for every request
            // instead of lingering from an earlier one on the same thread.
            GlobalState stateOfInvocation = GlobalState.ForMethod(nameof(InLanguageOfSignedInUser));

            ExecutionOptions executionOptionsOfInvocation =
                AspNetCoreHelper.GetExecutionOptions(
                    stateOfInvocation,
                    contextOfInvocation.HttpContext
                );

            // Set before the endpoint runs so that texts and exceptions produced by it see this
            // language; a value set inside the endpoint does not flow back to this filter.
            Use(
                OfSignedInUser(
                    stateOfInvocation,
                    executionOptionsOfInvocation,
                    contextOfInvocation.HttpContext
                )
            );

            return await following(contextOfInvocation).ConfigureAwait(false);
        });

    /// <summary>
    /// The language in which to render for this user, derived from the locale claim of their account; English when it can not be determined.
    /// </summary>
    public static string OfSignedInUser(
        GlobalState       owner,
        ExecutionOptions? executionOptions,
        HttpContext       context
    )
    {
        // Anonymous requests or accounts without the claim give a null locale, which is passed on
        // as is.
        string? locale = context.User?.FindFirst(LOCALE_CLAIM)?.Value;

        try
        {
            // Only languages in the display list are accepted, with English as the default.
            return AspNetCoreHelper.GetLanguageCode(
                owner,
                executionOptions,
                  KnownLanguages.DisplayLanguages.Keys.ToList(),
                "en",
                context,
                null,
                locale,
                false,
                false,
                true
            );
        }
        catch (DraritixSystemException)
        {
            // A failure to determine the language never fails the request; the page is rendered in
            // English.
            return "en";
        }
    }
}
