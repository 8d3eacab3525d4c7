/*
 * Translation helper that takes the language from the execution options' GUI language and falls
 * back to the known default code.
 */
#nullable enable

using System.Resources;

using Draritix.Basics;

namespace Draritix.Data;

public sealed class SharedTranslationsHelper : BaseTranslationsHelper

{
    public SharedTranslationsHelper(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {
    }

    public override string GetLanguageCode(GlobalState owner,

                                           ExecutionOptions executionOptions)
    {
        // Only a null triggers the fallback, so an empty string is returned unchanged.
        return executionOptions.GuiLanguage ?? KnownLanguages.DefaultLanguageCode;

    }

}
