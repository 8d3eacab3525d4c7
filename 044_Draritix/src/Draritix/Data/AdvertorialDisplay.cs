/*
 * Records one showing of an advertorial: the id of the advertorial shown and the UTC time it was
 * shown. The id is a plain string with no reference to an Advertorial object, and both
 * constructors and Clone just copy the two values.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data
{
    public class AdvertorialDisplay
    {
        /// <summary>
        /// Holds the shown advertorial's UniqueId; unlike Advertorial, a null or empty value is
        /// kept as it is and no GUID is generated.
        /// </summary>
        private string _uniqueId;

        private DateTime _displayDateUtc;

        public string AdvertorialUniqueId
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
            }
        }

        public DateTime DisplayDateUtc
        {
            get
            {
                return _displayDateUtc;
            }
            set
            {
                _displayDateUtc = value;
            }
        }

        public AdvertorialDisplay()
        {
            AdvertorialUniqueId = null;
            DisplayDateUtc = DateTime.MinValue;
        }

        public AdvertorialDisplay Clone(Basics.GlobalState owner, ExecutionOptions executionOptions)
        {
            return new AdvertorialDisplay()
            {
                AdvertorialUniqueId = AdvertorialUniqueId,
                DisplayDateUtc = DisplayDateUtc,
            };
        }

        public AdvertorialDisplay(GlobalState owner, ExecutionOptions executionOptions, string advertorialUniqueId, DateTime displayDateUtc)
        {
            AdvertorialUniqueId = advertorialUniqueId;
            DisplayDateUtc = displayDateUtc;
        }
    }
}
