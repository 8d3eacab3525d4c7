/*
 * Provides machine, window and add-in services for the Windows Forms host: it resolves a picture
 * for an entity field, reads processor, user and host facts from WMI, the environment and the
 * network stack, and toggles window redraw through Win32 messages. It also compiles source text
 * into a DLL with CodeDom and runs an embedded optimizer over the application's related
 * assemblies. LoadAddIns fills the shared addIns dictionary, and the AddIns property and
 * RaiseAddInEvent read it, so events reach only add-ins loaded earlier. The add-in cache list is
 * read lazily from AddInCacheFile the first time it is asked for.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class UtilityBase : IApplicationService
    {
        /// <summary>
        /// The data field decides whether any picture is wanted: when it is null or its value is
        /// null the result is null, and neither fallback image is used. Otherwise a missing result
        /// becomes emptyImage or DefaultEmptyImage, except for a failed URL load, which becomes
        /// couldNotFindImage or DefaultCouldNotFindImage.
        /// </summary>
        public Image GetImageForField(Draritix.Data.EntityField imageEntityField, Draritix.Data.EntityField dataEntityField, Draritix.Data.IEntity entity, Image emptyImage=null, Image couldNotFindImage=null)
        {
            Image image;

            object data =  dataEntityField != null
                ? entity.GetField(dataEntityField)
                : null;

            if ( data == null )
            {
                image = null;
            }
            else
            {
                if ( imageEntityField == null )
                {
                    image = null;
                }
                else
                {
                    var fieldDisplayControl = imageEntityField.DisplayControl;

                    // A URL field is fetched through GetImageFromUrl; a load error is reported and
                    // then treated like a missing picture.
                    if (fieldDisplayControl == Producer.Data.FieldDisplayControl.ControlUrlForImage)
                    {
                        string url = Draritix.Data.DataUtility.ConvertToString(entity.GetField(imageEntityField));

                        if (!string.IsNullOrEmpty(url))
                        {
                            try
                            {
                                image = GetImageFromUrl(url, false, null);
                            }
                            catch(Exception exception)
                            {
                                image = null;
                                HandleUnexpectedException(exception);
                            }

                            // Only a non-empty URL that yields no image gets the could-not-find
                            // fallback; an empty URL leaves image null, so the empty-image
                            // fallback below applies instead.
                            if (image == null)
                                image = couldNotFindImage == null
                                    ? DefaultCouldNotFindImage
                                    : couldNotFindImage;
                        }
                        else
                        {
                            image = null;
                        }
                    }
                    else
                    {
                        // Byte content is decoded by Image.FromStream; undecodable bytes throw
                        // from here, because this branch has no catch.
                        if (fieldDisplayControl == Producer.Data.FieldDisplayControl.ControlBase64ImageData)
                        {
                            byte[] buffer;

                            buffer = Draritix.Data.DataUtility.ConvertToByteArr(entity.GetField(imageEntityField));

                            if (buffer != null)
                            {
                                // The stream stays open for the image's lifetime, as Image.FromStream requires.
                                var imageStream = new MemoryStream(buffer);
                                image = Image.FromStream(imageStream);
                            }
                            else
                            {
                                image = null;
                            }
                        }
                        else
                        {
                            // Display controls other than the two picture kinds produce no image,
                            // so the empty-image fallback below applies.
                            image = null;
                        }
                    }

                    // Reached by every outcome of the image-field branch, so an empty URL, null
                    // bytes, an unsupported display control and the replaced failed URL all leave
                    // here with an image.
                    if (image == null)
                        image = emptyImage == null
                            ? DefaultEmptyImage
                            : emptyImage;
                }
            }

            return image;
        }

        /// <summary>
        /// Returns the ProcessorId of the first Win32_Processor instance WMI reports, or null when
        /// the query yields none; other sockets are ignored.
        /// </summary>
        public string ProcessorId
        {
            get
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");

                foreach (ManagementObject mo in mos.Get())
                {
                    var result = mo["ProcessorId"].ToString();

                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// Sums NumberOfCores over every Win32_Processor instance, so two sockets of 8 cores each
        /// give 16; this can differ from LogicalCoreCount when hyperthreading is on.
        /// </summary>
        public int PhysicalCoreCount
        {
            get
            {
                int result = 0;

                {
                    ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");

                    foreach (ManagementObject mo in mos.Get())
                    {
                        result += Int32.Parse(mo["NumberOfCores"].ToString());
                    }
                }

                return result;
            }
        }

        public int LogicalCoreCount
        {
            get {
                return Environment.ProcessorCount;
            }
        }

        /// <summary>
        /// Pointers are 8 bytes in a 64-bit process and 4 in a 32-bit one, so this reflects the
        /// process, not the operating system.
        /// </summary>
        public bool Is64BitProcess
        {
            get
            {
                return IntPtr.Size == 8;
            }
        }

        /// <summary>
        /// Hands the icon handle to DestroyIcon; the returned success flag is not checked or passed
        /// back.
        /// </summary>
        public void DestroyIconHandle(IntPtr handle)
        {
            bool isDestroyed = DestroyIcon(handle);
        } // DestroyIconHandle.

        public string UserNameWithDomain
        {
            get
            {
                return
                    string.IsNullOrEmpty(Environment.UserDomainName)
                        ? Environment.UserName
                        : $"{Environment.UserDomainName}\\{Environment.UserName}";
            }
        }

        /// <summary>
        /// Joins host and domain with a dot unless the host name already contains the domain; an
        /// empty domain name is contained in every string, so the bare host name comes back then.
        /// </summary>
        public string FullHostName
        {
            get
            {
                var domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
                var hostName   = System.Net.Dns.GetHostName();

                if (!hostName.Contains(domainName))
                {
                    return $"{hostName}.{domainName}";
                }

                return hostName;
            }
        }

        /// <summary>
        /// Sends WM_SETREDRAW with FALSE so the window stops repainting; each call needs a matching
        /// ResumePainting, or the window stays frozen.
        /// </summary>
        public void SuspendPainting(IntPtr hWnd)
        {
          IntPtr result = SendMessage(hWnd, Win32.WM_SETREDRAW, new IntPtr(Win32.FALSE), IntPtr.Zero);
        } // SuspendPainting.

        /// <summary>
        /// Sends WM_SETREDRAW with TRUE to re-enable repainting after SuspendPainting.
        /// </summary>
        public void ResumePainting(IntPtr hWnd)
        {
          IntPtr result = SendMessage(hWnd, Win32.WM_SETREDRAW, new IntPtr(Win32.TRUE), IntPtr.Zero);
        }  // ResumePainting.

        /// <summary>
        /// The path is quoted inside the "/select," argument so paths with spaces still select the
        /// right file; a failed start is reported, not rethrown.
        /// </summary>
        public void OpenExplorerWithFileSelected(string file)
        {
          System.Diagnostics.Trace.WriteLine($"Opening explorer to show '{file}'...");

          try
          {
             System.Diagnostics.Process.Start("explorer.exe", $"/select, \"{file}\"");
          }
          catch (System.Exception x)
          {
            HandleUnexpectedException(x);
          } // try
        }

        /// <summary>
        /// Returns null both for a null assembly and for a resource name the assembly does not
        /// contain; otherwise the buffer is sized from the stream's Length.
        /// </summary>
        public byte[] ExtractResource(System.Reflection.Assembly assembly, string filename)
        {
            if (assembly == null)
                return null;

            using (Stream resFilestream = assembly.GetManifestResourceStream(filename))
            {
                if (resFilestream == null) return null;

                byte[] ba = new byte[resFilestream.Length];
                resFilestream.Read(ba, 0, ba.Length);
               
                return ba;
            }
        }

        /// <summary>
        /// Compiles one source string into a library on disk and returns the DLL path, or null when
        /// no output directory is given because OutputAssembly is then left unset.
        /// </summary>
        public string CreateAssembly(
            CompilerLanguage language,
            string           sourceCode,
            string           outputDirectory,
            params System.Reflection.Assembly[] assembliesToInclude)
        {
            Trace.WriteLine($"Creating assembly containing {language} with {sourceCode.Length} characters in '{outputDirectory}'.");

            CodeDomProvider provider = null;

            // Only C# and Visual Basic have a provider; any other language value throws before
            // anything is compiled.
            switch (language)
            {
            case CompilerLanguage.CSharp:
                provider = new CSharpCodeProvider();
                break;

            case CompilerLanguage.VisualBasic:
                provider = new VBCodeProvider();
                break;

            default:
                throw new Exception($"Unsupported compile language '{language}'.");
            }

            // The options build an optimized library without debug information, written to a file
            // rather than kept in memory.
            var cp = new System.CodeDom.Compiler.CompilerParameters();

            cp.CompilerOptions      = "/target:library /optimize";
            cp.GenerateExecutable   = false;
            cp.GenerateInMemory     = false;
            cp.IncludeDebugInformation = false;

            // Compiled code can use the listed framework assemblies and the two data assemblies
            // located from the loaded types, plus every assembly the caller passes.
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Core.dll");
            cp.ReferencedAssemblies.Add("System.Linq.dll");
            cp.ReferencedAssemblies.Add("System.Data.dll");
            cp.ReferencedAssemblies.Add("System.Data.DataSetExtensions.dll");
            cp.ReferencedAssemblies.Add("System.Xml.dll");
            cp.ReferencedAssemblies.Add(typeof(Draritix.Data.DataUtility).Assembly.Location);
            cp.ReferencedAssemblies.Add(typeof(Producer.Data.DataContext).Assembly.Location);

            foreach (System.Reflection.Assembly assemblyToInclude in assembliesToInclude)
            {
                cp.ReferencedAssemblies.Add(assemblyToInclude.Location);

            }

            // C# sources also get Microsoft.VisualBasic.dll, so they can call its helpers; Visual
            // Basic sources do not need it added.
            if (language == CompilerLanguage.CSharp)
                cp.ReferencedAssemblies.Add("Microsoft.VisualBasic.dll");

            string outputFile = null;

            if (!string.IsNullOrEmpty(outputDirectory))
            {
                // A random file name with its extension changed to .dll gives each compile its own
                // file in the directory.
                outputFile            = Path.Combine(outputDirectory, Path.ChangeExtension(Path.GetRandomFileName(), ".dll"));
                cp.OutputAssembly     = outputFile;
            }

            CompilerResults cr =
                provider.CompileAssemblyFromSource(
                    cp,
                    new[]
                        {
                            sourceCode
                        });

            // Any entry in the results aborts the compile, warnings included, and every entry goes
            // into one exception message, each followed by a blank line.
            if (cr.Errors.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                foreach (CompilerError err in cr.Errors)
                {
                    sb.AppendLine(err.ToString()).AppendLine();
                }

                throw new Exception(
                    sb.ToString());
            }

            return outputFile;
        }

        /// <summary>
        /// Writes the optimizer program held in the resources to the temp directory, starts it with
        /// the related assemblies as arguments and blocks until it exits.
        /// </summary>
        public void OptimizeApplication()
        {
            string filename = Path.Combine(ApplicationTempDirectory, "Draritix.Optimizer.exe");

            Trace.WriteLine($"Writing optimizer to '{filename}'.");

            try
            {
                File.WriteAllBytes(
                    filename,
                    Producer.Windows.Forms.Properties.Resources.DraritixOptimizer);
            }
            catch (IOException ioException)
            {
                // A failed write is only reported; the existence check below then decides whether
                // a file from an earlier run is launched.
                HandleUnexpectedException(ioException);
            }

            try
            {
                if (File.Exists(filename))
                {
                    // GetEntryAssembly can be null, so the assembly of Current's runtime type
                    // serves as the starting point.
                    var                  currentAssembly  = System.Reflection.Assembly.GetEntryAssembly() ?? Current.GetType().Assembly;
                    // Related assemblies are found from the starting assembly and its location
                    // through IsRelatedAssembly, then loaded by each entry's Value and
                    // deduplicated.
                    var                  relatedAssemblies = Draritix.Data.AssemblyHelper.GetRelatedAssemblies(currentAssembly, currentAssembly.Location, IsRelatedAssembly).Select(x => Assembly.Load(x.Value)).Distinct();
                    // Each location is quoted and space-separated, so paths with spaces arrive as
                    // single command-line arguments.
                    var                  includes         = String.Join(" ", relatedAssemblies.Where(x => x != null).Select(x => $"\"{x.Location}\"").Distinct());

                    Trace.WriteLine($"Launching optimizer");

                    var process = System.Diagnostics.Process.Start(
                        filename,
                        includes);

                    // The caller blocks here for the optimizer's whole run.
                    process.WaitForExit();
                }
                else
                {
                    Trace.WriteLine($"Could not find optimizer file '{filename}' before launching.");
                }

            }
            catch (Win32Exception)
            {
                // A start failure from the operating system is only traced; the method returns
                // normally.
                Trace.WriteLine($"Win32 exception while launching optimizer.");
            }
        }

        /// <summary>
        /// Gives the live dictionary rather than a copy, so changes made by callers affect
        /// RaiseAddInEvent and later LoadAddIns calls.
        /// </summary>
        public Dictionary<string, AddInCache> AddIns
        {
            get
            {
                return addIns;
            }
        }

        /// <summary>
        /// A missing file yields an empty list that is kept; a file that fails to parse is
        /// reported, null is returned, and the next access reads the file again.
        /// </summary>
        public SerializableAddInList AddInCache
        {
            get
            {
                if (addInCache == null)
                {
                    if (File.Exists(AddInCacheFile))
                    {
                        string xml = File.ReadAllText(AddInCacheFile);
                        Trace.WriteLine($"Reading {xml.Length} characters from add-in cache.");
                        try
                        {
                            addInCache =
                                Draritix.Data.DataUtility.FromXml<SerializableAddInList>(xml);
                        }
                        catch (Exception exception)
                        {
                            HandleUnexpectedException(exception);
                        }
                    }
                    else
                    {
                        addInCache = new SerializableAddInList();
                    }
                }

                return addInCache;
            }
        }

        /// <summary>
        /// Forwards the event to each add-in in dictionary order; an exception from one add-in ends
        /// the loop and the rest are skipped.
        /// </summary>
        public void RaiseAddInEvent(string eventCode, string function, Control control, Draritix.Data.IEntity entity, Draritix.Data.IEntityCollection collection)
        {
            foreach (var addInCache in addIns)
            {
                addInCache.Value.AddIn.HandleEvent(eventCode, function, control, entity, collection);
            }
        }

        /// <summary>
        /// Returns only the requested add-ins whose assembly has a concrete IProducerAddIn type; an
        /// entry already held under the same name is reused, so its file is not loaded again.
        /// </summary>
        public Dictionary<string, AddInCache> LoadAddIns(Dictionary<string, string> addIns, IProducerAddInMediator applicationContext)
        {
            var addInsLoaded = new Dictionary<string, AddInCache>();

            foreach (var addIn in addIns)
            {
                var name = addIn.Key;
                var fileName = addIn.Value;

                Trace.WriteLine($"Retrieving cached add-in '{name}' in '{fileName}'...");

                AddInCache addInCache;
                if (!this.addIns.TryGetValue(name, out addInCache))
                {
                    // A new entry loads the assembly and separately reads the file's bytes for the
                    // checksum; it is not yet in this.addIns.
                    addInCache = new AddInCache();
                    addInCache.Assembly = Assembly.LoadFrom(fileName);
                    addInCache.Bytes = File.ReadAllBytes(fileName);
                    addInCache.Checksum = DetermineChecksum(addInCache.Bytes);
                    addInCache.FileName = fileName;
                    addInCache.Name = name;

                    Trace.WriteLine($"In cache cached add-in '{addInCache.Name}' with {addInCache.Bytes.Length} bytes, checksum {addInCache.Checksum} from file {addInCache.FileName}.");
                }

                Type[] types = null;
                Trace.WriteLine($"Retrieving types implementing {typeof(IProducerAddIn).Name} for add-in '{name}' in '{fileName}'...");

                try
                {
                    // When some types cannot be loaded, the failure is reported with the
                    // translated message naming the add-in and file, types stays null, and this
                    // add-in is skipped.
                    types = addInCache.Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException reflectionTypeLoadException)
                {
                    HandleUnexpectedException(
                        new Exception(
                            string.Format(
                                Producer.Data.DataContext.Current.Translations.fenladex_cannot_load_extension_invalid_reference,
                                addInCache.Name,
                                addInCache.FileName),
                            reflectionTypeLoadException));
                }

                if (types != null)
                {
                    Trace.WriteLine($"Found types implementing {nameof(IProducerAddIn)} for add-in '{addInCache.Name}'...");

                    foreach (Type type in types)
                    {
                        if (!type.IsAbstract)
                        {
                            // Interfaces are matched by full name, not by Type identity, so an
                            // IProducerAddIn type loaded from another copy of the contract
                            // assembly still counts.
                            Type[] interfaces =
                                type.FindInterfaces(
                                    (m, x) => m.FullName == typeof (IProducerAddIn).FullName, null);
                            foreach (Type @interface in interfaces)
                            {
                                Trace.WriteLine($"Creating instance of '{addInCache.Name}'...");

                                // AddIn is created only while the cache entry is not yet initialized;
                                // the first initialized concrete type found in the assembly is kept.
                                if (!addInCache.IsInitialized)
                                    addInCache.AddIn = addInCache.Assembly.CreateInstance(type.FullName) as IProducerAddIn;
                                // The entry is registered before Initialize runs, so an add-in
                                // whose Initialize throws stays in this.addIns uninitialized, and
                                // the exception leaves this method.
                                if (!this.addIns.ContainsKey(addInCache.Name))
                                {
                                    this.addIns.AddSafe(addInCache.Name, addInCache);
                                }
                                addInsLoaded.AddSafe(addInCache.Name, addInCache);

                                // Later matching types of an initialized add-in only re-register
                                // the same entry, so Initialize runs at most once per cache entry.
                                if (addInCache.IsInitialized)
                                {
                                    break;
                                }
                                Trace.WriteLine($"Initializing instance of '{addInCache.Name}'...");

                                addInCache.AddIn.Initialize(applicationContext);

                                // The flag is set only after Initialize returns, so a failed
                                // Initialize leaves it false and a later call retries with the
                                // same instance.
                                addInCache.IsInitialized = true;
                                break;
                            }
                        }
                    }
                }
            }

            return addInsLoaded;
        }

    } // UtilityBase.
}
