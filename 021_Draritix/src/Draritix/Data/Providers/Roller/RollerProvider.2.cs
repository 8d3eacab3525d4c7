/*
 * Declares the constant catalog, schema and table names for the Roller provider and attaches
 * foreign keys to its tables, since the metadata does not declare them. RegisterForeignKeys turns
 * each tuple from nru and nrv into a key definition, groups the definitions by owning table, and
 * looks each table up in the Roller catalog's Data schema. MainCatalog points the base class at
 * the same Roller catalog that those lookups use.
 */
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
namespace Draritix.Data.Providers.Roller;

/// <summary>
/// Provides <a href="https://www.roller.app/">Roller</a> data using the <a href="https://developer.roller.app/reference/overview">Roller API</a>.
/// </summary>
public partial class RollerProvider : JsonProviderFromHttpWithOAuthBase {
  #region Constants.
  private const string CloudFrontIdHeaderName = "X-Amz-Cf-Id";

  /// <summary>
  /// Views and Data are two schemas under the single Roller catalog.
  /// </summary>
  private const string ViewsSchema = "Views";
  private const string RollerCatalog = "Roller";

  /// <summary>
  /// Every foreign key built below lives in this schema, on both its owning and its referenced
  /// side.
  /// </summary>
  private const string DataSchema = "Data";
  private const string AttendancesByDateTable = "AttendancesByDate";
  private const string AttendanceLocationsByDateTable = "AttendanceLocationsByDate";
  private const string BookingByIdTable = "BookingById";
  private const string BookingItemsByBookingIdTable = "BookingItemsByBookingId";
  private const string BookingsTable = "Bookings";
  private const string BookingItemsTable = "BookingItems";
  private const string BookingItemsByDateTable = "BookingItemsByDate";
  private const string BookingPaymentsByDateTable = "BookingPaymentsByDate";
  private const string BookingSignedWaiversByDateTable = "BookingSignedWaiversByDate";
  private const string CustomersByDateTable = "CustomersByDate";
  private const string CustomerByIdTable = "CustomerById";
  private const string DevicesTable = "Devices";
  private const string DiscountsTable = "Discounts";
  private const string DiscountCodesTable = "DiscountCodes";
  private const string DiscountProductsTable = "DiscountProducts";
  private const string MembershipCreditsByDateTable = "MembershipCreditsByDate";
  private const string MembershipRedemptionsByDateTable = "MembershipRedemptionsByDate";
  private const string MembershipStatusesByDateTable = "MembershipStatusesByDate";
  private const string GiftCardsByDateTable = "GiftCardsByDate";
  private const string LocationsTable = "Locations";
  private const string ModifiersTable = "Modifiers";
  private const string ProductAvailabilityByDateTable = "ProductAvailabilityByDate";
  private const string ProductAvailabilityProductsByDateTable = "ProductAvailabilityProductsByDate";
  private const string ProductAvailabilitySessionsByDateTable = "ProductAvailabilitySessionsByDate";
  private const string ProductAvailabilitySessionAllocationsByDateTable = "ProductAvailabilitySessionAllocationsByDate";
  private const string ProductAvailabilitiesByDateTable = "ProductAvailabilitiesByDate";
  private const string ProductAvailabilityAllocationsByDateTable = "ProductAvailabilityAllocationsByDate";
  private const string ProductsTable = "Products";
  private const string ReportingCategoriesTable = "ReportingCategories";
  private const string ReportingCategoryCategoriesTable = "ReportingCategoryCategories";
  private const string ReportingCategoryProductsTable = "ReportingCategoryProducts";
  private const string RevenuesTable = "Revenues";
  private const string SignedWaiversByDateTable = "SignedWaiversByDate";
  private const string StaffMembersTable = "StaffMembers";
  private const string TicketsByDateTable = "TicketsByDate";
  private const string TillReconciliationsTable = "TillReconciliations";
  private const string TicketDiscountsByDateTable = "TicketDiscountsByDate";
  private const string VenuesTable = "Venues";
  private const string WaiversTable = "Waivers";
  private const string WebhooksTable = "Webhooks";
  #endregion

  #region Fields.
  private bool initialized;

  /// <summary>
  /// Implementation of Staff methods.
  /// </summary>
  private Draritix.Data.Providers.Roller.Staff.Staff staff;
  #endregion

  /// <summary>
  /// Set the foreign keys between the tables, which the Roller metadata does not declare.
  /// </summary>
  private void RegisterForeignKeys(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata) {
    // Each tuple is read as (table, column, referenced table, referenced column). The key name is
    // the table and column joined with an underscore plus a suffix, for example "BookingItems" and
    // "bookingId" give "BookingItems_bookingId_fk". Tuples from nru get the "_fk" suffix. Tuples
    // from nrv get "_cnd", are marked as Candidate and carry an explanatory note. Concat followed
    // by GroupBy keeps source order, so within one table the nru keys come before the nrv keys.
    foreach (var group in nru.Select(f => ( f.Item1, new ForeignKeyDefinition(f.Item1 + "_" + f.Item2 + "_fk", new string[] { f.Item2 }, Draritix.Data.Providers.Roller.RollerProvider.DataSchema, f.Item3, new string[] { f.Item4 }, KeyGuarantee.Declared) ))
                        .Concat(nrv.Select(f => ( f.Item1, new ForeignKeyDefinition(f.Item1 + "_" + f.Item2 + "_cnd", new string[] { f.Item2 }, Draritix.Data.Providers.Roller.RollerProvider.DataSchema, f.Item3, new string[] { f.Item4 }, KeyGuarantee.Declared, ForeignKeyKind.Candidate, "Follows from the name of the column and held in every row of the test venue on 2026-10-31; not stated by Roller.") ))
                        )
                        .GroupBy(f => f.Item1)) {
      // Looks up the owning table by catalog, schema and name, with the same global state, options
      // and execution step that the caller passed in.
      var objectDefinition = metadata.GetObjectDefinitionByName(globalState, executionOptions, sqlExecutionStep, Draritix.Data.Providers.Roller.RollerProvider.RollerCatalog, Draritix.Data.Providers.Roller.RollerProvider.DataSchema, group.Key);

      // A table that cannot be found returns null, and its group of keys is skipped without an
      // error.
      if (objectDefinition != null) {
        // The property is set once per table with every key from both lists, so a table that
        // appears in several tuples ends up with all of them together. Tables that appear in no
        // tuple keep their ForeignKeys untouched.
        objectDefinition.ForeignKeys = group.Select(f => f.Item2).ToArray();
      }
    }
  }

  /// <summary>
  /// The catalog where the objects reside, like the database.
  /// </summary>
  protected override string MainCatalog => RollerCatalog;
}
