using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Metadata of all entities.
	/// </summary>	
	[GeneratedCode("Draritix.Data.Generator", null)]
	[DebuggerNonUserCode]
	[ExcludeFromCodeCoverage]
	public class Modules : IModuleCollection
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Modules" /> class.
		/// </summary>
		public Modules()
		{
		}
		#endregion
	}
}
