/*
 * Plain settable options for a cloud error page: URLs, title, CSS class names, extra button HTML
 * and a copy-hiding flag; StartUrl defaults to "/" and CloudBaseUrl to a fixed address.
 */
namespace Draritix.Web.Core
{
    public sealed class CloudErrorPageOptions
    {
        public string ImageBaseUrl { get; set; }
        public string Title { get; set; }
        public string StartUrl { get; set; } = "/";

        public string CloudBaseUrl { get; set; } = "https://cloud.draritix.com";

        public string CopyButtonClass { get; set; }

        public string HiddenClass { get; set; }

        public bool HideCopyUntilScript { get; set; } = false;

        public string ExtraButtonsHtml { get; set; }
    }
}
