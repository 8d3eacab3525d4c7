// Written from their caller, 038's BannerImageLoader.ApplyBannerOrFallback (no file of the first commit holds them).
namespace App.Installer
{
    /// <summary>
    /// The kind of image that a dialog shows: the large dialog image or the banner at its top.
    /// </summary>
    public enum BannerImageKind
    {
        Dialog,
        Banner
    }

    /// <summary>
    /// The steps of the installer's dialogs, each with its own online banner.
    /// </summary>
    public enum WelcomeDlgStep
    {
        step0email,
        step1welcome,
        step2personaldata,
        step3progress,
        step5exit
    }
}
