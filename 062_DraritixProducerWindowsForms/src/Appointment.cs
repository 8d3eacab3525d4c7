/*
 * Holds one appointment as WPF dependency properties so it can be data-bound. EndTime is never set
 * from outside: changing StartTime or Duration fires a change callback that calls
 * RecalculateEndTime, which derives EndTime from the two. Subject, the two flags and Tag are
 * stored values with no callbacks.
 */
namespace Draritix.Producer.Windows.Forms
{
  using System;
  using System.Windows;

  public class Appointment : DependencyObject
  {
    #region Dependency objects

    public static readonly DependencyProperty SubjectProperty = DependencyProperty.Register(
      "Subject",
      typeof(string),
      typeof(Appointment)
      );

    /// <summary>
    /// Duration counts seconds, since RecalculateEndTime adds it with AddSeconds. Its callback
    /// keeps EndTime in step.
    /// </summary>
    public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
      "Duration",
      typeof(long?),
      typeof(Appointment),
      new PropertyMetadata(DurationProperty_Changed)
      );

    public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
      "StartTime",
      typeof(DateTime?),
      typeof(Appointment),
      new PropertyMetadata(StartTimeProperty_Changed)
      );

    /// <summary>
    /// No callback is registered here, and only RecalculateEndTime writes this value, through the
    /// private setter.
    /// </summary>
    public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
      "EndTime",
      typeof(DateTime?),
      typeof(Appointment)
      );
      
    /// <summary>
    /// No metadata is given, so the default is false, and the getter's bool cast works on a fresh
    /// instance.
    /// </summary>
    public static readonly DependencyProperty IsOverDeadlineProperty = DependencyProperty.Register(
      "IsOverDeadline",
      typeof(bool),
      typeof(Appointment)
      );

    public static readonly DependencyProperty IsActionNeededProperty = DependencyProperty.Register(
      "IsActionNeeded",
      typeof(bool),
      typeof(Appointment)
      );
    
    public static readonly DependencyProperty TagProperty = DependencyProperty.Register(
      "Tag",
      typeof(object),
      typeof(Appointment)
      );

    /// <summary>
    /// WPF calls this when the effective StartTime changes. The as-cast lets any sender that is not
    /// an Appointment pass without effect.
    /// </summary>
    private static void StartTimeProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      Appointment appointment = d as Appointment;

      if (appointment != null)
      {
        appointment.RecalculateEndTime();
      }
    }

    private static void DurationProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      Appointment appointment = d as Appointment;

      if (appointment != null)
      {
        appointment.RecalculateEndTime();
      }
    }

    /// <summary>
    /// Example: StartTime 09:00 with Duration 5400 gives EndTime 10:30. If either value is null,
    /// EndTime is cleared, so it never keeps a value from an earlier pair. A sum outside DateTime's
    /// range makes AddSeconds throw.
    /// </summary>
    private void RecalculateEndTime()
    {
      if (StartTime != null 
        && Duration != null)
      {
        EndTime = StartTime.Value.AddSeconds(Duration.Value);
      }
      else
      {
        EndTime = null;
      }
    }

    #endregion Dependency objects

    #region Public property accessors

    public string Subject
    {
      get
      {
        return (string)GetValue(SubjectProperty);
      }
      set
      {
        SetValue(SubjectProperty, value);
      }
    }

    public long? Duration
    {
      get
      {
        return (long?)GetValue(DurationProperty);
      }
      set
      {
        SetValue(DurationProperty, value);
      }
    }

    public DateTime? StartTime
    {
      get
      {
        return (DateTime?)GetValue(StartTimeProperty);
      }
      set
      {
        SetValue(StartTimeProperty, value);
      }
    }

    public DateTime? EndTime
    {
      get
      {
        return (DateTime?)GetValue(EndTimeProperty);
      }
      // Private, so EndTime changes only through RecalculateEndTime.
      private set
      {
        SetValue(EndTimeProperty, value);
      }
    }

    public bool IsOverDeadline
    {
      get
      {
        return (bool)GetValue(IsOverDeadlineProperty);
      }
      set
      {
        SetValue(IsOverDeadlineProperty, value);
      }
    }

    public bool IsActionNeeded
    {
      get
      {
        return (bool)GetValue(IsActionNeededProperty);
      }
      set
      {
        SetValue(IsActionNeededProperty, value);
      }
    }

    public object Tag
    {
      get
      {
        return GetValue(TagProperty);
      }
      set
      {
        SetValue(TagProperty, value);
      }
    }

    #endregion Public property accessors
  }
}
