/*
 * Tells the forms how to show and handle application-user entities: the function names for the
 * details and list screens, three resource icons, a query for similar entities, and the edit and
 * summary forms. Members keep no state and return constants, resources or new objects. The edit
 * and summary function names fall back to the details name.
 */
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;
using Draritix.Data;
using System.Drawing;
using Draritix.Producer.Data;
using System;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexApplicationUsersVEntityInformation
      : EntityInformation<FenladexApplicationUsersVEntity>
  {
    public override string DetailsFunction
    {
      get { return "fenladex_application_user_details"; }
    }

    public override string ListFunction
    {
      get { return "fenladex_application_user_list"; }
    }

    /// <summary>
    /// Reports the singular small icon for the merged type by language. Must be fast.
    /// </summary>
    /// <param name="owner">Global state of the client application.</param>
    /// <param name="executionOptions">Execution options of the client application.</param>
    public override Image GetIconSmallSingular(
          GlobalState owner,
    ExecutionOptions executionOptions)
    {
      return Resources.application_user_16;
    }

    /// <summary>
    /// Like the other icon overrides, this ignores both arguments and returns the resource image,
    /// so the base's null IconMediumSingular is never consulted.
    /// </summary>
    public override Image GetIconMediumSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_user_32;
    }

    public override Image GetIconLargeSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_user_64;
    }

    public override QueryObject QueryObjectSimilarEntities(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexApplicationUsersVEntity entity)
    {
      QueryObject queryObject;

      // Similar users are those with the same user code as the entity, sorted by application code.
      // The entity must not be null, because its code is read.
      queryObject = new QueryObject();

      queryObject.AddFilter(owner, executionOptions, FenladexApplicationUsersVFields.Current.usr_code, CompareOperator.Equals, entity.usr_code);
      queryObject.AddSort(owner, executionOptions, FenladexApplicationUsersVFields.Current.apn_code);

      return queryObject;
    }

    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationUserEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationUserSummaryForm();
    }
  }
}
