/*
 * Part of the explorer form that reacts to tree events and builds four top-level NodeLoader
 * entries. When a tree node becomes active, the loader held in the sending control's Tag loads its
 * children and a node for the selected item is appended. When a node is selected, the node's
 * details control is fetched and shown through the UI dispatcher. The four Create…Node methods
 * follow one pattern. Both event handlers send exceptions to ApplicationErrorHelper, so none
 * escape an async void method.
 */
using System;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Producer;

namespace Draritix.Business.Windows.Forms
{
  /// <summary>
  /// ExplorerForm class.
  /// </summary>
  public partial class ExplorerForm: AdvancedForm, IDocumentManager
  {
    /// <summary>
    /// Runs as async void because it is an event handler, so the try/catch below is the only place
    /// its exceptions are handled.
    /// </summary>
    async private void treExplorer_ActiveNodeChanged(object sender, ItemSelectedEventArgs e)
    {
      Control lodExplorer = sender as Control;

      // The loader travels in the sender's Tag; if the sender isn't a Control or the Tag holds
      // something else, nodLoader is null and nothing is loaded.
      NodeLoader nodLoader = lodExplorer?.Tag as NodeLoader;

      try
      {
        if (nodLoader != null && e.Item != null)
        {
          // Wait for natural expansion so other event handlers are processed too.
          await Task.Yield();

          var nodes = await nodLoader.GetChildren(owner, executionOptions);

          // CreateChildNodeFunc gets the loader itself plus the selected item, and the awaited
          // node is appended after the children that GetChildren returned.
          nodes.Add(await nodLoader.CreateChildNodeFunc(nodLoader, e.Item));
        }
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// Shows the details of the selected node.
    /// </summary>
    async private void treExplorer_NodeSelected(object sender, NodeSelectedEventArgs e)
    {
      try
      {
        // The node builds its own details control; a null result means ShowDetailsControl is not
        // called and the current view stays as it is.
        Control detailsControl = await e.Node.GetDetailsControl();

        if (detailsControl != null)
        {
          // Going through the dispatcher places the control on the UI thread even if the await
          // above resumed elsewhere.
          await dispatcher.InvokeAsync(() => ShowDetailsControl(detailsControl));
        }
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// Creates the tree of nodes to display.
    /// </summary>
    /// <returns></returns>
    private async Task<NodeLoader> CreateManufacturingNode()
    {
      // Yielding first lets the caller continue before the loader is built; the construction then
      // runs as a continuation.
      await Task.Yield();

      // Across the four builders only the translated caption, the ModulesClick method awaited by
      // the lambda, the image key and the heading text differ. The image key is used both for the
      // node image and for the simple container control, and the remaining arguments, including
      // the description text, are the same in all four.
      return new NodeLoader
      (
        null,
        DataContext.Current.Translations.bus_manufacturing,
        null,
        null,
        null,
        async P =>
        { return await ManufacturingModulesClick(); },
        true,
        P => Draritix.Producer.Windows.Forms.ImageUtility.GetImageFromKeyName(owner, executionOptions, "Bus_materiaal_24"),
        null,
        null,
        P => P.GetSimpleContainerControl
          (
            owner
          , DataContext.Current.Translations.bus_manufacturing
          , "Materiaal"
          , "Het geven van equipment aan gebeurtenissen wordt gebruikt om de vaardigheden en bekwaamheden van actoren voor die gebeurtenis te bepalen."
          , "Bus_materiaal_24"
          )
      );
    }

    /// <summary>
    /// Creates the tree of nodes to display.
    /// </summary>
    /// <returns></returns>
    private async Task<NodeLoader> CreateMarketingNode()
    {
      await Task.Yield();

      // Same layout as the manufacturing loader, with the marketing caption, MarketingModulesClick
      // and the Bus_marketing_24 key.
      return new NodeLoader
      (
        null,
        DataContext.Current.Translations.bus_marketing,
        null,
        null,
        null,
        async P =>
        { return await MarketingModulesClick(); },
        true,
        P => Draritix.Producer.Windows.Forms.ImageUtility.GetImageFromKeyName(owner, executionOptions, "Bus_marketing_24"),
        null,
        null,
        P => P.GetSimpleContainerControl
          (
            owner
          , DataContext.Current.Translations.bus_marketing
          , "Marketing"
          , "Het geven van equipment aan gebeurtenissen wordt gebruikt om de vaardigheden en bekwaamheden van actoren voor die gebeurtenis te bepalen."
          , "Bus_marketing_24"
          )
      );
    }

    /// <summary>
    /// Creates the tree of nodes to display.
    /// </summary>
    /// <returns></returns>
    private async Task<NodeLoader> CreateProjectsNode()
    {
      await Task.Yield();

      // Same layout again, with the projects caption, ProjectsModulesClick and the
      // Bus_projecten_24 key.
      return new NodeLoader
      (
        null,
        DataContext.Current.Translations.bus_projects,
        null,
        null,
        null,
        async P =>
        { return await ProjectsModulesClick(); },
        true,
        P => Draritix.Producer.Windows.Forms.ImageUtility.GetImageFromKeyName(owner, executionOptions, "Bus_projecten_24"),
        null,
        null,
        P => P.GetSimpleContainerControl
          (
            owner
          , DataContext.Current.Translations.bus_projects
          , "Projecten"
          , "Het geven van equipment aan gebeurtenissen wordt gebruikt om de vaardigheden en bekwaamheden van actoren voor die gebeurtenis te bepalen."
          , "Bus_projecten_24"
          )
      );
    }    

    /// <summary>
    /// Creates the tree of nodes to display.
    /// </summary>
    /// <returns></returns>
    private async Task<NodeLoader> CreateSalesNode()
    {
      await Task.Yield();

      // Same layout again, with the sales caption, SalesModulesClick and the Bus_sales_24 key.
      return new NodeLoader
      (
        null,
        DataContext.Current.Translations.bus_sales,
        null,
        null,
        null,
        async P =>
        { return await SalesModulesClick(); },
        true,
        P => Draritix.Producer.Windows.Forms.ImageUtility.GetImageFromKeyName(owner, executionOptions, "Bus_sales_24"),
        null,
        null,
        P => P.GetSimpleContainerControl
          (
            owner
          , DataContext.Current.Translations.bus_sales
          , "Sales"
          , "Het geven van equipment aan gebeurtenissen wordt gebruikt om de vaardigheden en bekwaamheden van actoren voor die gebeurtenis te bepalen."
          , "Bus_sales_24"
          )
      );
    }    
  }
}
