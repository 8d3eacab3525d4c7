/*
 * Represents the SOAP Body element and carries the single response element beneath it.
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
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.xmlsoap.org/soap/envelope/")]
	[QVX(0)]
	[HVX(1)]




	public class EnvelopeBody {

		public EnvelopeBody() {
		}

		/// <summary>
		/// This namespace overrides the envelope namespace, so the child element must be
		/// GetUserTokenResponse in the service contract namespace. If that element is missing, the
		/// property stays null.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://Loket.Webservice/ServiceContracts/2008/06")]
		public GetUserTokenResponse GetUserTokenResponse {
			get;
			set;
		}
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
