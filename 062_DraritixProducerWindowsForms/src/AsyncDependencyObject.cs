using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Thread-safe base class that supports writes from threads other than the UI thread.
/// Similar to a normal <see cref="DependencyObject"/>, but only <b>one thread at a time</b> may read/write
/// properties on this object. For derived classes using DependencyProperties, use
/// the SetValue/GetValue methods provided in this class.
/// </summary>
/// <remarks>
/// <para>
/// SetValue calls from non-UI threads are postponed to the Dispatcher queue with data bind priority.
/// </para>
/// <para>
/// Easy migration path for existing DependencyObjects: In your derived class, create
/// redirection using "return GetValue&lt;T&gt;(PropertyName)". In every setter, insert or replace
/// any call to "SetValue" with "SetValue&lt;T&gt;".
/// </para>
/// <para>
/// Added in 11.4.0.
/// </para>
/// </remarks>
public class AsyncDependencyObject : DependencyObject, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(
            this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Holds values written off the UI thread that are not yet applied. A pending entry takes
    /// precedence over the stored dependency property value on reads, so readers see the latest
    /// write.
    /// </summary>
    private readonly Dictionary<DependencyProperty, object> _asyncSetValues = new Dictionary<DependencyProperty, object>();

    public T GetValue<T>(
        DependencyProperty dp)
    {
        lock (_asyncSetValues)
        {
            // inside the lock, can't use GetValue because it's not obvious whether we're on a sync or async property
            if (_asyncSetValues.TryGetValue(dp, out object result))
            {
                return (T)result;
            }
        }

        if (CheckAccess())
        {
            return (T)GetValue(dp);
        }
        else
        {
            return Dispatcher.Invoke(
                () => (T)GetValue(dp));
        }
    }

    public void SetValue<T>(
        DependencyProperty dp,
        T value)
    {
        // A write on the UI thread supersedes any pending write from another thread, and
        // discarding it here stops that write being applied later over this one.
        if (CheckAccess())
        {
            lock (_asyncSetValues)
            {
                _asyncSetValues.Remove(dp);
            }

            base.SetValue(dp, value);
        }
        else
        {
            lock (_asyncSetValues)
            {
                bool dataBindOperationPending = _asyncSetValues.ContainsKey(dp);
                _asyncSetValues[dp] = value;

                // Only one dispatcher callback is queued per property. Later writes just overwrite
                // the pending value, and the single callback applies whichever value is last.
                if (dataBindOperationPending)
                {
                    return;
                }
            }

            Dispatcher.BeginInvoke(
                DispatcherPriority.DataBind,
                (Action)(() => ApplyPendingValue(dp)));
        }
    }

    private void ApplyPendingValue(DependencyProperty dp)
    {
        object value;

        lock (_asyncSetValues)
        {
            // The entry may have been removed by a UI-thread write since the callback was queued.
            // In that case nothing is applied.
            if (!_asyncSetValues.TryGetValue(dp, out value))
            {
                return;
            }

            _asyncSetValues.Remove(dp);
        }

        base.SetValue(dp, value);
    }
}
