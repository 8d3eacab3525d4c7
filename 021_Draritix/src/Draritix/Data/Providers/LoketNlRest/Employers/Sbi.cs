/*
 * Pairs a textual SBI code with a numeric key and a display value, all three read from the JSON
 * members named in their attributes. It extends the key and value shape of Branch and LegalForm
 * with the extra code string.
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

	/// <summary>SBI</summary>
	[DRABEDEX.QVX(0)]
	[DRABEDEX.HVX(1)]




	public class Sbi {
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _sbiCode;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _key;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _value;
		public Sbi() {}

		/// <summary>
		/// Because this is a string, the code's text, including any leading zeros, is kept exactly
		/// as sent and stays separate from the integer Key.
		/// </summary>
		[JsonProperty("sbiCode")]
		public string SbiCode { get { return _sbiCode; } set { _sbiCode = value; } }

		/// <summary>
		/// An absent "key" member gives 0, and a JSON null makes Json.NET fail.
		/// </summary>
		[JsonProperty("key")]
		public int Key { get { return _key; } set { _key = value; } }

		[JsonProperty("value")]
		public string Value { get { return _value; } set { _value = value; } }
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
