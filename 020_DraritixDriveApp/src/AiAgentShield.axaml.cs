/*
 * Shows an "AI" badge, with a tooltip and accessible name, when boot-state detection reports that
 * the app runs within an AI agent; detection runs once, at construction, outside the designer.
 */
namespace Draritix.Drive.App;

using Avalonia.Automation;
using Avalonia.Controls;

using Draritix.Basics;

using System.Reflection;

/// <summary>
/// Shows a small badge when work started as an AI-agent-driven run.
/// </summary>
public partial class AiAgentShield : UserControl
{
  public AiAgentShield()
  {
    InitializeComponent();
    // Designer previews skip detection, so no boot state is read there.
    if (!Avalonia.Controls.Design.IsDesignMode)
    {
      RefreshFromEnvironment();
    }
  }

  private void RefreshFromEnvironment()
  {
    var asm = Assembly.GetExecutingAssembly();
    var state = GlobalState.FromBootState();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
      state, null, asm, true, "Show");

    AiAgentUtility.TraceDetection(state, executionOptions);

    var agent = AiAgentUtility.GetExecutedWithinAgentText(state, executionOptions);
    if (agent is null)
    {
      return;
    }

    // The tooltip falls back to the agent text when no separate tooltip text is returned.
    var tip = AiAgentUtility.GetShieldToolTipText(state, executionOptions) ?? agent;
    ShieldText.Text = "AI";
    ToolTip.SetTip(this, tip);
    AutomationProperties.SetName(this, tip);
    IsVisible = true;
  }
}
