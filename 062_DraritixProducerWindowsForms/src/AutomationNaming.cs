#nullable enable

using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Gemeenschappelijke accessible namen ten behoeve van schermlezers.
/// </summary>
public static class AutomationNaming
{
    /// <summary>
    /// Sets the name once, on a control that has no accessible name yet, and the role when it has none yet.
    /// </summary>
    public static void SetName(this Control? control, string? name, AccessibleRole role = AccessibleRole.Default)
    {
        if (control == null) return;

        var text = name?.Trim();

        // An existing accessible name always wins; a blank or whitespace-only name changes
        // nothing.
        if (!string.IsNullOrEmpty(text) && string.IsNullOrEmpty(control.AccessibleName))
        {
            control.AccessibleName = text;
        }

        // Default means no role asked for, so the role is set only when one is requested and the
        // control has none yet.
        if (role != AccessibleRole.Default && control.AccessibleRole == AccessibleRole.Default)
        {
            control.AccessibleRole = role;
        }
    }

    /// <summary>
    /// Sets the name eenmalig op een item aan het lint.
    /// </summary>
    public static void SetName(this ToolStripItem? item, string? name)
    {
        var text = name?.Trim();

        if (item != null && !string.IsNullOrEmpty(text) && string.IsNullOrEmpty(item.AccessibleName))
        {
            item.AccessibleName = text;
        }
    }

    /// <summary>
    /// Sets the name van een label op het control en op de invoervelden daarbinnen, zolang deze zelf geen naam hebben gekregen. De rol wordt niet gezet.
    /// </summary>
    public static void SetValueName(Control? control, string? labelText)
    {
        // Whitespace-only label text is ignored here so that neither the control nor its children
        // get a name.
        if (control == null || string.IsNullOrEmpty(labelText?.Trim())) return;

        SetName(control, labelText);

        AddToControls(control, labelText);
    }

    /// <summary>
    /// Sets the name of a control that performs an action, with the role of a push button.
    /// </summary>
    public static void SetActionName(Control? control, string action)
    {
        SetName(control, action, AccessibleRole.PushButton);
    }

    /// <summary>
    /// Replaces the name of a control that performs an action and sets the role of a push button.
    /// An empty name leaves the control unchanged.
    /// </summary>
    public static void ReplaceActionName(Control? control, string? action)
    {
        var text = action?.Trim();

        if (control != null && !string.IsNullOrEmpty(text))
        {
            // Unlike SetName, this overwrites an existing name and role.
            control.AccessibleName = text;
            control.AccessibleRole = AccessibleRole.PushButton;
        }
    }

    /// <summary>
    /// Sets the name of an image, with the role of a graphic.
    /// </summary>
    public static void SetImageName(Control? control, string? description)
    {
        SetName(control, description, AccessibleRole.Graphic);
    }

    private static void AddToControls(Control control, string labelText)
    {
        foreach (Control child in control.Controls)
        {
            // Only input controls get the label's name; other children are only searched further.
            if (child is TextBoxBase or ComboBox or CheckBox or DateTimePicker or UpDownBase or ListControl)
            {
                SetName(child, labelText);
            }

            // Recurses into containers at any depth, so fields inside nested panels are named too.
            if (child.Controls.Count > 0)
            {
                AddToControls(child, labelText);
            }
        }
    }
}
