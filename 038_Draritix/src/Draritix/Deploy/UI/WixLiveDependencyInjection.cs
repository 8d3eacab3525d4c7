/*
 * Wraps a WixSharp ManagedForm so that custom UI form code can read MSI product data, read and
 * write session properties, and move the installer wizard. Runtime and session lookups go through
 * GetMsiRuntime, which checks the form, its shell and its MSI runtime in that order. Each failure
 * along that path becomes a DeployException with its own code: one code when the access throws,
 * and another when it returns null. Every public call is logged through LogUtility under its own
 * code. The Shell* methods call managedForm.Shell directly and have no such wrapping.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Draritix.Deploy.Runtime;
using Microsoft.Deployment.WindowsInstaller;
using WixSharp;
using WixSharp.UI.Forms;
using Session = WixSharp.ISession;

namespace Draritix.Deploy.UI;

/// <summary>
/// Live dependency injection for use in a CustomUI form.
/// </summary>
[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
class WixLiveDependencyInjection : IWixDependencyInjection
{
  /// <summary>
  /// Assigned only in the constructor, which throws before assignment when given null.
  /// </summary>
  ManagedForm managedForm;

  [Obfuscation(Feature = "renaming", Exclude = true)]
  MsiRuntime GetMsiRuntime(SessionState sessionState)
  {
    ManagedForm managedForm;

    try
    {
      managedForm = this.managedForm;
    }
    catch (Exception exc)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj387"
        , "There is no managed form known."
        , innerException: exc);
    }

    if (managedForm == null)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj384"
        , "There is no managed form known.");
    }

    // The shell is checked before the runtime, so a form without a shell fails with itgenmsj391 or
    // itgenmsj390 even if it has an MSI runtime.
    IManagedUIShell shell;

    try
    {
      shell = managedForm.Shell;
    }
    catch (Exception exc)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj391"
        , "There is no shell for '" + managedForm.Name + "'."
        , innerException: exc);
    }

    if (shell == null)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj390"
        , "There is no shell for '" + managedForm.Name + "'.");
    }

    MsiRuntime runtime;
    try
    {
      runtime = managedForm.MsiRuntime;
    }
    catch (Exception exc)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj388"
        , "There is no MSI runtime for '" + managedForm.Name + "'."
        , innerException: exc);
    }

    if (runtime == null)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj385"
        , "There is no MSI runtime for '" + managedForm.Name + "'.");
    }

    return runtime;
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  Session GetMsiRuntimeSession(SessionState sessionState)
  {
    // No lookup is cached, so every call repeats the whole form, shell and runtime check chain.
    var msiRuntime = GetMsiRuntime(sessionState);

    Session session;

    try
    {
      session = msiRuntime.Session;
    }
    catch (Exception exc)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj389"
        , "There is no MSI runtime session for '" + managedForm.Name + "'."
        , innerException: exc);
    }

    if (session == null)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj386"
        , "There is no MSI runtime session for '" + managedForm.Name + "'.");
    }

    return session;
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  Microsoft.Deployment.WindowsInstaller.Session GetMsiRuntimeMsiSession(SessionState sessionState)
  {
    var msiRuntime = GetMsiRuntime(sessionState);

    Microsoft.Deployment.WindowsInstaller.Session session;

    try
    {
      session = msiRuntime.MsiSession;

      // This throw sits inside the try, so the catch below rewraps it. Callers therefore see
      // itgenmsj394, with itgenmsj393 as the inner exception, both for a null session and for a
      // failing access.
      if (session is null)
      {
        throw new DeployException(
          sessionState
          , "itgenmsj393"
          , "There is no MSI runtime MSI session for '" + managedForm.Name + "'.");
      }
    }
    catch (Exception exc)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj394"
        , "There is no MSI runtime MSI session for '" + managedForm.Name + "'."
        , innerException: exc);
    }

    return session;
  }

  public WixLiveDependencyInjection(ManagedForm managedForm)
  {
    // The caller supplies no SessionState here, so a fresh one carries this constructor's log line
    // and exception.
    var sessionState = new SessionState();

    if (managedForm == null)
    {
      throw new DeployException(
        sessionState
        , "itgenmsj392"
        , "There is no managed form.");
    }

    LogUtility.LogLine(sessionState, "Configure dependency for form of type '" + managedForm.GetType().FullName + "'.", "itgenmsj363");

    this.managedForm = managedForm;
  }

  public string GetProductCode(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get product code.", "itgenmsj364");
    return GetMsiRuntime(sessionState)
      .ProductCode;
  }

  public string GetProductName(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get product name.", "itgenmsj365");
    return GetMsiRuntime(sessionState)
      .ProductName;
  }

  public string GetProductNameWithoutMarks(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get product name without marks.", "itgenmsj553");
    // The value is read as the installer property PRODUCTNAMEWITHOUTMARKS from the runtime's
    // WixSharp session, not from a product field on the runtime.
    return GetMsiRuntime(sessionState).Session.Property("PRODUCTNAMEWITHOUTMARKS");
  }

  public string GetProductVersion(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get product version.", "itgenmsj366");
    return GetMsiRuntime(sessionState)
      .ProductVersion;
  }

  public string GetBuildNumber(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get build number.", "itgenmsj557");
    // Like the product name without marks, this comes from a named installer property,
    // BUILD_NUMBER, not from a runtime field.
    return GetMsiRuntime(sessionState).Session.Property("BUILD_NUMBER");
  }

  public DateTime GetDatabaseSummaryInfoCreateTime(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get database summary create time.", "itgenmsj367");
    // Summary information lives on the Microsoft.Deployment database, so this goes through the MSI
    // session rather than the WixSharp session.
    return GetMsiRuntimeMsiSession(sessionState)
      .Database
      .SummaryInfo
      .CreateTime;
  }

  public string GetDatabaseSummaryInfoAuthor(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get database summary create author.", "itgenmsj368");
    return GetMsiRuntimeMsiSession(sessionState)
      .Database
      .SummaryInfo
      .Author;
  }

  public Bitmap GetResourceBitmap(SessionState sessionState, string name)
  {
    LogUtility.LogLine(sessionState, "Get resource bitmap '" + name + "'.", "itgenmsj369");

    // A failure is logged together with the full exception text, and then rethrown with a bare
    // throw, which keeps the original exception and stack trace for the caller.
    try
    {
      return GetMsiRuntimeSession(sessionState)
        .GetResourceBitmap(name);
    }
    catch (Exception exc)
    {
      LogUtility.LogLine(sessionState, string.Format("Get resource bitmap '{0}' failed: {1}", name, exc), "itgenmsj383");
      throw;
    }
  }

  public bool IsInstalling(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get whether installing.", "itgenmsj370");
    // The result is logged after the call, so the log pairs each question with its answer. The
    // same pattern applies to the uninstall and repair checks.
    var result = GetMsiRuntimeSession(sessionState)
      .IsInstalling();

    LogUtility.LogLine(sessionState, string.Format("Installing: {0}", result), "itgenmsj677");

    return result;
  }

  public bool IsUninstalling(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get whether uninstalling.", "itgenmsj371");
    var result = GetMsiRuntimeSession(sessionState)
      .IsUninstalling();

    LogUtility.LogLine(sessionState, string.Format("Uninstalling: {0}", result), "itgenmsj678");

    return result;
  }

  public bool IsRepairing(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Get whether repairing.", "itgenmsj372");
    var result = GetMsiRuntimeSession(sessionState)
      .IsRepairing();

    LogUtility.LogLine(sessionState, string.Format("Repairing: {0}", result), "itgenmsj679");

    return result;
  }

  public string GetRuntimePropertyValue(SessionState sessionState, string name)
  {
    LogUtility.LogLine(sessionState, "Get runtime property '" + name + "'.", "itgenmsj373");
    var session = GetMsiRuntimeSession(sessionState);
    // This uses the session's Property method, whereas GetSessionPropertyValue uses its indexer.
    // The session's runtime type is logged so the log shows which implementation answered.
    var result = session.Property(name);
    LogUtility.LogLine(sessionState, "Got runtime property '" + name + "' of session type '" + session.GetType().FullName + "': " + result, "itgenmsj540");

    return result;
  }

  public string GetSessionPropertyValue(SessionState sessionState, string name)
  {
    LogUtility.LogLine(sessionState, "Get session property '" + name + "'.", "itgenmsj374");
    var result = GetMsiRuntimeSession(sessionState)[name];
    LogUtility.LogLine(sessionState, "Got session property '" + name + "': " + result, "itgenmsj539");
    return result;
  }

  public void SetSessionPropertyValue(SessionState sessionState, string name, string value)
  {
    LogUtility.LogLine(sessionState, "Set session property '" + name + "'.", "itgenmsj375");
    // Only the property name is logged; the value being written does not appear in the log.
    GetMsiRuntimeSession(sessionState)[name] = value;
  }

  public string GetRuntimeGetDirectoryPath(SessionState sessionState, string name)
  {
    LogUtility.LogLine(sessionState, "Get runtime directory path for '" + name + "'.", "itgenmsj376");
    var result = GetMsiRuntimeSession(sessionState)
      .GetDirectoryPath(name);
    LogUtility.LogLine(sessionState, "Got runtime directory path for '" + name + "': " + result, "itgenmsj538");
    return result;
  }

  public void ShellCancel(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Cancel wizard.", "itgenmsj377");
    // These shell calls skip the checked lookup path. A form whose Shell is null raises a
    // NullReferenceException here, not a DeployException.
    managedForm.Shell.Cancel();
  }

  public void ShellGoPrev(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Previous step wizard.", "itgenmsj378");
    managedForm.Shell.GoPrev();
  }

  public void ShellGoNext(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Next step wizard.", "itgenmsj379");
    managedForm.Shell.GoNext();
  }

  public void ShellExit(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Exit wizard.", "itgenmsj380");
    managedForm.Shell.Exit();
  }

  public void ShellGoTo(SessionState sessionState, int index)
  {
    LogUtility.LogLine(sessionState, $"Go to step {index} in wizard.", "itgenmsj381");
    // The index is passed to the shell unchanged. Valid values come from the shell's dialog list,
    // as computed by IndexOfDialog.
    managedForm.Shell.GoTo(index);
  }

  public void ShellStartExecute(SessionState sessionState)
  {
    LogUtility.LogLine(sessionState, "Execute in wizard.", "itgenmsj382");
    managedForm.Shell.StartExecute();
  }

  /// <summary>
  /// Maps a dialog type to its position in the shell's dialog list. An interface is resolved to the
  /// first listed dialog type that implements it; a class type is looked up as given. Example: with
  /// dialogs [A, B, C], where only B implements IFoo, IndexOfDialog(IFoo) resolves to B and returns
  /// 1.
  /// </summary>
  public int IndexOfDialog(SessionState sessionState, Type type)
  {
    Type dialog;

    if (type.IsInterface)
    {
      // If no dialog implements the interface, FirstOrDefault yields null, and the IndexOf below
      // then searches for null.
      dialog = managedForm.Shell.Dialogs.FirstOrDefault(d => d.GetInterfaces().Contains(type));
    }
    else
    {
      dialog = type;
    }

    return managedForm.Shell.Dialogs.IndexOf(dialog);
  }

  /// <summary>
  /// These properties read the shell directly on every access, with no logging and no null checks.
  /// </summary>
  public bool ShellIsDemoMode => managedForm.Shell.IsDemoMode;

  public string LogFilePath => managedForm.Shell.Log;

  public bool UserInterrupted => managedForm.Shell.UserInterrupted;

  public bool ErrorDetected => managedForm.Shell.ErrorDetected;
}
