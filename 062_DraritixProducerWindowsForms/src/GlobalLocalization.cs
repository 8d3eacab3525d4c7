using System.Linq;
using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Translates the texts of a WPF window's resources (the progress help window does so before it reads them): in no file,
/// written from that caller. A text that names a translation ("{res:...}") is replaced by it, as the Windows Forms controls'
/// texts are; the merged dictionaries are translated too.
/// </summary>
public static class GlobalLocalization
{
    public static void Translate(ResourceDictionary resources)
    {
        GlobalState owner = GlobalState.ForAuto();
        ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

        foreach (object key in resources.Keys.Cast<object>().ToList())
        {
            if (resources[key] is string text && text.Contains("{res:"))
            {
                resources[key] = Helpers.Translations.GetTranslation(owner, executionOptions, text);
            }
        }

        foreach (ResourceDictionary merged in resources.MergedDictionaries)
        {
            Translate(merged);
        }
    }
}
