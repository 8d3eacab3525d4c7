using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draritix.Basics
{
	/// <summary>
	///     Raised when a Licensing issue is found; the same as <see cref="DraritixLicenceException"/>,
	///     so that handlers of that one handle it too.
	/// </summary>
	[Serializable]
	[DefaultProperty(nameof(Message))]
	public sealed class DraritixLicenseException : DraritixLicenceException
	{
		/// <summary>
		/// A licence failure with a message, a hint on how to resolve it, an optional inner
		/// exception and a natural key such as the licence id.
		/// </summary>
		public DraritixLicenseException(
			GlobalState owner,
			ExecutionOptions executionOptions,
			string messageCode,
			string errorMessage,
			string hint = null,
			string localStackTrace = null,
			Exception innerException = null,
			string naturalKey = null,
			string partitionCode = null)
			: base(owner, executionOptions, messageCode, errorMessage, hint, localStackTrace, innerException, naturalKey, partitionCode)
		{
		}

		/// <summary>
		///     TypeCode of this exception.
		/// </summary>
		[IgnoreDataMember]
		public override string TypeCode => "itgenete026";
	}
}
