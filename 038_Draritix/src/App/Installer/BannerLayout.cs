/*
 * Two-state switch in which Disabled, declared first, is the zero and default value.
 */
namespace App.Installer;

internal enum BannerLayout
{
  Disabled,
  Enabled
}
