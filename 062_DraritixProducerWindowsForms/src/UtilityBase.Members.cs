using System;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The fields and helpers of UtilityBase that its other fragments and the screens use and that no fragment declares.
  /// </summary>
  public abstract partial class UtilityBase
  {
    /// <summary>
    /// Content types by file extension, filled by the constructor.
    /// </summary>
    private readonly Dictionary<string, string> mimeTypes;

    /// <summary>
    /// The loaded add-ins by name.
    /// </summary>
    private readonly Dictionary<string, AddInCache> addIns;

    /// <summary>
    /// Whether writing to the Windows event log is still tried.
    /// </summary>
    private bool tryToWriteToEventLog;

    /// <summary>
    /// The source of GetRandomInt's numbers.
    /// </summary>
    private readonly Random random = new Random();

    /// <summary>
    /// A random number from 0 up to but not including <paramref name="maxValue"/>.
    /// </summary>
    public int GetRandomInt(int maxValue)
    {
      lock (random)
      {
        return random.Next(maxValue);
      }
    }

    /// <summary>
    /// The image with the overlay drawn over one corner, as WindowsUIHelper draws it under the utility's state.
    /// </summary>
    public System.Drawing.Image CreateOverlay(System.Drawing.Image originalImage, System.Drawing.Image overlay, bool topLeft)
    {
      return WindowsUIHelper.CreateOverlay(owner, executionOptions, originalImage, overlay, topLeft, null, null);
    }

    /// <summary>
    /// The WPF image of a bitmap, as ImagingUtility makes it.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapSource ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
    {
      return ImagingUtility.ConvertBitmapToBitmapImage(bitmap);
    }

    /// <summary>
    /// Whether the current user may use the function, under the utility's state and execution options.
    /// </summary>
    public bool IsUserPrivileged(string functionCode)
    {
      return IsUserPrivileged(owner, executionOptions, functionCode);
    }

    /// <summary>
    /// Whether the current user may use the function, and whether he may change its data.
    /// </summary>
    public bool IsUserPrivileged(string functionCode, out bool allowEdit)
    {
      return IsUserPrivileged(owner, executionOptions, functionCode, out allowEdit, out bool? _);
    }

    /// <summary>
    /// Handles an unexpected exception of a screen under the utility's state and execution options, as 006's ApplicationErrorHelper does.
    /// </summary>
    public bool HandleUnexpectedException(Exception exceptionRaised, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null)
    {
      return ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionRaised, askContinue, customErrorMessage, showErrorToUser, parameters);
    }
  }
}
