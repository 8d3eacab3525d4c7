using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Word.Host;

namespace Draritix.Office.Starter.Check
{
    /// <summary>
    /// Lays out an installation as Office finds it (the starter with its startup.json in "starter", the add-in in "addin"),
    /// has the Word host's stand-in load the starter, and checks that the add-in named in startup.json is started with the
    /// host's Application, hands over its ribbon and gets the shutdown; and that the starter refuses without a
    /// startup.json. Then the starter with its own startup.json starts the Word add-in, and the check prints where the
    /// add-in's start stops. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private const string StarterType = "Draritix.Office.Starter.ThisAddIn";

        public static int Main()
        {
            int passed = 0, failed = 0;
            void Check(bool condition, string what)
            {
                Console.WriteLine((condition ? "PASS " : "FAIL ") + what);
                if (condition)
                {
                    passed++;
                }
                else
                {
                    failed++;
                }
            }

            string binDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string root = Path.Combine(Path.GetTempPath(), "office-starter-check-" + Guid.NewGuid().ToString("N"));
            string starter = Path.Combine(root, "starter");
            string addIn = Path.Combine(root, "addin");
            Directory.CreateDirectory(starter);
            Directory.CreateDirectory(addIn);
            foreach (string file in new[] { "Draritix.Office.Starter.dll", "Newtonsoft.Json.dll" })
            {
                File.Copy(Path.Combine(binDirectory, file), Path.Combine(starter, file));
            }

            // The add-in is this program's assembly, as the add-in folder holds it.
            File.Copy(Assembly.GetExecutingAssembly().Location, Path.Combine(addIn, "Draritix.Office.Starter.Check.dll"));

            // Without startup.json the starter stops before it loads anything.
            WordHost host = WordHost.Create(starter);
            string refusal = null;
            try
            {
                host.Load("Draritix.Office.Starter", StarterType);
            }
            catch (Exception e)
            {
                refusal = e.Message;
            }

            Check(refusal != null && refusal.Contains("OfficeStarterException: Can't find VSTO Office starter configuration file"),
                  "without startup.json the starter refuses to start");

            // A startup.json that names no add-in type is refused before anything is loaded.
            File.WriteAllText(Path.Combine(starter, "startup.json"),
                "{ \"AddInAssemblyName\": \"Draritix.Office.Starter.Check\", \"AddInRibbonTypeName\": \"" + typeof(CheckRibbon).FullName
                + "\", \"ProductName\": \"Starter check\" }");
            refusal = null;
            try
            {
                WordHost.Create(starter).Load("Draritix.Office.Starter", StarterType);
            }
            catch (Exception e)
            {
                refusal = e.Message;
            }

            Check(refusal != null && refusal.Contains("Property 'AddInTypeName' is empty"),
                  "a startup.json without the add-in's type is refused");

            File.WriteAllText(Path.Combine(starter, "startup.json"),
                "{ \"AddInAssemblyName\": \"Draritix.Office.Starter.Check\", \"AddInTypeName\": \"" + typeof(CheckAddIn).FullName
                + "\", \"AddInRibbonTypeName\": \"" + typeof(CheckRibbon).FullName + "\", \"ProductName\": \"Starter check\" }");
            host = WordHost.Create(starter);
            host.Load("Draritix.Office.Starter", StarterType);
            Check(host.DocumentNames.Contains(CheckAddIn.DocumentName),
                  "the add-in named in startup.json starts with the host's Application: " + string.Join(", ", host.DocumentNames));
            Check(host.RibbonTypes.SequenceEqual(new[] { typeof(CheckRibbon).FullName }),
                  "the starter hands the host the add-in's ribbon type named in startup.json: " + string.Join(", ", host.RibbonTypes));

            host.Shutdown();
            Check(File.Exists(Path.Combine(addIn, CheckAddIn.ShutdownMark)), "the starter forwards the host's shutdown to the add-in");

            Directory.Delete(root, true);

            // The starter as installed (its own startup.json) starts the Word add-in, laid out beside it as the add-in
            // folder, in the Word host's stand-in; the add-in's start runs to where it stops.
            string wordStarter = Path.Combine(binDirectory, "word", "starter");
            Directory.CreateDirectory(wordStarter);
            foreach (string file in new[] { "Draritix.Office.Starter.dll", "Newtonsoft.Json.dll", "startup.json" })
            {
                File.Copy(Path.Combine(binDirectory, file), Path.Combine(wordStarter, file), true);
            }

            string stop = null;
            try
            {
                WordHost.Create(wordStarter).Load("Draritix.Office.Starter", StarterType);
            }
            catch (InvalidOperationException e)
            {
                stop = e.Message;
            }

            Console.WriteLine("The Word add-in's start stops: " + (stop ?? "(it does not stop)"));
            Check(stop != null && stop.Contains("at Draritix.Producer.Composition.Word.ActionsRibbon..ctor")
                  && stop.Contains("062's hidden strings"),
                  "the starter starts the Word add-in named in its startup.json, whose ribbon's utility stops at 062's hidden strings");

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// The add-in that the check's startup.json names: at its start it opens a document in the host's Application, and at
    /// its shutdown it leaves a mark beside its assembly.
    /// </summary>
    public sealed class CheckAddIn : AddInBase
    {
        public const string DocumentName = "Opened by the add-in";
        public const string ShutdownMark = "shutdown.mark";

        public CheckAddIn(object factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider)
        {
        }

        protected override void FinishInitialization()
        {
            Startup += (sender, e) => GetHostItem<Application>(typeof(Application), "Application").Documents.Add().Name = DocumentName;
            Shutdown += (sender, e) => File.WriteAllText(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ShutdownMark), "");
            OnStartup();
        }
    }

    public sealed class CheckRibbon : RibbonBase
    {
        public CheckRibbon()
            : base(new RibbonFactory())
        {
        }
    }
}
