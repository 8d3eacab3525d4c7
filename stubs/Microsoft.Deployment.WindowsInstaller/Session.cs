// Stand-in of the Windows Installer library (DTF): Windows Installer is a host program that can't be had here. The
// session keeps its properties in memory and writes its log lines to a list, so that the deploy parts' code runs.
using System;
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// An installation session: its properties, the data handed to a deferred custom action, its log and its database.
    /// </summary>
    public class Session
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.Ordinal);


        /// <summary>
        /// A property's value; an unset property reads as the empty string, as in Windows Installer.
        /// </summary>
        public string this[string property]
        {
            get => properties.TryGetValue(property, out var value) ? value : string.Empty;
            set => properties[property] = value ?? string.Empty;
        }

        public CustomActionData CustomActionData { get; set; } = new CustomActionData();

        public Database Database { get; } = new Database();

        /// <summary>
        /// The lines logged, in order.
        /// </summary>
        public List<string> LogLines { get; } = new List<string>();

        public void Log(string msg)
        {
            LogLines.Add(msg);
        }
    }

    /// <summary>
    /// The data of a deferred custom action: name=value pairs.
    /// </summary>
    public class CustomActionData : Dictionary<string, string>
    {
    }

    /// <summary>
    /// The installer database of a session: its summary information.
    /// </summary>
    public class Database
    {
        public SummaryInfo SummaryInfo { get; } = new SummaryInfo();

        /// <summary>
        /// The binaries of the installer (its Binary table), by name.
        /// </summary>
        public Dictionary<string, byte[]> Binaries { get; } = new Dictionary<string, byte[]>();
    }

    public class SummaryInfo
    {
        public DateTime CreateTime { get; set; } = DateTime.Now;

        public string Author { get; set; } = string.Empty;
    }

    /// <summary>
    /// An error of the installer.
    /// </summary>
    public class InstallerException : Exception
    {
        public InstallerException()
        {
        }

        public InstallerException(string msg) : base(msg)
        {
        }
    }

    public enum ActionResult
    {
        Success,
        Failure,
        SkipRemainingActions,
        UserExit,
        NotExecuted
    }

    /// <summary>
    /// Marks a method as a custom action, under its own name or the one given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
        public CustomActionAttribute()
        {
        }

        public CustomActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
