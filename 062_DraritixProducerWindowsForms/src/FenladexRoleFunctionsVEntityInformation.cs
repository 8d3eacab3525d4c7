/*
 * Describes the role-function entity to the Windows Forms layer: details and list function names,
 * role_function icons in three sizes, and edit and summary form factories. There are no defaults
 * for new entities and no similar-entity query, so those members come from EntityInformation.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexRoleFunctionsVEntityInformation
    : EntityInformation<FenladexRoleFunctionsVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_role_function_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_role_function_list"; }
    }

    /// <summary>
    /// The icon getters ignore owner and executionOptions and return the role_function resource
    /// whose suffix matches the requested size.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.role_function_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.role_function_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.role_function_64;
    }

    /// <summary>
    /// Returns a new form each call, so separate callers never share one instance.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RoleFunctionEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new RoleFunctionSummaryForm();
    }
}
