using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Draritix.Authenticator
{
    /// <summary>
    /// Dependency object whose values may be read and written from any thread; writes from other
    /// threads are held in a pending table and applied later on the dispatcher thread.
    /// </summary>
    public class AsyncDependencyObject : DependencyObject, INotifyPropertyChanged
    {
        private readonly Dictionary<DependencyProperty, object> syncValues = new Dictionary<DependencyProperty, Object>();

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Gets a value of the dependency property, thread safe.
        /// </summary>
        /// <param name="dp">The dependency property to obtain the value for.</param>
        public T GetValue<T>(DependencyProperty dp)
        {
            lock (syncValues)
            {
                // A pending value written from another thread wins over the stored one, so a
                // reader sees the latest write before it has been applied.
                if (syncValues.TryGetValue(dp, out object value))
                    return (T)value;
            }

            if (CheckAccess())
                return (T)GetValue(dp);

            return Dispatcher.Invoke(() => (T)GetValue(dp));
        }

        /// <summary>
        /// Sets a value of the dependency property, thread safe
        /// </summary>
        /// <param name="dp">The dependency property to set.</param>
        /// <param name="value">The value to set.</param>
        public void SetValue<T>(DependencyProperty dp, T value)
        {
            // On the dispatcher thread the value is applied directly and any pending value is
            // dropped, so a queued sync cannot later overwrite this newer write.
            if (CheckAccess())
            {
                lock (syncValues)
                    syncValues.Remove(dp);

                base.SetValue(dp, value);
                return;
            }

            lock (syncValues)
            {
                var alreadySet = syncValues.ContainsKey(dp);
                syncValues[dp] = value;

                // A sync is already queued for this property; it will pick up the newer value, so
                // repeated writes cost one dispatcher call, not one each.
                if (alreadySet)
                    return;
            }

            // First set, schedule synchronization
            Dispatcher.BeginInvoke(DispatcherPriority.DataBind, () => SyncValue(dp));
        }

        private void SyncValue(DependencyProperty prop)
        {
            object value;

            lock (syncValues)
            {
                // The entry may be gone because a dispatcher-thread write removed it first; in
                // that case there is nothing to apply.
                if (!syncValues.TryGetValue(prop, out value))
                    return;

                syncValues.Remove(prop);
            }

            // Applied outside the lock so property-changed callbacks cannot deadlock against
            // writers on other threads.
            base.SetValue(prop, value);
        }
    }
}
