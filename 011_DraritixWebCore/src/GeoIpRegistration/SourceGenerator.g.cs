namespace GeoIpRegistration {
	static class GeoIpModuleInitializer {
		[global::System.Runtime.CompilerServices.ModuleInitializer]
		internal static void RegisterGeneratedTypes() {
			global::MaxMind.Db.SourceGeneratorSupport.RegisterType(
				static values => new global::Draritix.Web.Core.GeoIp.GeoIpAsnDatabase.AsnRecord((long)values[0], (string)values[1]!),
				static () => new global::System.Object?[] { 0L, null },
				global::MaxMind.Db.GeneratedMember.Mapped("autonomous_system_number", typeof(long), required: false),
				global::MaxMind.Db.GeneratedMember.Mapped("autonomous_system_organization", typeof(string), required: false));
			global::MaxMind.Db.SourceGeneratorSupport.RegisterType(
				static values => new global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.ContinentPart((string)values[0]!),
				static () => new global::System.Object?[] { null },
				global::MaxMind.Db.GeneratedMember.Mapped("code", typeof(string), required: false));
			global::MaxMind.Db.SourceGeneratorSupport.RegisterType(
				static values => new global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryPart((string)values[0]!, (bool)values[1]!),
				static () => new global::System.Object?[] { null, false },
				global::MaxMind.Db.GeneratedMember.Mapped("iso_code", typeof(string), required: false),
				global::MaxMind.Db.GeneratedMember.Mapped("is_in_european_union", typeof(bool), required: false));
			global::MaxMind.Db.SourceGeneratorSupport.RegisterType(
				static values => new global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryRecord((global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryPart)values[0]!, (global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryPart)values[1]!, (global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.ContinentPart)values[2]!),
				static () => new global::System.Object?[] { null, null, null },
				global::MaxMind.Db.GeneratedMember.Mapped("country", typeof(global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryPart), required: false),
				global::MaxMind.Db.GeneratedMember.Mapped("registered_country", typeof(global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.CountryPart), required: false),
				global::MaxMind.Db.GeneratedMember.Mapped("continent", typeof(global::Draritix.Web.Core.GeoIp.GeoIpCountryDatabase.ContinentPart), required: false));
		}
	}
}
