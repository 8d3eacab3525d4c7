/*
 * Carries one contact person's function, name and phone number as read from JSON, with each
 * property tied to a JSON member name. Json.NET creates it with the empty constructor and then
 * sets whichever members the payload contains, leaving the rest null.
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

	/// <summary>Contactpersoon</summary>
	[DRABEDEX.QVX(0)]
	[DRABEDEX.HVX(1)]




	public class Contact {
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _function;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _name;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _phoneNumber;
		public Contact() {}

		/// <summary>
		/// Typed as object, so Json.NET stores whatever the payload holds: a JObject for a nested
		/// object, a string or number for a primitive, or null. Callers must check the runtime type
		/// before using it.
		/// </summary>
		[JsonProperty("function")]
		public object Function { get { return _function; } set { _function = value; } }

		[JsonProperty("name")]
		public string Name { get { return _name; } set { _name = value; } }

		[JsonProperty("phoneNumber")]
		public string PhoneNumber { get { return _phoneNumber; } set { _phoneNumber = value; } }
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
