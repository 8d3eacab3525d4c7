/*
 * Holds one advertorial: its text, picture and video links, up to three landing pages with
 * matching action labels, language, weight, display-duration and display-count limits, a UTC
 * validity window, and sets of tags and keywords. Most properties carry XmlElement names for XML
 * serialization, and StartDateUtc and EndDateUtc are written as StartDate and EndDate. Every way
 * of building an instance runs UniqueId through its setter, which replaces a null or empty id with
 * a generated GUID string. Clone copies each value into a new instance, and AssignedTags,
 * AssignedKeywords and ToString give text views of the data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draritix.Basics;
using System.Xml.Serialization;

namespace Draritix.Data
{
    public class Advertorial
    {
        /// <summary>
        /// Written only through the UniqueId setter, so once a constructor has run it is never null
        /// or empty.
        /// </summary>
        private string _uniqueId;
            
        private string _title;

        private string _message;

        private string _pictureVectorUrl;

        private string _pictureVectorExternalUrl;

        private string _videoUrl;

        private string _landingPage1Url;

        private string _landingPage2Url;
        private string _landingPage3Url;

        private string _action1Text;
        private string _action2Text;
        private string _action3Text;

        private string _languageCode;

        private int _weight;

        private int? _minimumDisplayDurationMs;

        private int? _maximumDisplayDurationMs;

        private AdvertorialDisplaySize _displaySize;

        private AdvertorialCategory _category;

        private int _maximumDisplaysTotal;

        private DateTime _startDateUtc;

        private DateTime _endDateUtc;

        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                // Null and empty both count as no id, so callers can pass either to get a
                // generated one; the parameterless constructor passes null and gets a 36-character
                // hyphenated GUID string.
                if (string.IsNullOrEmpty(value))
                {
                    _uniqueId = Guid.NewGuid().ToString();
                }
                else
                {
                    _uniqueId = value;
                }
            }
        }

        [XmlElement(ElementName = "Title")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }
        
        [XmlElement(ElementName = "PictureVectorUrl")]
        public string PictureVectorUrl
        {
            get
            {
                return _pictureVectorUrl;
            }
            set
            {
                _pictureVectorUrl = value;
            }
        }
        
        /// <summary>
        /// Despite the element name, this reads and writes _pictureVectorExternalUrl; neither
        /// constructor sets it, so it is null unless a caller, Clone or deserialization fills it.
        /// </summary>
        [XmlElement(ElementName = "PicturePixelatedUrl")]
        public string PicturePixelatedUrl
        {
            get
            {
                return _pictureVectorExternalUrl;
            }
            set
            {
                _pictureVectorExternalUrl = value;
            }
        }
        
        [XmlElement(ElementName = "VideoUrl")]
        public string VideoUrl
        {
            get
            {
                return _videoUrl;
            }
            set
            {
                _videoUrl = value;
            }
        }

        [XmlElement(ElementName = "Action1Text")]
        public string Action1Text
        {
            get
            {
                return _action1Text;
            }
            set
            {
                _action1Text = value;
            }
        }
        
        [XmlElement(ElementName = "Action2Text")]
        public string Action2Text
        {
            get
            {
                return _action2Text;
            }
            set
            {
                _action2Text = value;
            }
        }

        [XmlElement(ElementName = "Action3Text")]
        public string Action3Text
        {
            get
            {
                return _action3Text;
            }
            set
            {
                _action3Text = value;
            }
        }

        [XmlElement(ElementName = "LandingPage1Url")]
        public string LandingPage1Url
        {
            get
            {
                return _landingPage1Url;
            }
            set
            {
                _landingPage1Url = value;
            }
        }
        
        [XmlElement(ElementName = "LandingPage2Url")]
        public string LandingPage2Url
        {
            get
            {
                return _landingPage2Url;
            }
            set
            {
                _landingPage2Url = value;
            }
        }

        [XmlElement(ElementName = "LandingPage3Url")]
        public string LandingPage3Url
        {
            get
            {
                return _landingPage3Url;
            }
            set
            {
                _landingPage3Url = value;
            }
        }

        [XmlElement(ElementName = "LanguageCode")]
        public string LanguageCode
        {
            get
            {
                return _languageCode;
            }
            set
            {
                _languageCode = value;
            }
        }

        [XmlElement(ElementName = "Message")]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        [XmlElement(ElementName = "Weight")]
        public int Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                _weight = value;
            }
        }

        /// <summary>
        /// Null unless a caller, Clone or deserialization sets it, because neither constructor
        /// assigns either duration.
        /// </summary>
        [XmlElement(ElementName = "MinimumDisplayDurationSec")]
        public int? MinimumDisplayDurationSec
        {
            get
            {
                return _minimumDisplayDurationMs;
            }
            set
            {
                _minimumDisplayDurationMs = value;
            }
        }
        
        [XmlElement(ElementName = "MaximumDisplayDurationSec")]
        public int? MaximumDisplayDurationSec
        {
            get
            {
                return _maximumDisplayDurationMs;
            }
            set
            {
                _maximumDisplayDurationMs = value;
            }
        }

        /// <summary>
        /// Neither constructor assigns this, so it keeps the enum type's default value until a
        /// caller, Clone or deserialization sets it; Category below behaves the same.
        /// </summary>
        [XmlElement(ElementName = "DisplaySize")]
        public AdvertorialDisplaySize DisplaySize
        {
            get
            {
                return _displaySize;
            }
            set
            {
                _displaySize = value;
            }
        }
        
        [XmlElement(ElementName = "Category")]
        public AdvertorialCategory Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }
        
        [XmlElement(ElementName = "MaximumDisplaysTotal")]
        public int MaximumDisplaysTotal
        {
            get
            {
                return _maximumDisplaysTotal;
            }
            set
            {
                _maximumDisplaysTotal = value;
            }
        }
        
        /// <summary>
        /// The XML element is StartDate, not StartDateUtc; anything reading or writing the XML must
        /// use that name, and EndDateUtc likewise maps to EndDate.
        /// </summary>
        [XmlElement(ElementName = "StartDate")]
        public DateTime StartDateUtc
        {
            get
            {
                return _startDateUtc;
            }
            set
            {
                _startDateUtc = value;
            }
        }
        
        [XmlElement(ElementName = "EndDate")]
        public DateTime EndDateUtc
        {
            get
            {
                return _endDateUtc;
            }
            set
            {
                _endDateUtc = value;
            }
        }

        /// <summary>
        /// Public field; the initializer is replaced in both constructors, and the parameterized
        /// one stores whatever set it is given, including null, which is why Clone checks for null.
        /// </summary>
        public HashSet<AdvertorialTag?> Tags = new HashSet<AdvertorialTag?>();

        public HashSet<string> Keywords = new HashSet<string>();

        /// <summary>
        /// Gives the widest defaults the types allow: a fresh GUID id, weight 0,
        /// MaximumDisplaysTotal of Int32.MaxValue and a window from DateTime.MinValue to
        /// DateTime.MaxValue, with new empty tag and keyword sets; PicturePixelatedUrl, both
        /// durations, DisplaySize and Category keep their type defaults.
        /// </summary>
        public Advertorial()
        {
            // Assigning null goes through the setter, which is what generates the GUID for this
            // constructor.
            UniqueId = null;
            Title = null;
            Message = null;
            Tags = new HashSet<AdvertorialTag?>();
            PictureVectorUrl = null;
            VideoUrl = null;
            LandingPage1Url = null;
            LandingPage2Url = null;
            LandingPage3Url = null;
            Action1Text = null;
            Action2Text = null;
            Action3Text = null;
            LanguageCode = null;
            Weight = 0;
            MaximumDisplaysTotal = Int32.MaxValue;
            StartDateUtc = DateTime.MinValue;
            EndDateUtc = DateTime.MaxValue;
            Keywords = new HashSet<string>();
        }

        /// <summary>
        /// Builds a new instance and copies every value across. Tags gets a new set with the same
        /// entries, so adding or removing tags on the clone leaves the source's set unchanged, and
        /// a null Tags becomes an empty set.
        /// </summary>
        public Advertorial Clone()
        {
            var result =
                new Advertorial();

            // new Advertorial() above already generated a GUID; this overwrites it with the source
            // id, so the clone keeps the same identity and the generated one is discarded.
            result.UniqueId = this.UniqueId;
            result.Title = this.Title;
            result.Message = this.Message;

            if (this.Tags != null)
            {
                result.Tags = new HashSet<AdvertorialTag?>(this.Tags);
            }
            else
            {
                result.Tags = new HashSet<AdvertorialTag?>();
            }

            result.PictureVectorUrl = this.PictureVectorUrl;
            result.PicturePixelatedUrl = this.PicturePixelatedUrl;
            result.MinimumDisplayDurationSec = this.MinimumDisplayDurationSec;
            result.MaximumDisplayDurationSec = this.MaximumDisplayDurationSec;
            result.DisplaySize = this.DisplaySize;
            result.Category = this.Category;
            result.VideoUrl = this.VideoUrl;
            result.LandingPage1Url = this.LandingPage1Url;
            result.LandingPage2Url = this.LandingPage2Url;
            result.LandingPage3Url = this.LandingPage3Url;
            result.Action1Text = this.Action1Text;
            result.Action2Text = this.Action2Text;
            result.Action3Text = this.Action3Text;
            result.LanguageCode = this.LanguageCode;
            result.Weight = this.Weight;
            result.MaximumDisplaysTotal = this.MaximumDisplaysTotal;
            result.StartDateUtc = this.StartDateUtc;
            result.EndDateUtc = this.EndDateUtc;
            result.Keywords = this.Keywords;

            return result;
        }

        /// <summary>
        /// Sets every value except PicturePixelatedUrl, both durations, DisplaySize and Category,
        /// which keep their defaults; pictureUrl goes to PictureVectorUrl. uniqueId is optional,
        /// and null or empty yields a generated GUID through the setter. The tags and keywords sets
        /// are stored as given, not copied, so later changes the caller makes to them show here
        /// too.
        /// </summary>
        public Advertorial(string title, string message, string languageCode, string pictureUrl, string videoUrl, string action1Text, string action2Text, string action3Text, string landingPage1Url, string landingPage2Url, string landingPage3Url, int weight, int maximumDisplaysTotal, DateTime startDateUtc, DateTime endDateUtc, HashSet<AdvertorialTag?> tags, HashSet<string> keywords, string uniqueId = null)
        {
            Title = title;
            Message = message;
            UniqueId = uniqueId;

            LanguageCode = languageCode;

            PictureVectorUrl = pictureUrl;
            VideoUrl = videoUrl;

            LandingPage1Url = landingPage1Url;
            LandingPage2Url = landingPage2Url;
            LandingPage3Url = landingPage3Url;

            Action1Text = action1Text;
            Action2Text = action2Text;
            Action3Text = action3Text;

            Weight = weight;
            MaximumDisplaysTotal = maximumDisplaysTotal;
            StartDateUtc = startDateUtc;
            EndDateUtc = endDateUtc;

            Tags = tags;
            Keywords = keywords;
        }

        /// <summary>
        /// Recomputed on every read from the current Tags set, joining the entries with a comma and
        /// space through StringifyFormat.JoinNull; AssignedKeywords does the same for Keywords.
        /// </summary>
        public string AssignedTags => StringifyFormat.JoinNull(@", ", Tags);

        public string AssignedKeywords => StringifyFormat.JoinNull(@", ", Keywords);

        /// <summary>
        /// Produces a fixed header line followed by Title and Message, each added through
        /// AppendSeparated with Environment.NewLine as separator; the 200 is only the builder's
        /// starting capacity, so longer text still fits.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result =
                new StringBuilder(200);

            result.Append(@"*** Advertorial ***");
            result.Append(Environment.NewLine);
            result.AppendSeparated(Title, Environment.NewLine);
            result.AppendSeparated(Message, Environment.NewLine);

            return result.ToString();
        }
    }
}
