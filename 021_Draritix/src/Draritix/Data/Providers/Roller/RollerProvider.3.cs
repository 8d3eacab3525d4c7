using System.Collections.Concurrent;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Roller.AccessLevel;
using Draritix.Data.Providers.Roller.Attendance;
using Draritix.Data.Providers.Roller.Booking;
using Draritix.Data.Providers.Roller.BookingHasItem;
using Draritix.Data.Providers.Roller.BookingItemParts;
using Draritix.Data.Providers.Roller.BookingPayment;
using Draritix.Data.Providers.Roller.BookingSignedWaiver;
using Draritix.Data.Providers.Roller.Customer;
using Draritix.Data.Providers.Roller.Device;
using Draritix.Data.Providers.Roller.Discount;
using Draritix.Data.Providers.Roller.DiscountCode;
using Draritix.Data.Providers.Roller.DiscountProduct;
using Draritix.Data.Providers.Roller.MembershipCredit;
using Draritix.Data.Providers.Roller.MembershipRedemption;
using Draritix.Data.Providers.Roller.MembershipStatus;
using Draritix.Data.Providers.Roller.GiftCard;
using Draritix.Data.Providers.Roller.Location;
using Draritix.Data.Providers.Roller.LocationAvailability;
using Draritix.Data.Providers.Roller.Modifier;
using Draritix.Data.Providers.Roller.ProductAvailabilityView;
using Draritix.Data.Providers.Roller.ProductAvailability;
using Draritix.Data.Providers.Roller.ProductAvailabilityAllocation;
using Draritix.Data.Providers.Roller.Product;
using Draritix.Data.Providers.Roller.ProductAvailabilitySessionAllocation;
using Draritix.Data.Providers.Roller.ProductAvailabilitySession;
using Draritix.Data.Providers.Roller.ReportingCategory;
using Draritix.Data.Providers.Roller.ReportingCategoryCategory;
using Draritix.Data.Providers.Roller.ReportingCategoryProduct;
using Draritix.Data.Providers.Roller.Revenue;
using Draritix.Data.Providers.Roller.StaffMember;
using Draritix.Data.Providers.Roller.TicketDiscount;
using Draritix.Data.Providers.Roller.Ticket;
using Draritix.Data.Providers.Roller.TillReconciliation;
using Draritix.Data.Providers.Roller.Venue;
using Draritix.Data.Providers.Roller.Waiver;
using Draritix.Data.Providers.Roller.Webhook;
using Draritix.Data.Providers.Roller.Staff;
using Newtonsoft.Json.Linq;
using Draritix.Data.Providers.OData;
using Draritix.Util.Log;
using Newtonsoft.Json;
using Draritix.Util;


namespace Draritix.Data.Providers.Roller
{
    /// <summary>
    /// ADO.Net Provider for experimental Roller views.
    /// </summary>
    public partial class RollerProvider : ODataWithOAuthProvider
    {
        /// <summary>
        /// Schema 'Views'.
        /// </summary>
        private const string ViewsSchema = "Views";

        /// <summary>
        /// Main schema name.
        /// </summary>
        private const string MainSchemaName = "Roller";

        /// <summary>
        /// Schema 'Data'.
        /// </summary>
        private const string DataSchema = "Data";

        /// <summary>
        /// Enhancements for the view 'AttendancesByDate'.
        /// </summary>
        private const string AttendanceView = "AttendancesByDate";

        /// <summary>
        /// Enhancements for the view 'AttendanceLocationsByDate'.
        /// </summary>
        private const string AttendanceLocationView = "AttendanceLocationsByDate";

        /// <summary>
        /// Enhancements for the view 'BookingById'.
        /// </summary>
        private const string BookingByIdView = "BookingById";

        /// <summary>
        /// Enhancements for the view 'BookingItemsByBookingId'.
        /// </summary>
        private const string BookingItemsByBookingIdView = "BookingItemsByBookingId";

        /// <summary>
        /// Enhancements for the view 'Bookings'.
        /// </summary>
        private const string BookingView = "Bookings";

        /// <summary>
        /// Enhancements for the view 'BookingItems'.
        /// </summary>
        private const string BookingItemView = "BookingItems";

        /// <summary>
        /// Enhancements for the view 'BookingItemsByDate'.
        /// </summary>
        private const string BookingItemsByDateView = "BookingItemsByDate";

        /// <summary>
        /// Enhancements for the view 'BookingPaymentsByDate'.
        /// </summary>
        private const string BookingPaymentView = "BookingPaymentsByDate";

        /// <summary>
        /// Enhancements for the view 'BookingSignedWaiversByDate'.
        /// </summary>
        private const string BookingSignedWaiverView = "BookingSignedWaiversByDate";

        /// <summary>
        /// Enhancements for the view 'CustomersByDate'.
        /// </summary>
        private const string CustomerView = "CustomersByDate";

        /// <summary>
        /// Enhancements for the view 'CustomerById'.
        /// </summary>
        private const string CustomerByIdView = "CustomerById";

        /// <summary>
        /// Enhancements for the view 'Devices'.
        /// </summary>
        private const string DeviceView = "Devices";

        /// <summary>
        /// Enhancements for the view 'Discounts'.
        /// </summary>
        private const string DiscountView = "Discounts";

        /// <summary>
        /// Enhancements for the view 'DiscountCodes'.
        /// </summary>
        private const string DiscountCodeView = "DiscountCodes";

        /// <summary>
        /// Enhancements for the view 'DiscountProducts'.
        /// </summary>
        private const string DiscountProductView = "DiscountProducts";

        /// <summary>
        /// Enhancements for the view 'MembershipCreditsByDate'.
        /// </summary>
        private const string MembershipCreditView = "MembershipCreditsByDate";

        /// <summary>
        /// Enhancements for the view 'MembershipRedemptionsByDate'.
        /// </summary>
        private const string MembershipRedemptionView = "MembershipRedemptionsByDate";

        /// <summary>
        /// Enhancements for the view 'MembershipStatusesByDate'.
        /// </summary>
        private const string MembershipStatusView = "MembershipStatusesByDate";

        /// <summary>
        /// Enhancements for the view 'GiftCardsByDate'.
        /// </summary>
        private const string GiftCardView = "GiftCardsByDate";

        /// <summary>
        /// Enhancements for the view 'Locations'.
        /// </summary>
        private const string LocationView = "Locations";

        /// <summary>
        /// Enhancements for the view 'Modifiers'.
        /// </summary>
        private const string ModifierView = "Modifiers";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilityByDate'.
        /// </summary>
        private const string ProductAvailabilityView = "ProductAvailabilityByDate";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilityProductsByDate'.
        /// </summary>
        private const string ProductAvailabilityProductView = "ProductAvailabilityProductsByDate";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilitySessionsByDate'.
        /// </summary>
        private const string ProductAvailabilitySessionView = "ProductAvailabilitySessionsByDate";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilitySessionAllocationsByDate'.
        /// </summary>
        private const string ProductAvailabilitySessionAllocationView = "ProductAvailabilitySessionAllocationsByDate";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilitiesByDate'.
        /// </summary>
        private const string ProductAvailabilityViewView = "ProductAvailabilitiesByDate";

        /// <summary>
        /// Enhancements for the view 'ProductAvailabilityAllocationsByDate'.
        /// </summary>
        private const string ProductAvailabilityAllocationView = "ProductAvailabilityAllocationsByDate";

        /// <summary>
        /// Enhancements for the view 'Products'.
        /// </summary>
        private const string ProductView = "Products";

        /// <summary>
        /// Enhancements for the view 'ReportingCategories'.
        /// </summary>
        private const string ReportingCategoryView = "ReportingCategories";

        /// <summary>
        /// Enhancements for the view 'ReportingCategoryCategories'.
        /// </summary>
        private const string ReportingCategoryCategoryView = "ReportingCategoryCategories";

        /// <summary>
        /// Enhancements for the view 'ReportingCategoryProducts'.
        /// </summary>
        private const string ReportingCategoryProductView = "ReportingCategoryProducts";

        /// <summary>
        /// Enhancements for the view 'Revenues'.
        /// </summary>
        private const string RevenueView = "Revenues";

        /// <summary>
        /// Enhancements for the view 'SignedWaiversByDate'.
        /// </summary>
        private const string SignedWaiverView = "SignedWaiversByDate";

        /// <summary>
        /// Enhancements for the view 'StaffMembers'.
        /// </summary>
        private const string StaffMemberView = "StaffMembers";

        /// <summary>
        /// Enhancements for the view 'TicketsByDate'.
        /// </summary>
        private const string TicketView = "TicketsByDate";

        /// <summary>
        /// Enhancements for the view 'TillReconciliations'.
        /// </summary>
        private const string TillReconciliationView = "TillReconciliations";

        /// <summary>
        /// Enhancements for the view 'TicketDiscountsByDate'.
        /// </summary>
        private const string TicketDiscountView = "TicketDiscountsByDate";

        /// <summary>
        /// Enhancements for the view 'Venues'.
        /// </summary>
        private const string VenueView = "Venues";

        /// <summary>
        /// Enhancements for the view 'Waivers'.
        /// </summary>
        private const string WaiverView = "Waivers";

        /// <summary>
        /// Enhancements for the view 'Webhooks'.
        /// </summary>
        private const string WebhookView = "Webhooks";

        /// <summary>
        /// Is the metadata already loaded?
        /// </summary>
        private bool _metadataLoaded;

        /// <summary>
        /// Schema 'Staff'.
        /// </summary>
        private Staff.Staff _staffSchema;

        /// <summary>
        /// Reuses MainSchemaName, so renaming that constant also renames the catalog this provider
        /// reports as its main one. The value is a compile-time constant, so it is the same on
        /// every read and does not wait for the metadata to load.
        /// </summary>
        protected override string MainCatalog => MainSchemaName;

    }
}
