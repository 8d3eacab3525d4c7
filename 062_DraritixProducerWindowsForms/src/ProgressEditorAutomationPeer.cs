using System.Windows.Automation.Peers;

namespace Draritix.Producer.Windows.Forms.Automation;

/// <summary>
/// The automation peer of the progress drawer's editor (ProgressEditor creates it): in no file, written from that caller. The
/// editor is a custom control that screen readers know by its class name.
/// </summary>
public sealed class ProgressEditorAutomationPeer : FrameworkElementAutomationPeer
{
    public ProgressEditorAutomationPeer(ProgressEditor owner)
        : base(owner)
    {
    }

    protected override string GetClassNameCore() => nameof(ProgressEditor);

    protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Custom;
}
