// Stand-in for the Word host program's part in loading an add-in: an application domain based in the add-in's folder,
// the host's Application with a document held in memory, the factory and services handed to the add-in, its ribbons
// asked for, and its shutdown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;

namespace Word.Host
{
    /// <summary>
    /// One add-in loaded by the host, living in the add-in's own application domain.
    /// </summary>
    public class WordHost : MarshalByRefObject, IServiceProvider
    {
        private static string _hostDirectory;

        private Application _application;
        private AddInBase _addIn;
        private IRibbonExtension[] _ribbons = new IRibbonExtension[0];

        /// <summary>
        /// Creates the add-in's application domain, based in the add-in's folder as Word does, with the host's interop
        /// assemblies resolved from the host's folder.
        /// </summary>
        public static WordHost Create(string addInDirectory)
        {
            var setup = new AppDomainSetup { ApplicationBase = Path.GetFullPath(addInDirectory) };
            AppDomain domain = AppDomain.CreateDomain("Add-in " + Path.GetFileName(addInDirectory.TrimEnd('/', '\\')), null, setup);
            domain.SetData("WordHost.HostDirectory", Path.GetDirectoryName(typeof(WordHost).Assembly.Location));
            return (WordHost)domain.CreateInstanceFromAndUnwrap(typeof(WordHost).Assembly.Location, typeof(WordHost).FullName);
        }

        public WordHost()
        {
            _hostDirectory = (string)AppDomain.CurrentDomain.GetData("WordHost.HostDirectory");
            AppDomain.CurrentDomain.AssemblyResolve += ResolveHostAssembly;
        }

        private static Assembly ResolveHostAssembly(object sender, ResolveEventArgs args)
        {
            string path = Path.Combine(_hostDirectory ?? string.Empty, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }

        /// <summary>
        /// Loads the add-in assembly of the add-in's folder and starts its add-in class as Word does: create it with the
        /// factory and the host's services, start it, then ask for its ribbons. An add-in
        /// that fails to start is reported with the add-in's own error.
        /// </summary>
        public void Load(string addInAssemblyName, string addInTypeName)
        {
            _application = new Application();
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, addInAssemblyName + ".dll"));
            Type type = assembly.GetType(addInTypeName, true);
            _addIn = (AddInBase)Activator.CreateInstance(type, new ApplicationFactory(), this);
            try
            {
                _addIn.Start();
                _ribbons = (IRibbonExtension[])Invoke("CreateRibbonObjects") ?? new IRibbonExtension[0];
            }
            catch (Exception e)
            {
                // Word reports an add-in that fails to start and goes on without it.
                throw new InvalidOperationException("The add-in '" + addInTypeName + "' could not be started: " + ((e as TargetInvocationException)?.InnerException ?? e));
            }

            foreach (RibbonBase ribbon in _ribbons.OfType<RibbonBase>())
            {
                ribbon.OnLoad();
            }
        }

        private object Invoke(string method)
            => typeof(AddInBase).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_addIn, null);

        public object GetService(Type serviceType) => serviceType == typeof(Application) ? _application : null;

        /// <summary>
        /// Opens a new document, held in memory, holding the text given.
        /// </summary>
        public void NewDocument(string text)
        {
            Document document = _application.Documents.Add();
            document.Content.Text = text ?? string.Empty;
        }

        /// <summary>
        /// The open documents' names.
        /// </summary>
        public string[] DocumentNames => _application.Documents.Select(d => d.Name).ToArray();

        /// <summary>
        /// The type of each ribbon the add-in handed over.
        /// </summary>
        public string[] RibbonTypes => _ribbons.Select(r => r.GetType().FullName).ToArray();

        /// <summary>
        /// The labels of each ribbon's tabs, groups and their controls, one line each, indented by depth.
        /// </summary>
        public string[] RibbonLines
        {
            get
            {
                var lines = new List<string>();
                foreach (RibbonBase ribbon in _ribbons.OfType<RibbonBase>())
                {
                    foreach (RibbonTab tab in ribbon.Tabs)
                    {
                        lines.Add(tab.Label);
                        foreach (RibbonGroup group in tab.Groups)
                        {
                            lines.Add("  " + group.Label);
                            lines.AddRange(group.Items.Where(c => c.Visible).Select(c => "    " + c.Label));
                        }
                    }
                }

                return lines.ToArray();
            }
        }

        /// <summary>
        /// Closes the documents and shuts the add-in down.
        /// </summary>
        public void Shutdown()
        {
            foreach (Document document in _application.Documents.ToList())
            {
                _application.Close(document);
            }

            _addIn.Stop();
        }

        public override object InitializeLifetimeService() => null;
    }
}
