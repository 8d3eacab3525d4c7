using System;

namespace Draritix.Drive.Configuration;

/// <summary>Opens an address in a browser.</summary>
public interface IBrowser
{
  /// <summary>Opens the address.</summary>
  void Open(Uri address);
}
