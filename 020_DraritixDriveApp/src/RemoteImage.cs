using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

/// <summary>
/// Loads images for image controls, from the application's assets or from the internet.
/// </summary>
public static class RemoteImage
{
	/// <summary>
	/// The url attached image; setting it loads the image asynchronously.
	/// </summary>
	public static readonly AttachedProperty<string> UrlProperty =
		AvaloniaProperty.RegisterAttached<Image, string>("Url", typeof(RemoteImage));

	/// <summary>
	/// One client is shared by every download.
	/// </summary>
	private static readonly HttpClient _httpClient = new HttpClient();
	/// <summary>
	/// The cache holds tasks rather than bitmaps, so concurrent requests for one url share a single
	/// load; urls differing only in letter case share an entry, and failed loads stay cached as
	/// null.
	/// </summary>
	private static readonly ConcurrentDictionary<string, Task<Bitmap?>> _cache = new ConcurrentDictionary<string, Task<Bitmap?>>(StringComparer.OrdinalIgnoreCase);
	private static bool _offline;

	/// <summary>
	/// When true only local (asset) images are loaded.
	/// </summary>
	public static bool Offline
	{
		get => _offline;
		set => _offline = value;
	}

	/// <summary>
	/// Gets the url of the attached image.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <returns>The url.</returns>
	public static string GetUrl(Image image)
	{
		return image.GetValue(UrlProperty);
	}

	/// <summary>
	/// Sets the url of the attached image.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <param name="value">The url.</param>
	public static void SetUrl(Image image, string value)
	{
		image.SetValue(UrlProperty, value);
	}

	static RemoteImage()
	{
		UrlProperty.Changed.AddClassHandler<Image>((image, e) =>
		{
			// Runs on every change, including a reset to null, which clears the picture.
			LoadAsync(image, e.NewValue as string);
		});
	}

	private static async void LoadAsync(Image image, string? url)
	{
		RenderOptions.SetBitmapInterpolationMode(image, Avalonia.Media.Imaging.BitmapInterpolationMode.HighQuality);
		// The old picture is cleared at once, so a stale one never shows while the new one loads.
		image.Source = null;
		if (string.IsNullOrEmpty(url))
			return;

		Bitmap? bitmap = await _cache.GetOrAdd(url, LoadImageAsync);
		// The url may have changed during the await; only the newest url's bitmap is applied.
		if (GetUrl(image) == url)
			Dispatcher.UIThread.Post(() => image.Source = bitmap);
	}

	private static async Task<Bitmap?> LoadImageAsync(string url)
	{
		// Local asset shipped with the application.
		if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? parsedUrl))
			return null;
		Uri assetUri = new Uri("avares://Draritix.Drive.App/Assets/Platforms/" + Path.GetFileName(parsedUrl.AbsolutePath));
		if (AssetLoader.Exists(assetUri))
		{
			using Stream assetStream = AssetLoader.Open(assetUri);
			return new Bitmap(assetStream);
		}

		// The offline check comes after the asset check, so bundled pictures still show offline.
		if (Offline)
			return null;

		try
		{
			byte[] content = await _httpClient.GetByteArrayAsync(url);
			return new Bitmap(new MemoryStream(content));
		}
		catch (Exception exception) when (exception is HttpRequestException or TaskCanceledException or ArgumentException)
		{
			DriveTrace.Write(
				"itgendrv073",
				LoggingLevel.Warning,
				"A remote image could not be loaded: " + exception.GetType().Name + "; show none.");
			return null;
		}
	}
}
