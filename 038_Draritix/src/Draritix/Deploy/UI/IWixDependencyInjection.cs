/*
 * Declares what UI code can ask of the installer session. That covers product code, name, version
 * and build number, database summary details, and bitmaps by name. It also covers whether the run
 * is installing, uninstalling or repairing, reading and writing session and runtime values, and
 * shell navigation between dialogs. Every method takes the SessionState as its first argument; the
 * four properties take none.
 */
using Draritix.Deploy.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Draritix.Deploy.UI;

[SuppressMessage("Obfuscation", "*", Justification = "Used through external DLL.", MessageId = "Exclude")]
[SuppressMessage("Obfuscation", "*", Justification = "Used through external DLL.", MessageId = "Feature")]
[SuppressMessage("Obfuscation", "*", Justification = "Used through external DLL.", MessageId = "renaming")]
[Obfuscation(Feature="renaming", Exclude = true, ApplyToMembers = true)]
public interface IWixDependencyInjection
{
    string GetProductCode(SessionState sessionState);
    string GetProductName(SessionState sessionState);
    string GetProductNameWithoutMarks(SessionState sessionState);
    string GetProductVersion(SessionState sessionState);
    string GetBuildNumber(SessionState sessionState);
    DateTime GetDatabaseSummaryInfoCreateTime(SessionState sessionState);
    string GetDatabaseSummaryInfoAuthor(SessionState sessionState);
    System.Drawing.Bitmap GetResourceBitmap(SessionState sessionState, string name);
    bool IsInstalling(SessionState sessionState);
    bool IsUninstalling(SessionState sessionState);
    bool IsRepairing(SessionState sessionState);
    string GetRuntimePropertyValue(SessionState sessionState, string name);
    string GetSessionPropertyValue(SessionState sessionState, string name);
    void SetSessionPropertyValue(SessionState sessionState, string name, string value);
    string GetRuntimeGetDirectoryPath(SessionState sessionState, string name);

    void ShellCancel(SessionState sessionState);
    void ShellGoPrev(SessionState sessionState);
    void ShellGoNext(SessionState sessionState);
    void ShellExit(SessionState sessionState);
    /// <summary>
    /// Moves to a dialog by numeric position; IndexOfDialog maps a dialog Type to an int for
    /// callers that know only the type.
    /// </summary>
    void ShellGoTo(SessionState sessionState, int index);

    void ShellStartExecute(SessionState sessionState);
    int IndexOfDialog(SessionState sessionState, Type type);
    bool ShellIsDemoMode { get; }
    /// <summary>
    /// Read-only status values exposed without a SessionState argument.
    /// </summary>
    string LogFilePath { get; }

    bool UserInterrupted { get; }
    bool ErrorDetected { get; }
}
