/*
 * Adapts a WPF ContentControl to the content-bridge contract, handling only content: SetContent
 * stores the component in one field and puts its native element into the control's Content.
 * GetValue always returns null, and the handler and SetValue overrides do nothing.
 */
using Infragistics;
using System.Windows.Controls;

namespace Infragistics.Controls
{
	internal class ContentControlBridge : NativeUIElementBridge, Infragistics.INativeUIContentBridge
	{
		private Infragistics.NativeUIComponent _content;

		public override void AddHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
		{
		}

		/// <summary>
		/// Returns whatever SetContent last stored, ignoring target, so every target shares one
		/// stored component.
		/// </summary>
		public Infragistics.NativeUIComponent GetContent(object target)
		{
			return _content;
		}

		public override object GetValue(object target, NativeUIBuiltInProperties property)
		{
			return null;
		}

		public override void RemoveHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
		{
		}

		/// <summary>
		/// The component is stored before the control is touched; null clears Content, and
		/// otherwise NativeElement must be a UIElement or the cast throws.
		/// </summary>
		public void SetContent(object target, Infragistics.NativeUIComponent content)
		{
			this._content = content;
			((ContentControl)target).Content = content == null ? null : (System.Windows.UIElement)content.NativeElement;
		}

		public override void SetValue(object target, NativeUIBuiltInProperties property, object value)
		{
		}
	}
}
