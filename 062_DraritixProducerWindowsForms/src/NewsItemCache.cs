/*
 * Holds one news entry's link, title, description, image link and publishing date as plain
 * settable properties, filled through the full constructor or one property at a time.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
    public class NewsItemCache
    {
        public NewsItemCache()
        {
        }

        public NewsItemCache(
            string url,
            string title,
            string description,
            string imageUrl,
            DateTime publishingDate)
        {
            Url = url;
            Title = title;
            Description = description;
            ImageUrl = imageUrl;
            PublishingDate = publishingDate;
        }

        public string Url { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public DateTime PublishingDate { get; set; }
    }
}
