using System;
using System.Diagnostics;
using System.Reflection;
using Draritix.Basics;

namespace Draritix.Configuration {

	public class AssemblyInfo {

		public String Company { get; private set; }
		public String Product { get; private set; }
		public String Copyright { get; private set; }
		public String Trademark { get; private set; }
		public String Title { get; private set; }
		public String Description { get; private set; }
		public String Configuration { get; private set; }
		public String FileVersion { get; private set; }
		public String Version { get; private set; }
		
		public String BuildStatus { get; private set; }
		public DateTime? ExpirationDate { get; private set; }
		public DateTime? BuildDate { get; private set; }

		public String CopyrightComplete { get; private set; }
		public String WindowsDomain { get; private set; }
		public String WindowsUser { get; private set; }
		public String DataProvider { get; private set; }
		public String Connection { get; private set; }
		public String LicenseCode { get; private set; }
		public String LicenseDescription { get; private set; }
		public String LicenseeName { get; private set; }
		public String LicenseeCity { get; private set; }
		public String LicenseeCountry { get; private set; }
		public String FreeText { get; private set; }
		public String EulaTrial { get; private set; }

		public String Hostname { get; private set; }
		public String EulaBuy { get; private set; }
		public String EulaFree { get; private set; }
		
		public Boolean Obfuscated { get; private set; }

		public static AssemblyInfo FromAssembly(Assembly assembly) {

			if (assembly == null) {
				return null;
			}
			
			var ai = new AssemblyInfo();

			ai.Company = GetAssemblyAttribute<AssemblyCompanyAttribute>(assembly, a => a.Company);
			ai.Product = GetAssemblyAttribute<AssemblyProductAttribute>(assembly, a => a.Product);
			ai.Copyright = GetAssemblyAttribute<AssemblyCopyrightAttribute>(assembly, a => a.Copyright);
			ai.Trademark = GetAssemblyAttribute<AssemblyTrademarkAttribute>(assembly, a => a.Trademark);
			ai.Title = GetAssemblyAttribute<AssemblyTitleAttribute>(assembly, a => a.Title);
			ai.Description = GetAssemblyAttribute<AssemblyDescriptionAttribute>(assembly, a => a.Description);
			ai.Configuration = GetAssemblyAttribute<AssemblyConfigurationAttribute>(assembly, a => a.Configuration);

			var fvi = FileVersionInfo.GetVersionInfo(assembly.Location);
			if (fvi != null) {
				ai.FileVersion = fvi.FileVersion;
				ai.Version = fvi.ProductVersion;
			}
			
			ai.BuildStatus = GetAssemblyAttribute<AssemblyBuildStatus>(assembly, a => a.BuildStatus);
			ai.ExpirationDate = GetAssemblyAttribute<AssemblyBuildExpirationDate, DateTime?>(assembly, a => a.ExpirationDate);
			ai.BuildDate = GetAssemblyAttribute<AssemblyBuildDate, DateTime?>(assembly, a => a.BuildDate);
			ai.CopyrightComplete = GetAssemblyAttribute<AssemblyCopyrightComplete>(assembly, a => a.CopyrightComplete);
			ai.WindowsDomain = GetAssemblyAttribute<AssemblyWindowsDomains>(assembly, a => a.WindowsDomains);
			ai.WindowsUser = GetAssemblyAttribute<AssemblyWindowsUsers>(assembly, a => a.WindowsUsers);
			ai.DataProvider = GetAssemblyAttribute<AssemblyDataProvider>(assembly, a => a.DataProvider);
			ai.Connection = GetAssemblyAttribute<AssemblyConnection>(assembly, a => a.Connection);
			ai.LicenseCode = GetAssemblyAttribute<AssemblyLicenseCode>(assembly, a => a.LicenseCode);
			ai.LicenseDescription = GetAssemblyAttribute<AssemblyLicenseDescription>(assembly, a => a.LicenseDescription);
			ai.LicenseeName = GetAssemblyAttribute<AssemblyLicenseeName>(assembly, a => a.LicenseeName);
			ai.LicenseeCity = GetAssemblyAttribute<AssemblyLicenseeCity>(assembly, a => a.LicenseeCity);
			ai.LicenseeCountry = GetAssemblyAttribute<AssemblyLicenseeCountry>(assembly, a => a.LicenseeCountry);
			ai.FreeText = GetAssemblyAttribute<AssemblyFreeText>(assembly, a => a.FreeText);
			ai.Obfuscated = GetAssemblyAttribute<AssemblyObfuscated, Boolean>(assembly, a => a.Obfuscated);
			ai.Hostname = GetAssemblyAttribute<AssemblyHostname>(assembly, a => a.Hostname);
			ai.EulaBuy = GetAssemblyAttribute<AssemblyEulaBuy>(assembly, a => a.EulaBuy);
			ai.EulaFree = GetAssemblyAttribute<AssemblyEulaFree>(assembly, a => a.EulaFree);
			ai.EulaTrial = GetAssemblyAttribute<AssemblyEulaTrial>(assembly, a => a.EulaTrial);
			
			return ai;
		}

		private static String GetAssemblyAttribute<T>(Assembly assembly , Func<T, String> value)
			where T : Attribute {
			
			var attribute = (T) Attribute.GetCustomAttribute(assembly, typeof(T));
			if (attribute != null) {
				return value(attribute);
			}
			return null;
		}

		private static R GetAssemblyAttribute<T, R>(Assembly assembly, Func<T, R> value)
			where T : Attribute {
			
			var attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
			if (attribute != null) {
				return value(attribute);
			}
			return default(R);
		}

	}

	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	public class AssemblyBuildExpirationDate : System.Attribute {

		public AssemblyBuildExpirationDate(Int32 expirationYear, Int32 expirationMonth, Int32 expirationDay) {
			ExpirationDate = new DateTime(expirationYear, expirationMonth, expirationDay);
		}
		
		public DateTime? ExpirationDate { get; private set; }
	}

}
