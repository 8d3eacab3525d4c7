/*
 * Declares the fixed names that a provider class built on an HTTP, OAuth and JSON base works with:
 * two catalog names, one schema name, a set of table names and one response header name. It also
 * holds a staff object and a flag for whether that object has been loaded. Every member is
 * private, so only code of this class can reach it, in any of its partial declarations. Each
 * constant is a const string, so every use becomes the literal value when compiled.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Roller;

public partial class RollerProvider : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Catalog names are kept apart from table names, and "Views" and "Roller" are the only two
  /// catalogs declared here.
  /// </summary>
  private const string ViewsCatalogName = "Views";
  private const string RollerCatalogName = "Roller";
  /// <summary>
  /// This is the only schema name declared, unlike the two catalog names above.
  /// </summary>
  private const string DataSchemaName = "Data";
  /// <summary>
  /// The text of each table name is the constant's value, not its identifier, so editing a value
  /// changes the name while renaming an identifier does not.
  /// </summary>
  private const string TableAttendancesByDate = "AttendancesByDate";
  private const string TableAttendanceLocationsByDate = "AttendanceLocationsByDate";
  private const string TableBookingById = "BookingById";
  private const string TableBookingItemsByBookingId = "BookingItemsByBookingId";
  private const string TableBookings = "Bookings";
  private const string TableBookingItems = "BookingItems";
  private const string TableBookingItemsByDate = "BookingItemsByDate";
  private const string TableBookingPaymentsByDate = "BookingPaymentsByDate";
  private const string TableBookingSignedWaiversByDate = "BookingSignedWaiversByDate";
  private const string TableCustomersByDate = "CustomersByDate";
  private const string TableCustomerById = "CustomerById";
  private const string TableDevices = "Devices";
  private const string TableDiscounts = "Discounts";
  private const string TableDiscountCodes = "DiscountCodes";
  private const string TableDiscountProducts = "DiscountProducts";
  private const string TableMembershipCreditsByDate = "MembershipCreditsByDate";
  private const string TableMembershipRedemptionsByDate = "MembershipRedemptionsByDate";
  private const string TableMembershipStatusesByDate = "MembershipStatusesByDate";
  private const string TableGiftCardsByDate = "GiftCardsByDate";
  private const string TableLocations = "Locations";
  private const string TableModifiers = "Modifiers";
  private const string TableProductAvailabilityByDate = "ProductAvailabilityByDate";
  private const string TableProductAvailabilityProductsByDate = "ProductAvailabilityProductsByDate";
  private const string TableProductAvailabilitySessionsByDate = "ProductAvailabilitySessionsByDate";
  private const string TableProductAvailabilitySessionAllocationsByDate = "ProductAvailabilitySessionAllocationsByDate";
  private const string TableProductAvailabilitiesByDate = "ProductAvailabilitiesByDate";
  private const string TableProductAvailabilityAllocationsByDate = "ProductAvailabilityAllocationsByDate";
  private const string TableProducts = "Products";
  private const string TableReportingCategories = "ReportingCategories";
  private const string TableReportingCategoryCategories = "ReportingCategoryCategories";
  private const string TableReportingCategoryProducts = "ReportingCategoryProducts";
  private const string TableRevenues = "Revenues";
  private const string TableSignedWaiversByDate = "SignedWaiversByDate";
  private const string TableStaffMembers = "StaffMembers";
  private const string TableTicketsByDate = "TicketsByDate";
  private const string TableTillReconciliations = "TillReconciliations";
  private const string TableTicketDiscountsByDate = "TicketDiscountsByDate";
  private const string TableVenues = "Venues";
  private const string TableWaivers = "Waivers";
  private const string TableWebhooks = "Webhooks";
  /// <summary>
  /// Starts false by C# field default, just as staff starts null.
  /// </summary>
  private bool staffLoaded;
  /// <summary>
  /// The type has the same name as its namespace, Draritix.Data.Providers.Roller.Staff, so inside
  /// this namespace the bare name Staff refers to the namespace rather than the type; the full name
  /// avoids that ambiguity.
  /// </summary>
  private Draritix.Data.Providers.Roller.Staff.Staff staff;
  /// <summary>
  /// Amazon CloudFront adds this header to its responses, and its value identifies the request.
  /// </summary>
  private const string AmazonCloudFrontIdHeader = "X-Amz-Cf-Id";
}
