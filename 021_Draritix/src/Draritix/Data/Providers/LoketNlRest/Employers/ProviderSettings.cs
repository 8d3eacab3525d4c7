/*
 * Holds settings read from JSON: an administration number, an optional group code, an untyped
 * parent-employer value and a flag for e-mail when a salary slip is available. Json.NET creates
 * the object and sets each property from the JSON member named in its attribute, so members absent
 * from the payload keep their defaults.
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

	/// <summary>Providerinstellingen</summary>
	[DRABEDEX.QVX(0)]
	[DRABEDEX.HVX(1)]




	public class ProviderSettings {
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _administrationNumber;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? _groupCode;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _parentEmployerForConsolidatedOverviews;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _sendEmailWhenSalarySlipIsAvailable;
		public ProviderSettings() {}

		[JsonProperty("administrationNumber")]
		public string AdministrationNumber { get { return _administrationNumber; } set { _administrationNumber = value; } }

		/// <summary>
		/// Nullable, so both a missing member and a JSON null give null rather than 0. Check
		/// HasValue before reading Value.
		/// </summary>
		[JsonProperty("groupCode")]
		public int? GroupCode { get { return _groupCode; } set { _groupCode = value; } }

		/// <summary>
		/// Typed as object, so its runtime type follows the JSON: a JObject for an object, a
		/// primitive for a scalar, or null when absent.
		/// </summary>
		[JsonProperty("parentEmployerForConsolidatedOverviews")]
		public object ParentEmployerForConsolidatedOverviews { get { return _parentEmployerForConsolidatedOverviews; } set { _parentEmployerForConsolidatedOverviews = value; } }

		/// <summary>
		/// Defaults to false when the member is missing, so absence reads the same as an explicit
		/// false.
		/// </summary>
		[JsonProperty("sendEmailWhenSalarySlipIsAvailable")]
		public bool SendEmailWhenSalarySlipIsAvailable { get { return _sendEmailWhenSalarySlipIsAvailable; } set { _sendEmailWhenSalarySlipIsAvailable = value; } }
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
