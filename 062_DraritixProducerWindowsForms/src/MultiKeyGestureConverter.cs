/*
 * Turns text such as Ctrl+Shift+A:B into a MultiKeyGesture, using the platform's key and modifier
 * converters for the separate pieces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    public class MultiKeyGestureConverter : TypeConverter
	{
		#region Fields

		private readonly KeyConverter _keyConverter;
		private readonly ModifierKeysConverter _modifierKeysConverter;

		#endregion Fields

		#region Constructors

		public MultiKeyGestureConverter()
		{
			_keyConverter = new KeyConverter();
			_modifierKeysConverter = new ModifierKeysConverter();
		}

		#endregion Constructors

		#region Methods

		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			// Only string input is offered for conversion.
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Text before the first colon holds the modifiers and the first key, joined by plus signs;
		/// each later colon-separated part adds one more key. Example: Ctrl+Shift+A:B gives
		/// modifier text Ctrl+Shift and the keys A then B.
		/// </summary>
		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value)
		{
			string text = value as string;
			string[] parts = text.Split(':');
			string modifiersAndKey = parts[0];
			string[] keyParts = modifiersAndKey.Split('+');
			string keyString = keyParts[0];
			// Rejoins every plus-separated part except the last, which is the first key; the first
			// part is always taken as modifier text.
			for (int i = 1; i < keyParts.Length - 1; i++)
			{
				keyString = keyString + "+" + keyParts[i];
			}
			ModifierKeys modifiers = (ModifierKeys)_modifierKeysConverter.ConvertFrom(keyString);
			List<Key> keys = new List<Key>();
			keys.Add((Key)_keyConverter.ConvertFrom(keyParts[keyParts.Length - 1]));
			for (int i = 1; i < parts.Length; i++)
			{
				keys.Add((Key)_keyConverter.ConvertFrom(parts[i]));
			}


			return new MultiKeyGesture(keys, modifiers);
		}

		#endregion Methods
	}

}
