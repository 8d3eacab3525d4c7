using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Producer
{
    /// <summary>
    /// Provides a base class for view-models.
    /// </summary>
    public class AsyncNotifyObject : INotifyPropertyChanged
    {
        private readonly IUiDispatcher dispatcher;

        /// <summary>
        /// Instantiates an asynchronous property-changed notifying object.
        /// </summary>
        protected AsyncNotifyObject()
            : this(UiDispatcher.Current)
        { }

        private readonly object syncRoot = new object();

        private readonly Dictionary<string, object> values =
            new Dictionary<string, object>();

        private readonly Dictionary<string, object> pendingValues =
            new Dictionary<string, object>();

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscribe: retry the combine until no other thread swapped the handler
                // list in between.
                var oldHandler = propertyChanged;
                PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Combine(prevHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref propertyChanged, newHandler, prevHandler);
                }

                while (oldHandler != prevHandler);
            }
            remove
            {
                var oldHandler = propertyChanged;
                PropertyChangedEventHandler prevHandler;
                do
                {
                    prevHandler = oldHandler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Remove(prevHandler, value);
                    oldHandler = Interlocked.CompareExchange(ref propertyChanged, newHandler, prevHandler);
                }

                while (oldHandler != prevHandler);
            }
        }
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Instantiates an asynchronous property-changed notifying object.
        /// </summary>
        /// <param name="dispatcher">The dispatcher to use.</param>
        protected AsyncNotifyObject(IUiDispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>
        /// Gets the dispatcher.
        /// </summary>
        protected IUiDispatcher Dispatcher =>
            dispatcher;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property set to null or empty to indicate all properties are invalidated.</param>
        protected void OnPropertyChanged(
          [CallerMemberName] string propertyName = "")
        {
            // Copying the field first keeps a concurrent unsubscribe from leaving a null between
            // the check and the call.
            var h = propertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when a value has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>May only be safely overridden to update auxiliary properties on view-models when a property changes.</remarks>
        protected virtual void OnValueChanged(
          string propertyName, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Gets the value the get accessor of a property should return.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The value.</returns>
        protected T GetValue<T>([CallerMemberName] string propertyName = "")
        {
            lock (syncRoot)
            {
                // A value queued from another thread wins over the applied one, so a getter sees
                // its own latest set before the UI thread has applied it.
                if (pendingValues.TryGetValue(propertyName, out object value))
                    return value is T ? (T)value : default(T);
                if (values.TryGetValue(propertyName, out value))
                    return value is T ? (T)value : default(T);
            }

            return default(T);
        }

        /// <summary>
        /// Sets the value for the set accessor of a property to perform.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="value">The value to set.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <remarks>The property-changed event is raised after the property has been set, meaning that when the event is
        /// handled the get accessor returns the value that was set even if it is not synchronised on the UI thread.</remarks>
        protected void SetValue<T>(T value,
          [CallerMemberName] string propertyName = "")
        {
            // On the UI thread the value is applied at once and any queued value for the same name
            // is dropped, so a later pending post cannot overwrite it.
            if (dispatcher.CheckAccess())
            {
                lock (syncRoot)
                    pendingValues.Remove(propertyName);
                ApplyValue(propertyName, value);
            }
            else
            {
                bool exists;
                lock (syncRoot)
                {
                    exists = pendingValues.ContainsKey(propertyName);
                    pendingValues[propertyName] = value;
                }

                // Only the first set of a burst posts work; later sets just replace the queued
                // value, so many background sets give one apply with the last value.
                if (exists)
                    return;
                dispatcher.Post(() => ApplyPendingValue(propertyName));
            }
        }

        private void ApplyPendingValue(string propertyName)
        {
            object oldValue;
            lock (syncRoot)
            {
                // The entry may already be gone because a UI-thread set removed it; then there is
                // nothing to apply.
                if (!pendingValues.TryGetValue(propertyName, out oldValue))
                    return;
                pendingValues.Remove(propertyName);
            }

            ApplyValue(propertyName, oldValue);
        }

        private void ApplyValue(string propertyName, object value)
        {
            object oldValue;
            lock (syncRoot)
            {
                values.TryGetValue(propertyName, out oldValue);
                // Equal values raise no notices, which also keeps the batched apply from firing
                // when the net change is nothing.
                if (Equals(oldValue, value))
                    return;
                values[propertyName] = value;
            }

            // Both callbacks run outside the lock so handlers may read or set properties without
            // deadlocking on syncRoot.
            OnValueChanged(propertyName, oldValue, value);
            OnPropertyChanged(propertyName);
        }
    }
}
