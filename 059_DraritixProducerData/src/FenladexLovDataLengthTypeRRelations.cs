using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Contains all relations objects associated with the entity FenladexLovDataLengthTypeREntity.
	/// </summary>
	[GeneratedCode("Draritix.Data.Generator", null)]
	[DebuggerNonUserCode]
	[ExcludeFromCodeCoverage]
	public class FenladexLovDataLengthTypeRRelations : RelationCollection
	{
		private static FenladexLovDataLengthTypeRRelations current;
		private static object currentDoubleCheckedLocker = new object();

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FenladexLovDataLengthTypeRRelations" /> class.
		/// </summary>
		/// <param name="owner">State of the owner to allow multiple instances.</param>
		/// <param name="executionOptions">Options in executing queries.</param>
	    private FenladexLovDataLengthTypeRRelations(GlobalState owner, ExecutionOptions executionOptions)
		{
        }
        #endregion

		/// <summary>
		/// Returns an instance of the singleton class.
		/// </summary>
		/// <returns>Returns an instance of the singleton class.</returns>
		public static FenladexLovDataLengthTypeRRelations Current
		{
			get
			{
				if (current == null)
				{
                    lock (currentDoubleCheckedLocker)
					{
						if (current == null)
						{
                            GlobalState owner = GlobalState.ForAuto(nameof(FenladexLovDataLengthTypeRRelations), nameof(Current));
                            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(Current));

                            current = new FenladexLovDataLengthTypeRRelations(owner, executionOptions);
                        }
					}
				}
				return current;
			}
		}
	}
}
