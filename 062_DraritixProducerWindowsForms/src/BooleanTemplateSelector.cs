using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Chooses a template from a nullable yes/no item: true and false each get their own template, a null
/// item gets the null template, and anything else that is not a bool gets no template.
/// </summary>
public class BooleanTemplateSelector : DataTemplateSelector
{
    private DataTemplate _trueTemplate;
    public DataTemplate TrueTemplate
    {
        get { return _trueTemplate; }
        set
        {

            _trueTemplate = value;
        }
    }
    private DataTemplate _falseTemplate;
    public DataTemplate FalseTemplate
    {
        get { return _falseTemplate; }
        set
        {
            _falseTemplate = value;
        }
    }

    private DataTemplate _nullTemplate;
    public DataTemplate NullTemplate
    {
        get { return _nullTemplate; }
        set
        {
            _nullTemplate = value;
        }
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // A null item or one that is not a bool ends up as null here; a null item leads to
        // NullTemplate, anything else that is not a bool to the final return of null.
        bool? isVisible = item as bool?;

        if (item == null || isVisible != null)
        {
            if (isVisible != null)
            {
                return isVisible.Value ? TrueTemplate : FalseTemplate;
            }
            else
            {
                return NullTemplate;
            }
        }

        return null;
    }
}
