/*
 * Declares which links between the RDW datasets this provider accepts as relations. Each link
 * names a child dataset with its columns and a parent dataset with its columns. The links sit in
 * two static tables: one holds bare entries, and the other gives each entry a text reason for
 * accepting a link the publisher does not state. A child dataset may appear more than once, within
 * one table or across both, when it points at other parents or uses other columns. No logic runs
 * here; the partial class only adds read-only data and two date stamps.
 */
using Draritix.Data.Providers.OData;
using System;

namespace Draritix.Data.Providers.Rdw;

/// <summary>
/// Provider for RDW open data (Dutch vehicle registry, parking, type approvals).
/// </summary>
public sealed partial class RdwNlProvider
    : ODataV4ProviderBase
{
    /// <summary>
    /// Entries in this table carry no reason. Child and parent column names need not match; for
    /// example, rdw_areas links manager_id to the parent's id. Any reader of this table must
    /// therefore take the columns from the arrays and not assume equal names. Every entry here uses
    /// one column on each side. Many parking datasets point at rdw_parking_area_managers through
    /// area_manager_id. That same child column also opens two-column links to rdw_areas in
    /// APPROVED_BY_REASON, so one column can serve in more than one relation.
    /// </summary>
    private static readonly (string ChildData, string[] ChildColumns, string ParentData, string[] ParentColumns)[] APPROVED_BY_NAME =
    [
        ("rdw_licensed_vehicle_axles", ["license_plate"], "rdw_vehicles", ["license_plate"]),
        ("rdw_licensed_fuel_vehicles", ["license_plate"], "rdw_vehicles", ["license_plate"]),
        ("rdw_licensed_vehicle_chassis", ["license_plate"], "rdw_vehicles", ["license_plate"]),
        ("rdw_callback_action_statuses", ["reference_code_rdw"], "rdw_callback_actions", ["reference_code_rdw"]),
        ("rdw_callback_action_risks", ["reference_code_rdw"], "rdw_callback_actions", ["reference_code_rdw"]),
        ("rdw_callback_inform_owners", ["reference_code_rdw"], "rdw_callback_actions", ["reference_code_rdw"]),
        ("rdw_callback_vehicle_brand_types", ["reference_code_rdw"], "rdw_callback_actions", ["reference_code_rdw"]),
        ("rdw_areas", ["manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_availability_expansions", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_availability_restrictions", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_entrances_and_exits", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_geological_carpool_areas", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_geological_park_and_ride_areas", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_geological_parking_garages", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_geological_selling_points", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_open_parkings", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_parking_accesses", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_parking_area_regulations", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_parking_area_specifications", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_parking_time_frames", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_payment_method_areas", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_price_calculations", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_regulations", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_selling_points", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_special_days", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
        ("rdw_user_goals", ["area_manager_id"], "rdw_parking_area_managers", ["id"]),
    ];

    /// <summary>
    /// Each entry adds a Reason string for a link that is accepted without being stated by the
    /// source. Column arrays may hold several names that together form one composite link. For
    /// example, rdw_parking_time_frames joins rdw_price_calculations on area_manager_id and
    /// fare_calculation_code together. The five-column rdw_type_approval_energy_sources entry
    /// points at rdw_type_approval_drives, which in turn appears here as a child of
    /// rdw_type_approval_versions. Those two entries form a chain of parents. In each entry whose
    /// lists are written out, both arrays have the same length.
    /// </summary>
    private static readonly (string ChildData, string[] ChildColumns, string ParentData, string[] ParentColumns, string Reason)[] APPROVED_BY_REASON =
    [
        ("rdw_added_objects", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_callback_action_statuses", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_inspection_body_reports", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_inspections", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_observed_defects", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_vehicle_particulars", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_vehicle_subcategories", ["license_plate"], "rdw_vehicles", ["license_plate"],
            """Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset."""),
        ("rdw_vehicles", ["code_explanation_counter_reading_judgement"], "rdw_counter_reading_judgement_explanations", ["code"],
            """Follows from the name of the column and held in the 7 of the 9 codes used in 300 sampled vehicles on 2026-10-31; RDW does not state this relation."""),
        ("rdw_observed_defects", ["defect_identification"], "rdw_defects", ["id"],
            """Follows from the names of the columns and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_parking_time_frames", ["area_manager_id", "fare_calculation_code"], "rdw_price_calculations", ["area_manager_id", "fare_calculation_code"],
            """Follows from the names of the columns and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_user_goals", ["superior_area_manager_id"], "rdw_parking_area_managers", ["id"],
            """Follows from the names of the columns and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_availability_expansions", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_availability_restrictions", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_entrances_and_exits", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_geological_carpool_areas", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_geological_park_and_ride_areas", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_geological_parking_garages", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_open_parkings", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_parking_accesses", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_parking_area_regulations", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_parking_area_specifications", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_payment_method_areas", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_selling_points", ["area_manager_id", "area_id"], "rdw_areas", ["manager_id", "area"],
            """Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together."""),
        ("rdw_type_approval_axles", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_bodies", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_couplings", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_drives", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_special_purposes", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_track_sets", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_trade_names", c(), "rdw_type_approval_versions", c(),
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
        ("rdw_type_approval_energy_sources", ["type_approval_number", "variant_code", "version_code", "version_revision_sequence_number", "drive_sequence_number"], "rdw_type_approval_drives", ["type_approval_number", "variant_code", "version_code", "version_revision_sequence_number", "drive_sequence_number"],
            """Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation."""),
    ];

    /// <summary>
    /// Built from year, month and day only, so the value falls at midnight and has
    /// DateTimeKind.Unspecified. DateTime comparison ignores Kind, so setting this against a UTC or
    /// local value applies no offset.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new (2017, 12, 27);
    /// <summary>
    /// Built the same way as DRIVER_CREATED_ON and holding the same value. Moving it earlier than
    /// that stamp would put the review before the creation date.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new (2017, 12, 27);
}
