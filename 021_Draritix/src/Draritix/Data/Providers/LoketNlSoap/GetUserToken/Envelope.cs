/*
 * Models the outer SOAP envelope that XmlSerializer reads a GetUserToken reply into. Envelope.Body
 * holds an EnvelopeBody, whose GetUserTokenResponse holds the result string.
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
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", IsNullable=false)]
	[QVX(0)]
	[HVX(1)]




	public class Envelope : ISerializableQueryable {

		/// <summary>
		/// Starts false and changes only through SetLoaded. As a private field, XmlSerializer
		/// neither writes nor reads it.
		/// </summary>
		private bool isLoaded;

		public Envelope() {
		}

		public EnvelopeBody Body {
			get;
			set;
		}

		public bool IsLoaded() { return isLoaded; }
		public void SetLoaded(bool loaded) { isLoaded = loaded; }

	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
