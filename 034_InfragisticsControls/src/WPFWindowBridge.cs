/*
 * Connects platform-neutral window events and size queries to WPF windows. Listeners are kept per
 * Window in WindowEvents records held in _windows. The first listener of a kind subscribes one
 * shared native handler; when it fires, that handler finds the sender's record and calls each
 * listener with new event args. Removing the last listener of a kind unsubscribes that handler,
 * and a window's Closed event detaches everything and drops the record. Width and height come from
 * the window's first visual child.
 */
using System;
using Infragistics;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Infragistics.Controls
{
	internal class WPFWindowBridge : Infragistics.INativeUIWindowBridge
	{
		/// <summary>
		/// Per-window listener lists; whether a list is empty decides whether the matching native
		/// handler is attached, so lists and subscriptions must change together.
		/// </summary>
		private class WindowEvents
		{
			public System.Windows.Window Window { get; set; }

			public List<Action<Object>> SizeChangedEvents { get; private set; }

			public List<Action<Object>> PositionChangedEvents { get; private set; }

			public List<Action<Object>> MouseDownEvents { get; private set; }

			public WindowEvents()
			{
				this.SizeChangedEvents = new List<Action<object>>();
				this.PositionChangedEvents = new List<Action<object>>();
				this.MouseDownEvents = new List<Action<object>>();
			}

			private bool _contentHooked = false;
		}

		/// <summary>
		/// Linear search by reference; returns null when the window has no record yet.
		/// </summary>
		private WindowEvents GetWindowEvents(Window window)
		{
			for (int i = 0; i < this._windows.Count; i++)
			{
				if (this._windows[i].Window == window)
					return this._windows[i];
			}
			return null;
		}

		/// <summary>
		/// Registers against the window that hosts element; if element is in no window, nothing is
		/// registered. A non-DependencyObject element makes the cast throw.
		/// </summary>
		public void AddEventListener(NativeUIBuiltInEvents ev, Action<Object> listener, Object element)
		{
			// try to get window from the element
			Window window = Window.GetWindow((DependencyObject)element);
			if (window != null)
				this.AddEventListener(window, ev, listener);
		}

		/// <summary>
		/// Uses the application's main window; with no application or no main window, the listener
		/// is dropped without notice.
		/// </summary>
		public void AddEventListener(NativeUIBuiltInEvents ev, Action<Object> listener)
		{
			// try to get window from the application
			if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
				this.AddEventListener(System.Windows.Application.Current.MainWindow, ev, listener);
		}

		private void AddEventListener(Window window, NativeUIBuiltInEvents ev, Action<Object> listener)
		{
			WindowEvents evs = this.GetWindowEvents(window);
			// A new record also subscribes Closed, and only once, because later calls for the same
			// window find the existing record.
			if (evs == null)
			{
				evs = new WindowEvents();
				evs.Window = window;
				this._windows.Add(evs);

				// hook into the Window.Closed event, so we can clear out our events lists and free the
				// resources. Once closed, a Window cannot be reopened.
				window.Closed += OnWindowClosed;
			}

			// hook into the native event for the event we want
			switch (ev)
			{
				// Kinds other than these three add no listener, though a new window's record and
				// Closed hook are already in place.
				case NativeUIBuiltInEvents.SizeChanged:
					// Only the first listener subscribes; for example, three size listeners share
					// one SizeChanged subscription and each is called once per change.
					if (evs.SizeChangedEvents.Count == 0)
						((FrameworkElement)evs.Window).SizeChanged += OnWindowSizeChanged;
					evs.SizeChangedEvents.Add(listener);
					break;
				case NativeUIBuiltInEvents.PositionChanged:
					if (evs.PositionChangedEvents.Count == 0)
						evs.Window.LocationChanged += OnWindowLocationChanged;
					evs.PositionChangedEvents.Add(listener);
					break;
				case NativeUIBuiltInEvents.MouseDown:
					// PreviewMouseDown tunnels from the window downward, so listeners see a press
					// before descendant elements handle it.
					if (evs.MouseDownEvents.Count == 0)
						((UIElement)evs.Window).PreviewMouseDown += OnWindowMouseDown;
					evs.MouseDownEvents.Add(listener);
					break;
			}
		}

		/// <summary>
		/// No window is given, so the listener is removed from every window's list; each window
		/// whose list is empty then unsubscribes, which has no effect if nothing was attached.
		/// </summary>
		public void RemoveEventListener(NativeUIBuiltInEvents ev, Action<Object> listener)
		{
			for (int i = 0; i < this._windows.Count; i++)
			{
				switch (ev)
				{
					case NativeUIBuiltInEvents.SizeChanged:
						this._windows[i].SizeChangedEvents.Remove(listener);
						if (this._windows[i].SizeChangedEvents.Count == 0)
							((FrameworkElement)this._windows[i].Window).SizeChanged -= OnWindowSizeChanged;
						break;
					case NativeUIBuiltInEvents.PositionChanged:
						this._windows[i].PositionChangedEvents.Remove(listener);
						if (this._windows[i].PositionChangedEvents.Count == 0)
							this._windows[i].Window.LocationChanged -= OnWindowLocationChanged;
						break;
					case NativeUIBuiltInEvents.MouseDown:
						this._windows[i].MouseDownEvents.Remove(listener);
						if (this._windows[i].MouseDownEvents.Count == 0)
							((UIElement)this._windows[i].Window).PreviewMouseDown -= OnWindowMouseDown;
						break;
				}
			}
		}

		/// <summary>
		/// The args carry no sizes, so listeners must read them through GetWidth or GetHeight.
		/// </summary>
		private void OnWindowSizeChanged(Object sender, SizeChangedEventArgs e)
		{
			WindowEvents evs = this.GetWindowEvents((Window)sender);
			for (int i = 0; i < evs.SizeChangedEvents.Count; i++)
			{
				evs.SizeChangedEvents[i]((Object)new Infragistics.NativeUISizeChangedEventArgs
					{
					});
			}
		}

		private void OnWindowLocationChanged(Object sender, EventArgs e)
		{
			WindowEvents evs = this.GetWindowEvents((Window)sender);
			for (int i = 0; i < evs.PositionChangedEvents.Count; i++)
			{
				evs.PositionChangedEvents[i]((Object)new Infragistics.NativeUIPositionChangedEventArgs
					{
					});
			}
		}

		/// <summary>
		/// Only OriginalSource is forwarded, letting listeners tell which element the press landed
		/// on.
		/// </summary>
		private void OnWindowMouseDown(Object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			WindowEvents evs = this.GetWindowEvents((Window)sender);
			for (int i = 0; i < evs.MouseDownEvents.Count; i++)
			{
				evs.MouseDownEvents[i]((Object)new Infragistics.NativeUIMouseEventArgs
					{
						OriginalSource = e.OriginalSource
					});
			}
		}

		private void OnWindowClosed(Object sender, EventArgs e)
		{
			// the window got closed, clean after it
			WindowEvents evs = this.GetWindowEvents((Window)sender);
			// A native handler is attached only while its list is non-empty, so these checks
			// detach exactly what is attached before the lists are cleared and the record removed.
			if (evs.SizeChangedEvents.Count > 0)
				((FrameworkElement)evs.Window).SizeChanged -= OnWindowSizeChanged;

			if (evs.PositionChangedEvents.Count > 0)
				evs.Window.LocationChanged -= OnWindowLocationChanged;

			if (evs.MouseDownEvents.Count > 0)
				((UIElement)evs.Window).PreviewMouseDown -= OnWindowMouseDown;

			evs.Window.Closed -= OnWindowClosed;
			evs.SizeChangedEvents.Clear();
			evs.PositionChangedEvents.Clear();
			evs.MouseDownEvents.Clear();
			evs.Window = null;
			this._windows.Remove(evs);
		}

		/// <summary>
		/// One record for each window that has had a listener added and has not yet closed.
		/// </summary>
		private List<WindowEvents> _windows = new List<WindowEvents>();

		public double GetWidth()
		{
			// The first visual child is cast to Border, so any other child type throws; RenderSize
			// is the laid-out size, so it reads 0 before the first layout. Returns NaN with no
			// main window.
			if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
				return ((Border)VisualTreeHelper.GetChild(System.Windows.Application.Current.MainWindow, 0)).RenderSize.Width;
			return Double.NaN;
		}

		public double GetWidth(Object element)
		{
			// Measures the window that hosts element the same way, and returns NaN when element is
			// in no window.
			Window window = Window.GetWindow((DependencyObject)element);
			if (window != null)
				return ((Border)VisualTreeHelper.GetChild(window, 0)).RenderSize.Width;
			return Double.NaN;
		}

		public double GetHeight()
		{
			// Height counterpart of the parameterless GetWidth, with the same NaN case.
			if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
				return ((Border)VisualTreeHelper.GetChild(System.Windows.Application.Current.MainWindow, 0)).RenderSize.Height;
			return Double.NaN;
		}

		public double GetHeight(Object element)
		{
			// Height counterpart of GetWidth(element), with the same NaN case.
			Window window = Window.GetWindow((DependencyObject)element);
			if (window != null)
				return ((Border)VisualTreeHelper.GetChild(window, 0)).RenderSize.Height;
			return Double.NaN;
		}
	}
}
