/*
 * Tells the forms how to show and handle application-language entities: the details and list
 * function names, three icons from resources, a query for similar entities, and the edit and
 * summary forms to create. Each member returns a constant, a resource or a new object and keeps no
 * state, so they can be called in any order. The edit and summary function names fall back to the
 * details name.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Drawing;
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexApnLanguagesVEntityInformation
      : EntityInformation<FenladexApnLanguagesVEntity>
  {
    public override string DetailsFunction
    {
      get { return "fenladex_application_language_details"; }
    }

    public override string ListFunction
    {
      get { return "fenladex_application_language_list"; }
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
      return Resources.application_language_16;
    }

    /// <summary>
    /// Like the small and large overrides, this ignores both arguments and returns the resource
    /// directly, so the base's IconMediumSingular property, null for this type, is never consulted.
    /// </summary>
    public override Image GetIconMediumSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_language_32;
    }

    public override Image GetIconLargeSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_language_64;
    }

    public override QueryObject QueryObjectSimilarEntities(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexApnLanguagesVEntity entity)
    {
      QueryObject queryObject;

      // Builds a new query on each call: rows with the same language code as the entity, sorted
      // descending on the usable-in-UI flag and then by application code. A null entity throws
      // when its code is read.
      queryObject = new QueryObject();

      queryObject.AddFilter(owner, executionOptions, FenladexApnLanguagesVFields.Current.lge_code, CompareOperator.Equals, entity.lge_code);
      queryObject.AddSort(owner, executionOptions, FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, SortDirection.Descending);
      queryObject.AddSort(owner, executionOptions, FenladexApnLanguagesVFields.Current.apn_code);

      return queryObject;
    }

    /// <summary>
    /// A new form instance is created on every call; nothing is cached here.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationLanguageEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationLanguageSummaryForm();
    }
  }
}
