/*
 * Holds resource version data from JSON: a version string and an obsolete date whose type is left
 * open. This file also imports System, but types declared in the enclosing namespace are found
 * before imported ones. So Version here means this class, and System.Version must be written in
 * full.
 */
namespace Draritix.Data.Providers.LoketNlRest.Employers {
	using System.Diagnostics.CodeAnalysis;
	using Newtonsoft.Json;
	using System.Xml.Serialization;

	using System;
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

	[DRABEDEX.QVX(0)]
	[DRABEDEX.HVX(1)]




	public class Version {
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _obsoleteDate;

		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _resourceVersion;
		public Version() {}

		/// <summary>
		/// Typed as object. With Json.NET's default date handling a date-like string arrives as
		/// DateTime, other text arrives as a string, and an absent member gives null.
		/// </summary>
		[JsonProperty("obsoleteDate")]
		public object ObsoleteDate { get { return _obsoleteDate; } set { _obsoleteDate = value; } }

		[JsonProperty("resourceVersion")]
		public string ResourceVersion { get { return _resourceVersion; } set { _resourceVersion = value; } }
	}

	#pragma warning restore 1591
}
#pragma warning restore 1591
