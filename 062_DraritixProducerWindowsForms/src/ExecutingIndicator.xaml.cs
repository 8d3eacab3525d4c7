using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Indicates that the active document/tab is executing. A small spinning circle is sufficient.
  /// </summary>
  public partial class ExecutingIndicator
  {
    private readonly Basics.GlobalState _globalState=
      Basics.GlobalState.ForConstructor("ExecutingIndicator");

    private readonly Basics.ExecutionOptions _executionOptions;

    /// <summary>
    /// Indicator is a ring of about 11 mm diameter at 100% scale.
    /// This spins periodically between 0 and 360 degrees.
    /// </summary>
    private const int RotationTimeMilliseconds=
      1200;

    /// <summary>
    /// The desired frame rate; a compromise between smoothness and CPU usage of the ring.
    /// </summary>
    private const int WantedFramesPerSecond=
      30;

    /// <summary>
    /// Constructs the executing indicator, which will start spinning when visible.
    /// </summary>
    public ExecutingIndicator()
    {
      _executionOptions =
        Basics.ExecutionOptions.GetDefaultExecutionOptions(
          _globalState,
          parent: null,
          assembly: null,
          methodName: ".ctor");

      // Resources in the .xml also used by various tabs; merge to use.
      ThemeBootstrap.MergeDarkOverlay(Resources);

      InitializeComponent();
    }

    /// <summary>
    /// Starts the indicator rotation.
    /// </summary>
    private void StartIndicator()
    {
      // When the system setting for client-area animation is off, the ring stays still instead of
      // spinning.
      if (!SystemParameters.ClientAreaAnimation)
      {
        return;
      }

      var doubleAnimation =
        new DoubleAnimation(
          0,
          360,
          new Duration(
            TimeSpan.FromMilliseconds(
              RotationTimeMilliseconds)));

      // Repeating forever means the ring only stops when StopIndicator replaces the animation;
      // VisibleChanged and Unloaded both do that.
      doubleAnimation.RepeatBehavior =
        RepeatBehavior.Forever;

      // Caps the animation at 30 frames per second, so one turn of 1200 ms takes about 36 frames,
      // or 10 degrees per frame.
      Timeline.SetDesiredFrameRate(
        doubleAnimation,
        WantedFramesPerSecond);

      IndicatorRotateTransform.BeginAnimation(
        RotateTransform.AngleProperty,
        doubleAnimation);
    }

    /// <summary>
    /// Stops the indicator rotation.
    /// </summary>
    private void StopIndicator()
    {
      // Passing a null animation removes the running animation from the angle property, so the
      // rotation stops.
      IndicatorRotateTransform.BeginAnimation(
        RotateTransform.AngleProperty,
        animation: null);
    }

    /// <summary>
    /// Indicator can keep running even when it is not shown.
    /// Since the platform does not tell the visibility, do that ourselves.
    /// </summary>
    private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      try
      {
        // Anything other than a boxed true, including a missing value, counts as hidden and stops
        // the ring.
        if (e.NewValue is bool &&
            (bool)e.NewValue)
        {
          StartIndicator();
        }
        else
        {
          StopIndicator();
        }
      }
      catch (Exception oException)
      {
        // Failures are logged and swallowed so that a visibility change never throws out of the
        // event handler.
        DraritixTrace.WriteLine(_globalState,
          _executionOptions,
          $"Starting or stopping the executing indicator of a document tab failed with: {oException}. The indicator keeps the state it was in.",
          "itgenexi001", parameter1: oException, loggingLevel: LoggingLevel.Error, loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }

    /// <summary>
    /// Stop and unload. Node does not become visible.
    /// </summary>
    private void HandleUnloaded(object sender, RoutedEventArgs e)
    {
      // Unloaded also fires when switching tabs; the ring starts again when it becomes visible.
      try
      {
        // Unload is also triggered when switching.
        // Go easy on the log.
        StopIndicator();
      }
      catch (Exception oException)
      {
        DraritixTrace.WriteLine(_globalState,
          _executionOptions,
          $"Stopping the executing indicator of a document tab failed with: {oException}.",
          "itgenexi002", loggingLevel: LoggingLevel.Error, loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }
  }
}
