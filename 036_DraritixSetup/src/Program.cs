/*
 * A console setup helper that acts on its first argument, written as a command and a value joined
 * by a colon. It can register an event log source or rename an existing file to a timestamped
 * backup. Main parses the argument and passes the value to the matching method, which catches its
 * own errors and prints them. Further helpers edit the machine-wide environment in the registry by
 * reading Path, changing it as a semicolon-separated list, and writing it back. They also set
 * NLS_LANG.
 */
#region Imports

using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;

#endregion

namespace Draritix.Setup
{
  /// <summary>
  /// This program is an installation supporting program.
  /// </summary>
  public class Program
  {
    /// <summary>
    /// Kept in lower case because Main lowercases the command before comparing it with these
    /// constants. The value part keeps its case.
    /// </summary>
    private const string OPTION_CREATE_EVENT_LOG     = "/createeventlog";
    private const string OPTION_MOVE_FILE_AWAY       = "/movefileaway";

    public static void Main(string[] args)
    {
      Console.WriteLine(
@"Draritix Setup program
Copyright 2004-" + DateTime.Now.Year.ToString() + @" Draritix Software B.V.
------------------------------------------------------------
");

      // With no arguments, the usage text stays visible for ten seconds and then the process exits
      // with code 1.
      if (args == null || args.Length == 0)
      {
        Console.WriteLine(@"Usage: Draritix.Setup <commands>

Available commands:

" + OPTION_CREATE_EVENT_LOG + ":[name]            : Register an event log with the specified name. Example: '" + OPTION_CREATE_EVENT_LOG + @":Draritix'
" + OPTION_MOVE_FILE_AWAY + ":[name] : Example: '" + OPTION_MOVE_FILE_AWAY + @":c:\temp\x.bat'
");

        System.Threading.Thread.Sleep(10000);

        Environment.Exit(1);
      }

      if (args != null && args.Length >= 1)
      {
        // Only the first argument is read, and any further ones are ignored.
        string arg = args[0];

        if (!String.IsNullOrEmpty(arg))
        {
          // Splitting into at most two parts leaves colons in the value intact. For example,
          // "/movefileaway:c:\temp\x.bat" gives "/movefileaway" and "c:\temp\x.bat". An argument
          // with no colon gives one part, so nothing runs.
          string[] arguments = arg.Split(new char[] { ':' }, 2);

          if (arguments != null && arguments.Length == 2)
          {
            string commando        = arguments[0];
            string value           = arguments[1];

            if (!String.IsNullOrEmpty(commando))
            {
              switch (commando.ToLower())
              {
                case OPTION_CREATE_EVENT_LOG      :
                  if (!String.IsNullOrEmpty(value))
                  {
                    CreateEventlog(value);
                  }
                  else
                  {
                    Console.WriteLine("Could not create an event log. The name of the event log is not specified.");
                  }

                  break;
                case OPTION_MOVE_FILE_AWAY        :
                  if (!String.IsNullOrEmpty(value))
                  {
                    MoveFileAway(value);
                  }
                  else
                  {
                    Console.WriteLine("Could not move a file away. The name of the file is not specified.");
                  }

                  break;
                default:
                  Console.WriteLine("No action provided.");
                  break;
              }
            }
          }
        }
      }

      // Pauses for three seconds so the console output can be read before the process ends.
      System.Threading.Thread.Sleep(3000);
    }

    public static void MoveFileAway(string fileName)
    {
      Console.WriteLine("Move file '{0}' away.", fileName);

      try
      {
        if (File.Exists(fileName))
        {
          // The original name gets a timestamp from year down to seconds and ".bak" appended. For
          // example, "x.bat" becomes "x.bat-" followed by fourteen digits and ".bak".
          string newFileName = String.Format("{0}-{1}.bak", fileName, DateTime.Now.ToString("yyyyMMddHHmmss"));
          File.Move(fileName, newFileName);
          Console.WriteLine(String.Format("New file name is '{0}'.", newFileName));
        }
        else
        {
          Console.WriteLine("The file does not exist. No action necessary.");
        }
      }
      catch(Exception e)
      {
        // Failures are only printed, so the exit code does not show them.
        Console.WriteLine("Could not move file '{0}' away. Error: {1}.", fileName, e.Message);
      }
    }

    public static void CreateEventlog(string source)
    {
      Console.WriteLine("Using eventlog source '{0}'.", source);
      string logName = "Application";

      try
      {
        // The source is created under the Application log only when it is not yet registered. The
        // success message below prints in either case.
        if (!EventLog.SourceExists(source))
        {
          EventLog.CreateEventSource(source, logName);
        }

        Console.WriteLine(String.Format("Eventlog '{0}' created.", source));
      }
      catch (Exception ex2)
      {
        Console.WriteLine("Could not create event log '{0}'. Error: {1}.", source, ex2.Message);
      }
    }

    static void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
      // Pipe output to the trace.
      Trace.WriteLine(e.Data);
    }

    #region From http://stackoverflow.com/questions/8707568/install-remote-self-signed-certificate-using-powershell-or-c-sharp

    /// <summary>
    /// Creates a filename from the absolute path of the Uri.
    /// </summary>
    private static string CreateFilenameFromUri(Uri uri)
    {
      return uri.AbsolutePath;
    }

    #endregion

    #region From http://stackoverflow.com/questions/11341814/how-to-add-to-windows-path-environment-variable-using-c-sharp, reversed

    public static void RemoveFromPath(string path)
    {
      // Reads Path, changes it, and writes it back. The write happens even when nothing was
      // removed.
      SetPath(RemovePath(GetPath(), path));
    }

    #endregion

    #region From http://stackoverflow.com/questions/11341814/how-to-add-to-windows-path-environment-variable-using-c-sharp

    public static void AddToPath(string path)
    {
      SetPath(AddPath(GetPath(), path));
    }

    #endregion

    #region From http://stackoverflow.com/questions/11341814/how-to-add-to-windows-path-environment-variable-using-c-sharp

    public static void SetNlsLang()
    {
      // Writes NLS_LANG machine-wide, and any existing value is overwritten.
      using(RegistryKey envKey = GetEnvironmentRegKey(true))
      {
        envKey.SetValue("NLS_LANG", "AMERICAN_AMERICA.AL32UTF8", RegistryValueKind.ExpandString);
      }
    }

    /// <summary>
    /// Gets the environment registry key.
    /// </summary>
    /// <param name="writable">If set to true, a writable key is returned.</param>
    /// <returns></returns>
    private static RegistryKey GetEnvironmentRegKey(bool writable)
    {
      // Opens the machine-wide environment key under HKEY_LOCAL_MACHINE. Pass writable as true
      // only when the caller will set values.
      return Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager\Environment", writable);
    }

    private static void SetPath(string value)
    {
      using(RegistryKey envKey = GetEnvironmentRegKey(true))
      {
        envKey.SetValue("Path", value, RegistryValueKind.ExpandString);
      }
    }

    private static string GetPath()
    {
      using (RegistryKey envKey = GetEnvironmentRegKey(false))
      {
        // Reads the raw, unexpanded value so that placeholders such as %SystemRoot% survive when
        // SetPath writes it back. A missing value reads as "".
        return (string)envKey.GetValue("Path", "", RegistryValueOptions.DoNotExpandEnvironmentNames);
      }
    }

    private static string AddPath(string list, string item)
    {
      // Empty entries are kept so the list joins back exactly. An empty Path splits into one empty
      // entry, so adding "x" gives ";x".
      List<string> items = new List<string>(list.Split(new string[] { ";" }, StringSplitOptions.None));
      foreach(string str in items)
      {
        // Matching is exact but ignores case. For "C:\a;C:\b", adding "c:\B" returns the list
        // unchanged, while adding "C:\c" gives "C:\a;C:\b;C:\c".
        if (String.Compare(str, item, StringComparison.OrdinalIgnoreCase) == 0)
          return list;        // no change
      }
      items.Add(item);
      return String.Join(";", items.ToArray());
    }

    private static string RemovePath(string list, string item)
    {
      List<string> items = new List<string>(list.Split(new string[] { ";" }, StringSplitOptions.None));
      for(int i = 0; i < items.Count; i++)
        if (String.Compare(items[i], item, StringComparison.OrdinalIgnoreCase) == 0)
        {
          // Only the first match is removed, so removing "a" from "a;b;a" gives "b;a".
          items.RemoveAt(i);
          return String.Join(";", items.ToArray());
        }
      return list; // no change
    }

    #endregion

  }
}
