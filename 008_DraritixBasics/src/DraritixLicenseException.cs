using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draritix.Basics
{
	/// <summary>
	///     Raised when a Licensing issue is found.
	/// </summary>
	[Serializable]
	[DefaultProperty(nameof(Message))]
	public sealed class DraritixLicenseException : ValidationException
	{
		/// <summary>
		///     TypeCode of this exception.
		/// </summary>
		[IgnoreDataMember]
		public override string TypeCode => "itgenete026";
	}
}
