/*
 * Seven levels in which Low is zero and the default, while Default equals six.
 */
namespace App.Installer;

internal enum BannerResources
{
  Low,
  LowOverride,
  Medium,
  MediumOverride,
  High,
  HighOverride,
  Default
}
