/*
 * Builds the NodeLoader objects that the explorer tree uses for organizations, partitions, persons
 * and projects. The list loaders select the label field, title the node, and on expansion query
 * with a condition built from the node's ExpandValue. The summary loaders describe one already
 * loaded partition, person or project and supply only an image and a reload button. Every factory
 * yields first, then builds its loader inside a try block, so any exception is reported through
 * ApplicationErrorHelper and the caller receives null instead of a loader.
 */
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Business.Windows.Forms
{
  public partial class ExplorerForm : AdvancedForm, IDocumentManager
  {
    /// <summary>
    /// The query is built once here and captured by the expand callback, so every expansion of this
    /// node reuses the same select list and only the condition changes.
    /// </summary>
    private async Task<NodeLoader> CreateOrganizationsNodeLoader()
    {
      try
      {
        // This is the method's only await, so Task.Yield makes it return an incomplete task to the
        // caller and run the rest as a continuation.
        await Task.Yield();

        var query = new QueryObject();

        query.AddSelect(R<OrganizationList>().Append(BusOrganizationsRFields.Current.ogn_label));

        return new NodeLoader(new OrganizationList().FunctionCode, DataContext.Current.Translations.bus_organizations, null, async node =>
        {
          // Each expansion gets a new empty entity with only ogn_label set from the expanded node,
          // so the condition filters on that label.
          var organization = R<BusOrganizationsREntity>().Empty;

          organization.ogn_label = node.ExpandValue;

          return await GVoaSraStructureIsrFull(null, null, query, specification => { specification.Condition = organization; });
        }, CreateOrganizationChildNodeLoader, null,
          false,
          GetOrganizationsImage, node => OrganizationIL.imageSubl2(), node => OrganizationIL.imageSubl1(),
          CreateOrganizationsControl, CacheOrganizationsNode);
      }
      catch (Exception ex)
      {
        // A failure here is not rethrown, so callers must handle a null loader.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);

        return null;
      }
    }

    /// <summary>
    /// Unlike the list loaders, this passes no expand or child callbacks, passes true where they
    /// pass false, and adds a reload control.
    /// </summary>
    private async Task<NodeLoader> CreatePartitionSummaryNodeLoader(BusPartitionsREntity partition)
    {
      try
      {
        await Task.Yield();

        return new NodeLoader(new PartitionSummary().FunctionCode, partition.ptn_label, null,
          null, null, null, true, node => PartitionSummaryIL.imageSblSum(), null, null, async node =>
        {
          // The button's handler passes this same node to Current.Reload, so clicking it reloads
          // the summary node it belongs to.
          return InvImageButton(sender => Current.Reload(node), EntityRIL.SubletDirection.SublDot, Translations.general_reload, Translations.general_reload);
        }, null);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);

        return null;
      }
    }

    private async Task<NodeLoader> CreatePartitionsNodeLoader()
    {
      try
      {
        await Task.Yield();

        // The plural title comes from the first cached partition info, so the cache needs at least
        // one entry; when it is empty, partitionInfo is null, the Provider access throws, and the
        // catch below returns null.
        var partitionInfo = CacheManager.Current.PartitionInfo.FirstOrDefault();

        var query = new QueryObject();

        query.AddSelect(R<PartitionList>().Append(BusPartitionsRFields.Current.ptn_label));

        // Unlike the other list loaders, the title comes from the provider, which is given owner
        // and executionOptions, rather than from DataContext translations.
        return new NodeLoader(new PartitionList().FunctionCode, partitionInfo.Provider.GetPartitionsLabelPlural(owner, executionOptions), null, async node =>
        {
          var partition = R<BusPartitionsREntity>().Empty;

          // As with organizations, only the label is set, so the expanded node's value is the sole
          // filter.
          partition.ptn_label = node.ExpandValue;

          return await GVoaSraStructureIsrFull(null, null, query, specification => specification.Condition = partition);
        }, CreatePartitionChildNodeLoader, null, false, GetPartitionsImage, node => PartitionIL.imageSubl2(), node => PartitionIL.imageSubl1(),
          CreatePartitionsControl, CachePartitionsNode);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);

        return null;
      }
    }

    private async Task<NodeLoader> CreatePersonSummaryNodeLoader(BusPersonsREntity person)
    {
      try
      {
        await Task.Yield();

        // The title is the person's own psn_label, so the node shows the name of the entity it
        // summarizes.
        return new NodeLoader(new PersonSummary().FunctionCode, person.psn_label, null,
          null, null, null, true, node => PersonSummaryIL.imageSblSum(),
          null, null, async node =>
          {
            return InvImageButton(sender => Current.Reload(node), EntityRIL.SubletDirection.SublDot, Translations.general_reload, Translations.general_reload);
          }, null);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);

        return null;
      }
    }

    private async Task<NodeLoader> CreatePersonsNodeLoader()
    {
      try
      {
        await Task.Yield();

        var query = new QueryObject();

        query.AddSelect(R<PersonList>().Append(BusPersonsRFields.Current.psn_label));

        return new NodeLoader(new PersonList().FunctionCode, DataContext.Current.Translations.bus_persons, null, async node =>
        {
          // A new entity is created for each expansion, so conditions from earlier expansions do
          // not carry over into this one.
          var person = R<BusPersonsREntity>().Empty;

          person.psn_label = node.ExpandValue;

          return await GVoaSraStructureIsrFull(null, null, query, specification => { specification.Condition = person; });
        }, CreatePersonChildNodeLoader, null,
          false,
          GetPersonsImage, node => PersonIL.imageSubl2(), node => PersonIL.imageSubl1(),
          CreatePersonsControl,
          CachePersonsNode);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);

        return null;
      }
    }

    private async Task<NodeLoader> CreateProjectSummaryNodeLoader(BusProjectsREntity project)
    {
      try
      {
        await Task.Yield();

        // Same shape as the partition and person summaries; only the function code, title and
        // image differ.
        return new NodeLoader(new ProjectSummary().FunctionCode, project.pjt_label, null,
          null, null, null, true, node => ProjectSummaryIL.imageSblSum(),
          null, null, async node =>
          {
            return InvImageButton(sender => Current.Reload(node), EntityRIL.SubletDirection.SublDot, Translations.general_reload, Translations.general_reload);
          }, null);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);

        return null;
      }
    }

    private async Task<NodeLoader> CreateProjectsNodeLoader()
    {
      try
      {
        await Task.Yield();

        var query = new QueryObject();

        query.AddSelect(R<ProjectList>().Append(BusProjectsRFields.Current.pjt_label));

        return new NodeLoader(new ProjectList().FunctionCode, DataContext.Current.Translations.bus_projects, null, async node =>
        {
          var project = R<BusProjectsREntity>().Empty;

          project.pjt_label = node.ExpandValue;

          // The captured query holds only the select list, so each call supplies the condition
          // through the specification callback.
          return await GVoaSraStructureIsrFull(null, null, query, specification => specification.Condition = project);
        }, CreateProjectChildNodeLoader, null, false,
          GetProjectsImage, node => ProjectIL.imageSubl2(), node => ProjectIL.imageSubl1(),
          CreateProjectsControl, CacheProjectsNode);
      }
      catch (Exception ex)
      {
        // The error is reported with no extra context argument, and the awaiting caller gets null.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);

        return null;
      }
    }
  }
}
