/*
 * Picks a data template for docked items: all documents share one DocumentTemplate, while tool
 * bars are matched against ToolTemplates by model type; other items go to the base selector.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Selects the data template for docked tool bars and documents.
/// </summary>
public class AutobinderTemplateSelector : DataTemplateSelector
{
    private DataTemplate _documentTemplate;
    private ObservableCollection<AutobinderTemplate> _toolTemplates = new ObservableCollection<AutobinderTemplate>();

    public DataTemplate DocumentTemplate
    {
        get { return this._documentTemplate; }
        set { this._documentTemplate = value; }
    }

    public ObservableCollection<AutobinderTemplate> ToolTemplates
    {
        get { return this._toolTemplates; }
        set { this._toolTemplates = value; }
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Tool bar templates are searched in three passes, each taking the first hit in collection
        // order: an exact ModelType match, then a ModelType the item's type derives from or
        // implements, then a template with no ModelType. If none match, null is returned.
        if (item is IAvalonDockToolBar)
        {
            Type itemType = item.GetType ();

            var ret = ToolTemplates.FirstOrDefault(b => b.ModelType == itemType);
            if (ret != null)
            {
                return ret;
            }
            
            // For a tool bar of type B that derives from A, a template for A is used only when no
            // template names B exactly.
            ret = ToolTemplates.FirstOrDefault(b => b.ModelType != null && b.ModelType.IsAssignableFrom(itemType));
            if (ret != null)
            {
                return ret;
            }            

            return ToolTemplates.FirstOrDefault(b => b.ModelType == null);
        }

        if (item is IAvalonDockDocument)
        {
            return this._documentTemplate;
        }

        return base.SelectTemplate(item, container);
    }
}
