/*
 * Closes the generic details edit form over the functions view's collection, entity, factory,
 * fields and relations types, with FunctionEdit as the last type argument; it adds no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View function.
	/// </summary>
	public class FunctionEditForm : DetailsEditBaseForm<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations, FunctionEdit>
	{
		#region Ctor

        public FunctionEditForm() { }
		#endregion
	}
}
