/*
 * Holds the token result string from the response element, the innermost step of the path from
 * Envelope through Body.
 */
namespace Draritix.Data.Providers.LoketNlSoap.GetUserToken {
	using System.Diagnostics.CodeAnalysis;
	using System.Xml.Serialization;

	using System;
	using System.Data.Common;
	using DRABEDEX;

	#pragma warning disable 1591

	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Loket.Webservice/ServiceContracts/2008/06")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://Loket.Webservice/ServiceContracts/2008/06", IsNullable=false)]
	[QVX(0)]
	[HVX(1)]




	public class GetUserTokenResponse {

		public GetUserTokenResponse() {
		}

		/// <summary>
		/// Read from a GetUserTokenResult element in the contract namespace given on the type. An
		/// absent element leaves null, and an empty one gives an empty string.
		/// </summary>
		public string GetUserTokenResult {
			get;
			set;
		}
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
