/*
 * Groups an e-mail address, fax number, phone number and website as plain strings, bound to the
 * JSON members named in the JsonProperty attributes. All four are reference types, so any member
 * missing from the payload leaves its property null. No format check is made on any of them, and
 * whatever text arrives is stored as is.
 */
namespace Draritix.Data.Providers.LoketNlRest.Employers {
	using System.Diagnostics.CodeAnalysis;
	using Newtonsoft.Json;
	using System.Xml.Serialization;

	using Newtonsoft.Json;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using Draritix.Data.Provider;

	using System.Diagnostics;
	using System.Data.Common;
	using Draritix.Data.Factory;
	using DRABEDEX.Dummy;
	using DRABEDEX;
	using DRABEDEX.BaseClasses;
	using DRABEDEX.Expressions;
	using DRABEDEX.Expressions.Leafs;
	using DRABEDEX.Expressions.Leafs.Collections;
	using DRABEDEX.Expressions.Leafs.Generic;
	using DRABEDEX.Parser;
	using Draritix.Data.ProviderBase;
	using Draritix.Data.Provider.Cache;
	using DRABEDEX.QueryRewriter;
	using Draritix.Data.Common.Catalog;
	using Draritix.Data.Common.Catalog.Exceptions;
	using DRABEDEX.Server;
	using Draritix.Data.Ado.Net.Server.Pipes;

	#pragma warning disable 1591

	/// <summary>Contactgegevens</summary>
	[DRABEDEX.QVX(0)]
	[DRABEDEX.HVX(1)]




	public class ContactInformation {
		/// <summary>
		/// The backing fields are hidden from the debugger, so each value is shown only through its
		/// property.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _emailAddress;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _faxNumber;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _phoneNumber;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _website;
		public ContactInformation() {}

		[JsonProperty("emailAddress")]
		public string EmailAddress { get { return _emailAddress; } set { _emailAddress = value; } }

		[JsonProperty("faxNumber")]
		public string FaxNumber { get { return _faxNumber; } set { _faxNumber = value; } }

		/// <summary>
		/// Uses the same "phoneNumber" JSON name as Contact.PhoneNumber, but the two classes are
		/// separate and are filled independently.
		/// </summary>
		[JsonProperty("phoneNumber")]
		public string PhoneNumber { get { return _phoneNumber; } set { _phoneNumber = value; } }

		[JsonProperty("website")]
		public string Website { get { return _website; } set { _website = value; } }
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
