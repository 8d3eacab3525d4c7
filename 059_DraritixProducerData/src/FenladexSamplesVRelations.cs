using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Contains all relations objects associated with the entity FenladexSamplesVEntity.
	/// </summary>
	[GeneratedCode("Draritix.Data.Generator", null)]
	[DebuggerNonUserCode]
	[ExcludeFromCodeCoverage]
	public class FenladexSamplesVRelations : RelationCollection
	{
		private static FenladexSamplesVRelations current;
		private static object currentDoubleCheckedLocker = new object();

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FenladexSamplesVRelations" /> class.
		/// </summary>
		/// <param name="owner">State of the owner to allow multiple instances.</param>
		/// <param name="executionOptions">Options in executing queries.</param>
	    private FenladexSamplesVRelations(GlobalState owner, ExecutionOptions executionOptions)
		{
        }
        #endregion

		/// <summary>
		/// Returns an instance of the singleton class.
		/// </summary>
		/// <returns>Returns an instance of the singleton class.</returns>
		public static FenladexSamplesVRelations Current
		{
			get
			{
				if (current == null)
				{
                    lock (currentDoubleCheckedLocker)
					{
						if (current == null)
						{
                            GlobalState owner = GlobalState.ForAuto(nameof(FenladexSamplesVRelations), nameof(Current));
                            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(Current));

                            current = new FenladexSamplesVRelations(owner, executionOptions);
                        }
					}
				}
				return current;
			}
		}
	}
}
