/*
 * Shows a single privilege value as a rounded, centred label whose colours, border and cursor
 * follow the value's privilege level and changed state. The value must be an IPrivilegeWrapper,
 * and the constructor builds a template whose bindings point back at this editor's computed brush
 * properties. Refresh keeps exactly one PropertyChanged subscription on the current wrapper, and
 * moves or drops it as the value changes or the control loads and unloads. Each change from the
 * wrapper or to Value re-raises PropertyChanged for the four computed properties, so the bindings
 * read them again.
 */
using Draritix.Basics;
using Draritix.Data;
using Infragistics.Windows.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms;

public class PrivilegeEditor : ValueEditor, INotifyPropertyChanged
{
    private static readonly GlobalState ownerClass = GlobalState.ForAuto(nameof(PrivilegeEditor), "owner");

    /// <summary>
    /// Resolved once for the type and passed with ownerClass to the constructor's error handler.
    /// </summary>
    private static readonly ExecutionOptions
        executionOptionsClass = ProducerExecutionOptions.GetExecutionOptions(ownerClass, null);

    /// <summary>
    /// Backing delegate for PropertyChanged; RaisePropertyChanged invokes it directly.
    /// </summary>
    private PropertyChangedEventHandler PropertyChangedEvent;
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler newHandler;
            PropertyChangedEventHandler oldHandler;
            // Lock-free add: if another thread replaced the delegate between the read and the
            // exchange, CompareExchange returns a different value and the combine is retried on
            // the fresh delegate.
            do
            {
                oldHandler = PropertyChangedEvent;
                newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
            } while (Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, oldHandler) != oldHandler);
        }
        remove
        {
            PropertyChangedEventHandler newHandler;
            PropertyChangedEventHandler previousHandler;
            // Same retry loop as add, removing instead of combining.
            do
            {
                previousHandler = PropertyChangedEvent;
                newHandler = (PropertyChangedEventHandler)Delegate.Remove(previousHandler, value);
            } while (Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, previousHandler) != previousHandler);
        }
    }

    /// <summary>
    /// The wrapper this editor is currently subscribed to; it is null while unloaded even when
    /// Value still holds a wrapper.
    /// </summary>
    private IPrivilegeWrapper valueAsPrivilegeWrapper;

    public PrivilegeEditor()
    {
        try
        {
            // The template is built in code, with every visual property bound to this editor
            // rather than to a templated parent.
            var template = new ControlTemplate();

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            border.SetValue(Border.PaddingProperty, new Thickness(2));
            border.SetValue(Border.BorderThicknessProperty, new Thickness(0));

            var textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);

            // The label text comes from the Label property of whatever Value holds; it is empty
            // when Value is null.
            var binding = new Binding();
            binding.Source = this;
            binding.Path = new PropertyPath("Value.Label");
            textBlock.SetValue(TextBlock.TextProperty, binding);

            // These bound properties are plain computed getters, so they update on screen only
            // when RaisePropertyChanged names them.
            binding = new Binding();
            binding.Source = this;
            binding.Path = new PropertyPath("ForegroundBrush");

            textBlock.SetValue(TextBlock.ForegroundProperty, binding);

            border.AppendChild(textBlock);

            binding = new Binding();
            binding.Source = this;
            binding.Path = new PropertyPath("BackgroundBrush");

            border.SetValue(Border.BackgroundProperty, binding);

            binding = new Binding();
            binding.Source = this;
            binding.Path = new PropertyPath("ButtonBorderBrush");

            border.SetValue(Border.BorderBrushProperty, binding);

            binding = new Binding();
            binding.Source = this;
            binding.Path = new PropertyPath("ButtonBorderThickness");

            border.SetValue(Border.BorderThicknessProperty, binding);

            template.VisualTree = border;

            Template = template;

            // Value changes and the loaded state both drive Refresh, which keeps the wrapper
            // subscription in step.
            ValueChanged += OnValueChanged;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                messageId: null,
                ex
            );
        }
    }

    protected override void InitializeOriginalValueFromValue()
    {
        // The base call settles the value first, so Refresh attaches to the wrapper it produced.
        base.InitializeOriginalValueFromValue();
        Refresh(typedValue);
    }

    private void Refresh(IPrivilegeWrapper valueAsPrivilegeWrapper)
    {
        // Returning on the same instance avoids subscribing twice to one wrapper, which would
        // raise every notification twice.
        if (this.valueAsPrivilegeWrapper == valueAsPrivilegeWrapper)
        {
            return;
        }

        // Detaching the old wrapper first means a replaced wrapper no longer drives this editor's
        // brushes.
        if (this.valueAsPrivilegeWrapper != null)
        {
            this.valueAsPrivilegeWrapper.PropertyChanged -= OnPrivilegeValueChanges;
        }

        this.valueAsPrivilegeWrapper = valueAsPrivilegeWrapper;

        if (this.valueAsPrivilegeWrapper != null)
        {
            this.valueAsPrivilegeWrapper.PropertyChanged += OnPrivilegeValueChanges;
        }

        // Only change when can be changed.
        //
        this.Cursor = valueAsPrivilegeWrapper != null && valueAsPrivilegeWrapper.CanChangePrivilege
            ? System.Windows.Input.Cursors.Hand
            : null;
    }

    /// <summary>
    /// Dropping the subscription on unload stops the wrapper from keeping a reference to this
    /// editor while it is off screen.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Refresh(null);
    }

    /// <summary>
    /// After an unload the field is null, so this Refresh always resubscribes to the current
    /// wrapper.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        Refresh(typedValue);
    }

    /// <summary>
    /// Any property change on the wrapper, whatever its name, re-raises all four visual properties,
    /// because level and changed state are not told apart here.
    /// </summary>
    private void OnPrivilegeValueChanges(object sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged("BackgroundBrush");
        RaisePropertyChanged("ForegroundBrush");
        RaisePropertyChanged("ButtonBorderBrush");
        RaisePropertyChanged("ButtonBorderThickness");
    }

    private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // Refresh only reattaches the subscription; the four raises are what repaint the new
        // value.
        Refresh(typedValue);
        RaisePropertyChanged("BackgroundBrush");
        RaisePropertyChanged("ForegroundBrush");
        RaisePropertyChanged("ButtonBorderBrush");
        RaisePropertyChanged("ButtonBorderThickness");
    }

    private IPrivilegeWrapper typedValue
    {
        get
        {
            // Null when Value is null or holds any other type, and every getter below then falls
            // back to its default case.
            return Value as IPrivilegeWrapper;
        }
    }

    private PrivilegeLevel privilegeLevel
    {
        get
        {
            // A missing wrapper counts as NoRights.
            return typedValue?.Level ?? PrivilegeLevel.NoRights;
        }
    }

    public Brush BackgroundBrush
    {
        get
        {
            // Read and ReadWrite have their own brushes; NoRights and any other level use
            // NoRightsBrush.
            switch (privilegeLevel)
            {
                case PrivilegeLevel.Read:
                    return ReadBrush;
                case PrivilegeLevel.ReadWrite:
                    return GrantedBrush;
                default:
                    return NoRightsBrush;
            }
        }
    }

    public Brush ForegroundBrush
    {
        get
        {
            // Only NoRights gets the themed foreground; Read and ReadWrite share
            // GrantedForegroundBrush.
            switch (privilegeLevel)
            {
                case PrivilegeLevel.NoRights:
                    return NoRightsForegroundBrush;
                default:
                    return GrantedForegroundBrush;
            }
        }
    }

    public Brush ButtonBorderBrush
    {
        get
        {
            // Changed is read as a nullable bool, so false and a missing wrapper both take the
            // default case and only true shows the changed border.
            switch (typedValue?.Changed)
            {
                default:
                    return UnchangedBorderBrush;
                case true:
                    return ChangedBorderBrush;
            }
        }
    }

    public Thickness ButtonBorderThickness
    {
        get
        {
            // Both thickness properties return 1, so a change is visible only through the border
            // brush.
            switch (typedValue?.Changed)
            {
                default:
                    return UnchangedBorderThickness;
                case true:
                    return ChangedBorderThickness;
            }
        }
    }

    private void RaisePropertyChanged(string propertyName)
    {
        // Nothing is raised when no handler is attached.
        PropertyChangedEvent?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public Brush GrantedBrush
    {
        get
        {
            // A new brush is built on every read, so each binding update gets its own instance.
            return new LinearGradientBrush(Color.FromRgb(205, 235, 139), Color.FromRgb(179, 232, 55), 90);
        }
    }

    public Brush ReadBrush
    {
        get
        {
            return new LinearGradientBrush(Color.FromRgb(158, 198, 229), Color.FromRgb(100, 172, 224), 90);
        }
    }

    public Brush GrantedForegroundBrush
    {
        get
        {
            return new SolidColorBrush(Color.FromRgb(17, 17, 17));
        }
    }

    public Brush NoRightsBrush
    {
        get
        {
            // AppTheme.IsDark is read on each get, so a theme switch shows only when this property
            // is next re-raised.
            return
                AppTheme.IsDark
                    ? new LinearGradientBrush(Color.FromRgb(63, 63, 70), Color.FromRgb(45, 45, 48), 90)
                    : new LinearGradientBrush(Color.FromRgb(245, 245, 245), Color.FromRgb(211, 211, 211), 90)
                ;
        }
    }

    public Brush NoRightsForegroundBrush
    {
        get
        {
            return
                AppTheme.IsDark
                    ? new SolidColorBrush(Color.FromRgb(240, 240, 240))
                    : new SolidColorBrush(Color.FromRgb(0, 0, 0))
                ;
        }
    }

    public Brush ChangedBorderBrush
    {
        get
        {
            return new SolidColorBrush(Colors.Red);
        }
    }

    public Brush UnchangedBorderBrush
    {
        get
        {
            return new SolidColorBrush(Colors.Transparent);
        }
    }

    public Thickness ChangedBorderThickness
    {
        get
        {
            return new Thickness(1);
        }
    }

    public Thickness UnchangedBorderThickness
    {
        get
        {
            return new Thickness(1);
        }
    }

    public override bool CanEditType(Type type)
    {
        // Accepts any type; a value that is not an IPrivilegeWrapper is shown with the NoRights
        // colours and an unchanged border.
        return true;
    }

    public override bool CanRenderType(Type type)
    {
        return true;
    }
}
