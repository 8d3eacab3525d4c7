/*
 * Extends tile-image event data with the global minimum and maximum values and the longitude and
 * latitude of each; the setters are internal, so outside handlers can only read them.
 */
using Infragistics;

namespace Infragistics.Controls
{
	[System.Runtime.CompilerServices.DontObfuscate()]
	public class HeatTileImageCreatedEventArgs : TileImageCreatedEventArgs
	{
		public double GlobalMinimumValue { get; internal set; }

		public double GlobalMaximumValue { get; internal set; }

		public double GlobalMaximumValueLongitude { get; internal set; }

		public double GlobalMaximumValueLatitude { get; internal set; }

		public double GlobalMinimumValueLongitude { get; internal set; }

		public double GlobalMinimumValueLatitude { get; internal set; }
	}
}
