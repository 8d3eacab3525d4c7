/*
 * Event data for a created tile image: its bytes, the integers Z, X and Y, and its Url, all with
 * internal setters.
 */
using Infragistics;
using System;

namespace Infragistics.Controls
{
	[System.Runtime.CompilerServices.DontObfuscate()]
	public class TileImageCreatedEventArgs : System.EventArgs
	{
		public byte[] ImageData { get; internal set; }

		public int Z { get; internal set; }

		public int X { get; internal set; }

		public int Y { get; internal set; }

		public string Url { get; internal set; }
	}
}
