/*
 * Two host interfaces: the base one picks files and a folder, sets clipboard text and creates
 * icons; the derived one adds file pickers that also take a default extension and, for saving, an
 * overwrite prompt flag.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Producer;

public interface IDatabaseEditorHost
{
    string? ChooseOpenFile(string title, string filter, string? initialDirectory);

    IReadOnlyList<string> ChooseOpenFiles(string title, string filter, string? initialDirectory);

    string? ChooseSaveFile(string title, string filter, string? defaultFileName, string? initialDirectory);

    string? ChooseFolder(string title, string? initialDirectory);

    void SetClipboardText(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string text);

    object CreateIcon(string resourceName);
}

public interface IDatabaseEditorFileOptionsHost : IDatabaseEditorHost
{
    /// <summary>
    /// Overloads the base ChooseOpenFile with a defaultExtension; a caller holding only the base
    /// type sees the shorter form.
    /// </summary>
    string? ChooseOpenFile(string title, string filter, string? initialDirectory, string? defaultExtension);

    string? ChooseSaveFile(string title, string filter, string? defaultFileName, string? initialDirectory, string? defaultExtension, bool overwritePrompt);
}
