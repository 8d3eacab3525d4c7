/*
 * Event data with three integers, Z, X and Y, which only this assembly can set.
 */
using System;

namespace Infragistics.Controls
{
	[System.Runtime.CompilerServices.DontObfuscate()]
	public class TileImageZoomChangingEventArgs : System.EventArgs
	{
		public int Z { get; internal set; }

		public int X { get; internal set; }

		public int Y { get; internal set; }
	}
}
