using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Contains all relations objects associated with the entity FenladexLggParameterValuesVEntity.
	/// </summary>
	[GeneratedCode("Draritix.Data.Generator", null)]
	[DebuggerNonUserCode]
	[ExcludeFromCodeCoverage]
	public class FenladexLggParameterValuesVRelations : RelationCollection
	{
		private static FenladexLggParameterValuesVRelations current;
		private static object currentDoubleCheckedLocker = new object();

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FenladexLggParameterValuesVRelations" /> class.
		/// </summary>
		/// <param name="owner">State of the owner to allow multiple instances.</param>
		/// <param name="executionOptions">Options in executing queries.</param>
	    private FenladexLggParameterValuesVRelations(GlobalState owner, ExecutionOptions executionOptions)
		{
            this.AddSafe(owner, executionOptions, "LpeFromFenladexLoggingVUsingLggId", new EntityRelation("LpeFromFenladexLoggingVUsingLggId", false, DataContext.Current.FenladexLggParameterValuesVFactory, new EntityField[] { FenladexLggParameterValuesVFields.Current.lgg_seq }, "{res:fenladex_code}",  DataContext.Current.FenladexLoggingVFactory, new EntityField[] { FenladexLoggingVFields.Current.lgg_seq }, "{res:fenladex_code_values}"));
        }
        #endregion

		/// <summary>
		/// Returns an instance of the singleton class.
		/// </summary>
		/// <returns>Returns an instance of the singleton class.</returns>
		public static FenladexLggParameterValuesVRelations Current
		{
			get
			{
				if (current == null)
				{
                    lock (currentDoubleCheckedLocker)
					{
						if (current == null)
						{
                            GlobalState owner = GlobalState.ForAuto(nameof(FenladexLggParameterValuesVRelations), nameof(Current));
                            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(Current));

                            #region Define Relations
            current = new FenladexLggParameterValuesVRelations(owner, executionOptions);
#endregion
                        }
					}
				}
				return current;
			}
		}

		[System.ComponentModel.Browsable(false)]
public EntityRelation LpeFromFenladexLoggingVUsingLggId
		{
			get 
			{ 
				return base["LpeFromFenladexLoggingVUsingLggId"];
			}
		}
	}
}
