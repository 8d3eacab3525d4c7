using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Basic implementation of a view helper service.
/// </summary>
public abstract class ViewHelperServiceBase
{
    public ViewHelperServiceBase()
    {
        // Defaults so Owner and ExecutionOptions are set before Initialize runs.
        this.Owner = GlobalState.ForConstructor(nameof(ViewHelperServiceBase));
        this.ExecutionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(this.Owner, null, ".ctor", null);
    }

    /// <summary>
    /// Defaults used to serve a view that inherits AbstractSharedLayoutViewModel.
    /// </summary>
    /// <param name="httpContextAccessor">HTTP context accessor for generation of HREF links.</param>
    /// <param name="dataContext">Data context to execute the queries in.</param>
    protected void Initialize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataContextBase dataContext,
        IHttpContextAccessor httpContextAccessor)
    {
        // The data context is accepted but not stored here.
        HttpContextAccessor = httpContextAccessor;
        // Replaces the constructor defaults with the request's owner and options, which all later
        // translations use.
        Owner = owner;
        ExecutionOptions = executionOptions;
    }

    /// <summary>
    /// Provider to get context-sensitive properties from.
    /// </summary>
    protected IHttpContextAccessor HttpContextAccessor { get; private set; }

    /// <summary>
    /// Context owner, i.e. usually the connection itself.
    /// </summary>
    public GlobalState Owner { get; private set; }

    /// <summary>
    /// Execution options.
    /// </summary>
    public ExecutionOptions ExecutionOptions { get; private set; }

    /// <summary>
    /// Gets the translation for the specified text in the specified execution context, language and culture.
    /// </summary>
    /// <param name="text">Text to translate.</param>
    /// <param name="args">Optional arguments for the text of which the first is the language.</param>
    /// <returns>Translation in specified language and culture.</returns>
    public string? GetTranslation(
        string text,
        params object[] args)
    {
        // Null or empty text gives null without calling the translator.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        // Uses the current Owner and ExecutionOptions, so the result depends on whether Initialize
        // has run.
        return Helpers.Translations.GetTranslation(Owner, ExecutionOptions, text).FormatSafe(args);
    }

    /// <summary>
    /// Gets the translation for the specified key in the current language and culture.
    /// </summary>
    /// <param name="key">Key to translate.</param>
    /// <returns>Translation in current language and culture.</returns>
    public string GetTranslationOfKey(
        string key)
    {
        return ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, key);
    }
}
