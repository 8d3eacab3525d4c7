using Draritix.Deploy.Runtime;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace App.Installer
{
    internal sealed class ProductInfo
    {
        /// <summary>
        /// Each getter returns null when the assembly lacks that attribute; GetVersion and
        /// GetProductVersion also return null when no file location or version resource is
        /// available.
        /// </summary>
        public string GetCompany()
        {
            return this.company;
        }

        private void SetCompany(string value)
        {
            this.company = value;
        }

        public string GetProduct()
        {
            return this.product;
        }

        private void SetProduct(string value)
        {
            this.product = value;
        }

        public string GetCopyright()
        {
            return this.copyright;
        }

        private void SetCopyright(string value)
        {
            this.copyright = value;
        }

        public string GetTrademark()
        {
            return this.trademark;
        }

        private void SetTrademark(string value)
        {
            this.trademark = value;
        }

        public string GetTitle()
        {
            return this.title;
        }

        private void SetTitle(string value)
        {
            this.title = value;
        }

        public string GetDescription()
        {
            return this.description;
        }

        private void SetDescription(string value)
        {
            this.description = value;
        }

        public string GetConfiguration()
        {
            return this.configuration;
        }

        private void SetConfiguration(string value)
        {
            this.configuration = value;
        }

        public string GetProductVersion()
        {
            return this.productVersion;
        }

        private void SetProductVersion(string value)
        {
            this.productVersion = value;
        }

        public string GetVersion()
        {
            return this.version;
        }

        private void SetVersion(SessionState sessionState, string value)
        {
            if (value != null)
            {
                if (Regex.Match(value, this.fourPartVersionPattern).Success)
                {
                    this.version = value;
                }
                else
                {
                    Match match = Regex.Match(value, this.semVerPattern);
                    if (match.Success)
                    {
                        string major = match.Groups["major"].Value;
                        string minor = match.Groups["minor"].Value;
                        string patch = match.Groups["patch"].Value;
                        string build = match.Groups["build"].Value;
                        int buildNumber;
                        // A build label that is not a plain integer is blanked, so 2.1.3+abc gives
                        // 2.1.3. with an empty fourth part. A missing minor or patch likewise
                        // leaves an empty part, so 7 gives 7...
                        if (!int.TryParse(build, out buildNumber))
                        {
                            build = string.Empty;
                        }

                        this.version = string.Concat(new string[] { major, ".", minor, ".", patch, ".", build });
                    }
                    else
                    {
                        // Anything matching neither pattern, such as 1.2.3.4.5 or an empty string,
                        // aborts Create with this exception.
                        throw new DeployException(sessionState, "itgenmsi871", "The version '" + value + "' does not consist of four digits separated by decimal points or a SemVer 2.0 version specification.");
                    }
                }
            }
        }

        /// <summary>
        /// The name is loaded from the entry assembly, not the executing one, and the outer check
        /// lets later calls skip the lock. Because the test is IsNullOrEmpty, a missing or empty
        /// product attribute leaves the cache empty, and each call then repeats the lookup under
        /// the lock.
        /// </summary>
        public static string GetProductName(SessionState sessionState)
        {
            if (string.IsNullOrEmpty(ProductInfo.productName))
            {
                object lockObject = productNameLock;
                lock (lockObject)
                {
                    if (string.IsNullOrEmpty(ProductInfo.productName))
                    {
                        ProductInfo info = ProductInfo.GetCurrentInstance(sessionState);
                        if (info == null)
                        {
                            // GetCurrentInstance yields null only when the entry assembly is null,
                            // since Create returns null just for a null assembly.
                            throw new DeployException(sessionState, "itgenmsi870", "Cannot determine product since the top-level assembly is not defined.");
                        }

                        ProductInfo.productName = info.GetProduct();
                    }
                }
            }

            return ProductInfo.productName;
        }

        /// <summary>
        /// This singleton reads from this executing assembly; the current one reads from the entry
        /// assembly. Each is built once under its own lock, so they are separate objects.
        /// </summary>
        public static ProductInfo GetInstance(SessionState sessionState)
        {
            if (ProductInfo.instance == null)
            {
                object lockObject = instanceLock;
                lock (lockObject)
                {
                    // The second test inside the lock stops two threads that both saw null from
                    // each building and storing an object.
                    if (ProductInfo.instance == null)
                    {
                        ProductInfo.instance = ProductInfo.Create(sessionState, Assembly.GetExecutingAssembly());
                    }
                }
            }

            return ProductInfo.instance;
        }

        public static ProductInfo GetCurrentInstance(SessionState sessionState)
        {
            if (ProductInfo.currentInstance == null)
            {
                object lockObject = currentInstanceLock;
                lock (lockObject)
                {
                    if (ProductInfo.currentInstance == null)
                    {
                        // GetEntryAssembly can return null, for example when managed code is
                        // entered from an unmanaged host. Create then returns null, and because
                        // the field stays null, every later call retries under the lock.
                        Assembly assembly = Assembly.GetEntryAssembly();
                        ProductInfo.currentInstance = ProductInfo.Create(sessionState, assembly);
                    }
                }
            }

            return ProductInfo.currentInstance;
        }

        /// <summary>
        /// Returns null when the assembly carries no attribute of type T, so the reader delegate
        /// runs only on a real attribute instance.
        /// </summary>
        private static string ReadAttribute<T>(Assembly assembly, Func<T, string> reader) where T : Attribute
        {
            T attribute = (T)((object)Attribute.GetCustomAttribute(assembly, typeof(T)));
            string result;
            if (attribute != null)
            {
                result = reader(attribute);
            }
            else
            {
                result = null;
            }

            return result;
        }

        public static ProductInfo Create(SessionState sessionState, Assembly assembly)
        {
            ProductInfo result;
            if (assembly == null)
            {
                result = null;
            }
            else
            {
                ProductInfo info = new ProductInfo();
                info.SetCompany(ProductInfo.ReadAttribute<AssemblyCompanyAttribute>(assembly, a => a.Company));
                info.SetProduct(ProductInfo.ReadAttribute<AssemblyProductAttribute>(assembly, a => a.Product));
                info.SetCopyright(ProductInfo.ReadAttribute<AssemblyCopyrightAttribute>(assembly, a => a.Copyright));
                info.SetTrademark(ProductInfo.ReadAttribute<AssemblyTrademarkAttribute>(assembly, a => a.Trademark));
                info.SetTitle(ProductInfo.ReadAttribute<AssemblyTitleAttribute>(assembly, a => a.Title));
                info.SetDescription(ProductInfo.ReadAttribute<AssemblyDescriptionAttribute>(assembly, a => a.Description));
                info.SetConfiguration(ProductInfo.ReadAttribute<AssemblyConfigurationAttribute>(assembly, a => a.Configuration));
                FileVersionInfo fileVersionInfo;
                // Assemblies loaded from memory have an empty Location, so no file version can be
                // read and both versions stay null.
                if (!string.IsNullOrEmpty(assembly.Location))
                {
                    fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                }
                else
                {
                    fileVersionInfo = null;
                }

                FileVersionInfo versionInfo = fileVersionInfo;
                if (versionInfo != null)
                {
                    // A FileVersion that fits neither accepted form throws here, so Create itself
                    // can throw; a null FileVersion leaves version null.
                    info.SetVersion(sessionState, versionInfo.FileVersion);
                    info.SetProductVersion(versionInfo.ProductVersion);
                }
                else
                {
                    info.SetVersion(sessionState, null);
                    info.SetProductVersion(null);
                }

                result = info;
            }

            return result;
        }

        private string company;

        private string product;

        private string copyright;

        private string trademark;

        private string title;

        private string description;

        private string configuration;

        private string productVersion;

        /// <summary>
        /// Static and therefore shared by every ProductInfo; it is filled only through
        /// GetProductName.
        /// </summary>
        private static string productName;

        private string version;

        /// <summary>
        /// Exactly four runs of digits joined by dots, anchored at both ends.
        /// </summary>
        private string fourPartVersionPattern = "^[0-9]+\\.[0-9]+\\.[0-9]+\\.[0-9]+$";

        /// <summary>
        /// Only major is required; minor, patch, a pre-release label after '-' and a build label
        /// after '+' are optional named groups.
        /// </summary>
        private string semVerPattern = "^(?<major>\\d+)(\\.(?<minor>\\d+))?(\\.(?<patch>\\d+))?(\\-(?<pre>[0-9A-Za-z\\-\\.]+))?(\\+(?<build>[0-9A-Za-z\\-\\.]+))?$";

        private static object productNameLock = new object();

        private static ProductInfo instance;

        private static object instanceLock = new object();

        private static ProductInfo currentInstance = null;

        private static object currentInstanceLock = new object();
    }
}
