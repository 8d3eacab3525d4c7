using System;
using System.Collections.ObjectModel;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
    /// <summary>
    /// General Ledger transaction lines.
    /// </summary>
    public class BusGlTransactionLinesRFields : EntityFieldCollection
    {
        private         DatabaseColumn        pk;
        private         DatabaseColumnList    _nk;
        private         DatabaseColumnList    _freeFields;

        private static object currentDoubleCheckedLocker = new object();
        private static BusGlTransactionLinesRFields current;

        private ReadOnlyCollection<EntityField> defaultSelectFields;

        private BusGlTransactionLinesRFields()
          : base()
        {
        }

        static BusGlTransactionLinesRFields()
        {
            #region WARNING - DO NOT EDIT MANUALLY.

            #region Global state and execution options variable definition.

            GlobalState          globalState;
            ExecutionOptions     executionOptions        = null;

            #endregion

            #region Retrieving global state variable.

            globalState = GlobalState.ForAuto("", ".cctor");

            #endregion

             #region this

            bool justSelect = false;
            System.Collections.Generic.List<string> justSelectFields = new System.Collections.Generic.List<string>();
            {
                    String fetchFieldProperty = "";

                    if (String.IsNullOrEmpty(fetchFieldProperty))
                    {
                        justSelect = true;
                    }
                    else
                    {
                        justSelectFields.AddRange(fetchFieldProperty.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                    }
            }

            {
      int ordinalPosition = 0;
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CCE_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CCE_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_cost_centre}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CCE_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CCE_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_cost_centre}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CRY_GL_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CRY_GL_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_general_ledger_currency}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CRY_GL_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CRY_GL_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_general_ledger_currency}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CRY_SRC_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CRY_SRC_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_original_currency}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CRY_SRC_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CRY_SRC_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_original_currency}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CUT_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CUT_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_cost_unit}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "CUT_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("CUT_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_cost_unit}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GAT_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GAT_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_general_ledger_account}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GAT_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GAT_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_general_ledger_account}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GPD_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GPD_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_general_ledger_period}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_DATE_CREATED",
                  /* propertyTypeCode      */ "datetime",
                  /* nativeType            */ "datetime",

                  /* length                */ null,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_DATE_CREATED"),
                                              null,
                                              null,
                  /* sortType              */ "datetime",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_created_at}",
                  /* labelPlural           */ null,
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              true,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_DESCRIPTION",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_DESCRIPTION"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_description}",
                  /* labelPlural           */ "{res:bus_descriptions}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_GL_AMOUNT",
                  /* propertyTypeCode      */ "decimal",
                  /* nativeType            */ "number",

                  /* length                */ null,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_GL_AMOUNT"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ 13,
                  /* scale                 */ 2,

                  /* label                 */ "{res:bus_general_ledger_amount}",
                  /* labelPlural           */ null,
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_LABEL",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_LABEL"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_cost_centre}",
                  /* labelPlural           */ "{res:bus_cost_centres}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              true,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 10,
                  /* columnWidth           */ 22,
                  /* columnDisplayWeight   */ 6,

                                              true, true, true, true, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_LINE_NUMBER",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 30,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_LINE_NUMBER"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_line_number}",
                  /* labelPlural           */ null,
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ null,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_PARTITION",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_PARTITION"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_partition}",
                  /* labelPlural           */ "{res:bus_partitions}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_SITE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_SITE"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_site}",
                  /* labelPlural           */ "{res:bus_sites}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTE_SRC_AMOUNT",
                  /* propertyTypeCode      */ "decimal",
                  /* nativeType            */ "number",

                  /* length                */ null,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTE_SRC_AMOUNT"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ 13,
                  /* scale                 */ 2,

                  /* label                 */ "{res:bus_original_amount}",
                  /* labelPlural           */ null,
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTN_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTN_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_general_ledger_transaction}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTN_DATE",
                  /* propertyTypeCode      */ "datetime",
                  /* nativeType            */ "date",

                  /* length                */ null,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTN_DATE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_date}",
                  /* labelPlural           */ "{res:bus_dates}",
                  /* labelGroup            */ "{res:bus_general_ledger_transaction}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GTN_ID",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 30,

                  /* selectable            */ justSelect || justSelectFields.Contains("GTN_ID"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_id}",
                  /* labelPlural           */ "{res:bus_ids}",
                  /* labelGroup            */ "{res:bus_general_ledger_transaction}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "GYR_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("GYR_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_general_ledger_year}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "ID",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 30,

                  /* selectable            */ justSelect || justSelectFields.Contains("ID"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_id}",
                  /* labelPlural           */ "{res:bus_ids}",
                  /* labelGroup            */ null,
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              true,
                  /* visible               */ false,
                                              false,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ null,
                  /* columnDisplayWeight   */ null,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "OGN_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("OGN_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_organization}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "OGN_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("OGN_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_organization}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "PJT_CODE",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("PJT_CODE"),
                                              null,
                                              null,
                  /* sortType              */ null,
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_code}",
                  /* labelPlural           */ "{res:bus_codes}",
                  /* labelGroup            */ "{res:bus_project}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 4,
                  /* columnDisplayWeight   */ 1,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
      Current.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, ordinalPosition++,
                  /* name                  */ "PJT_NAME",
                  /* propertyTypeCode      */ "string",
                  /* nativeType            */ "varchar2",

                  /* length                */ 240,

                  /* selectable            */ justSelect || justSelectFields.Contains("PJT_NAME"),
                                              null,
                                              null,
                  /* sortType              */ "text",
                  /* precision             */ null,
                  /* scale                 */ null,

                  /* label                 */ "{res:bus_name}",
                  /* labelPlural           */ "{res:bus_name}",
                  /* labelGroup            */ "{res:bus_project}",
                  /* footerSum             */ null,
                  /* format                */ null,
                  /* defaultValue          */ null,

                                              false,
                                              false,
                  /* visible               */ true,
                                              true,
                                              null,

                  /* criteriumMaximum      */ 99999,
                  /* columnWidth           */ 15,
                  /* columnDisplayWeight   */ 5,

                                              false, false, false, false, false, false,
                                              0,
                  /* textPadding           */ TextPadding.Left,
                                              null, null, null, null,
                                              null, null, null, null, null, null,
                                              null, null, null, null, null, null,
                                              null
          ));
            }
            Current.pk = Current["id"];

            Current._nk = new DatabaseColumnList();
            Current._nk.Add(Current["code"]);

            Current._freeFields = new DatabaseColumnList();

            Current.SetDefaultSelectFields(justSelectFields);

        #endregion

        #endregion WARNING - DO NOT EDIT MANUALLY.
        }

        public static BusGlTransactionLinesRFields Current
        {
            get
            {
                if (current == null)
                {
                    lock (currentDoubleCheckedLocker)
                    {
                        // ReSharper disable ConditionIsAlwaysTrueOrFalse

                        if (current == null)
                        {
                            current = new BusGlTransactionLinesRFields();
                        }

                        // ReSharper restore ConditionIsAlwaysTrueOrFalse
                    }
                }

                return current;
            }
        }

        public override string ApplicationPrefix
        {
            get { return "bus"; }
        }

        public override Boolean CanInsert
        {
            get { return true; }
        }

        public override Boolean CanUpdate
        {
            get { return true; }
        }

        public override Boolean CanDelete
        {
            get { return true; }
        }

        /// <summary>
        ///   Returns primary key field for this entity.
        /// </summary>
        public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Current.pk;
        }

        /// <summary>
        ///   Returns natural key field for this entity.
        /// </summary>
        public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Current.code;
        }

        public override EntityField LabelField
        {
            get
            {
                return null;
            }
        }

        public override EntityField IconField
        {
            get
            {
                return null;
            }
        }

        public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Current._nk;
        }

        public override System.Collections.Generic.List<EntityField> FreeFields
        {
          get
          {
            return Current._freeFields.ConvertAll<EntityField>(column => column);
          }
        }

        public override EntityField AuditDateCreated
        {
            get
            {
                return Current.gte_date_created;
            }
        }

        public override EntityField AuditCreatedIn
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditCreatedBy
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditTransactionCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditSessionCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField FreeColumnType
        {
            get
            {
                return null;
            }
        }

        public override string FreeColumnPrefix
        {
            get
            {
                return "GTE_COLUMN";
            }
        }

        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return null;
            }
        }

        public new string FullQualifiedName
        {
            get { return "bus_gl_transaction_lines_r"; }
        }

        public override String TableShortKey
        {
            get { return "gte"; }
        }

        public new string FullQualifiedTimeTravelName
        {
            get { return "buspgl_transaction_lines_r"; }
        }

        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            protected set { defaultSelectFields = value; }
        }

        public override string Documentation
        {
          get
          {
            return @"General Ledger transaction lines.";
          }
        }

        public override string Example
        {
          get
          {
            return @"None.";
          }
        }

        public override string LabelSingular
        {
          get
          {
            return @"{res:bus_general_ledger_transaction_line}";
          }
        }

        public override string LabelPlural
        {
          get
          {
            return @"{res:bus_general_ledger_transaction_lines}";
          }
        }

        /// <summary>
        /// Cost centre code.
        /// </summary>
        public DatabaseColumn cce_code
        {
            get
            {
                return Current["CCE_CODE"];
            }
        }   
        
        /// <summary>
        /// Cost centre name.
        /// </summary>
        public DatabaseColumn cce_name
        {
            get
            {
                return Current["CCE_NAME"];
            }
        }   
        
        /// <summary>
        /// Natural key code.
        /// </summary>
        public DatabaseColumn code
        {
            get
            {
                return Current["CODE"];
            }
        }   
        
        /// <summary>
        /// General ledger currency code.
        /// </summary>
        public DatabaseColumn cry_gl_code
        {
            get
            {
                return Current["CRY_GL_CODE"];
            }
        }   
        
        /// <summary>
        /// General ledger currency name.
        /// </summary>
        public DatabaseColumn cry_gl_name
        {
            get
            {
                return Current["CRY_GL_NAME"];
            }
        }   
        
        /// <summary>
        /// Original currency (source) code.
        /// </summary>
        public DatabaseColumn cry_src_code
        {
            get
            {
                return Current["CRY_SRC_CODE"];
            }
        }   
        
        /// <summary>
        /// Original currency (source) name.
        /// </summary>
        public DatabaseColumn cry_src_name
        {
            get
            {
                return Current["CRY_SRC_NAME"];
            }
        }   
        
        /// <summary>
        /// Cost unit code.
        /// </summary>
        public DatabaseColumn cut_code
        {
            get
            {
                return Current["CUT_CODE"];
            }
        }   
        
        /// <summary>
        /// Cost unit name.
        /// </summary>
        public DatabaseColumn cut_name
        {
            get
            {
                return Current["CUT_NAME"];
            }
        }   
        
        /// <summary>
        /// General ledger account code.
        /// </summary>
        public DatabaseColumn gat_code
        {
            get
            {
                return Current["GAT_CODE"];
            }
        }   
        
        /// <summary>
        /// General ledger account name.
        /// </summary>
        public DatabaseColumn gat_name
        {
            get
            {
                return Current["GAT_NAME"];
            }
        }   
        
        /// <summary>
        /// General ledger period code.
        /// </summary>
        public DatabaseColumn gpd_code
        {
            get
            {
                return Current["GPD_CODE"];
            }
        }   
        
        /// <summary>
        /// Unique code of general ledger transaction line.
        /// </summary>
        public DatabaseColumn gte_code
        {
            get
            {
                return Current["GTE_CODE"];
            }
        }   
        
        /// <summary>
        /// Date and time the record was created in the database.
        /// </summary>
        public DatabaseColumn gte_date_created
        {
            get
            {
                return Current["GTE_DATE_CREATED"];
            }
        }   
        
        /// <summary>
        /// General ledger transaction line description.
        /// </summary>
        public DatabaseColumn gte_description
        {
            get
            {
                return Current["GTE_DESCRIPTION"];
            }
        }   
        
        /// <summary>
        /// General ledger amount.
        /// </summary>
        public DatabaseColumn gte_gl_amount
        {
            get
            {
                return Current["GTE_GL_AMOUNT"];
            }
        }   
        
        /// <summary>
        /// Duplicate of cost centre code of general ledger transaction line.
        /// </summary>
        public DatabaseColumn gte_label
        {
            get
            {
                return Current["GTE_LABEL"];
            }
        }   
        
        /// <summary>
        /// General ledger transaction line number.
        /// </summary>
        public DatabaseColumn gte_line_number
        {
            get
            {
                return Current["GTE_LINE_NUMBER"];
            }
        }   
        
        /// <summary>
        /// Partition.
        /// </summary>
        public DatabaseColumn gte_partition
        {
            get
            {
                return Current["GTE_PARTITION"];
            }
        }   
        
        /// <summary>
        /// Site code.
        /// </summary>
        public DatabaseColumn gte_site
        {
            get
            {
                return Current["GTE_SITE"];
            }
        }   
        
        /// <summary>
        /// Original amount.
        /// </summary>
        public DatabaseColumn gte_src_amount
        {
            get
            {
                return Current["GTE_SRC_AMOUNT"];
            }
        }   
        
        /// <summary>
        /// General ledger transaction code.
        /// </summary>
        public DatabaseColumn gtn_code
        {
            get
            {
                return Current["GTN_CODE"];
            }
        }   
        
        /// <summary>
        /// General ledger transaction date.
        /// </summary>
        public DatabaseColumn gtn_date
        {
            get
            {
                return Current["GTN_DATE"];
            }
        }   
        
        /// <summary>
        /// Unique id of general ledger transaction.
        /// </summary>
        public DatabaseColumn gtn_id
        {
            get
            {
                return Current["GTN_ID"];
            }
        }   
        
        /// <summary>
        /// General ledger year code.
        /// </summary>
        public DatabaseColumn gyr_code
        {
            get
            {
                return Current["GYR_CODE"];
            }
        }   
        
        /// <summary>
        /// The permanent unique and immutable system generated key for the table record.
        /// </summary>
        public DatabaseColumn id
        {
            get
            {
                return Current["ID"];
            }
        }   
        
        /// <summary>
        /// Organizational unit code.
        /// </summary>
        public DatabaseColumn ogn_code
        {
            get
            {
                return Current["OGN_CODE"];
            }
        }   
        
        /// <summary>
        /// Organizational unit name.
        /// </summary>
        public DatabaseColumn ogn_name
        {
            get
            {
                return Current["OGN_NAME"];
            }
        }   
        
        /// <summary>
        /// Project code.
        /// </summary>
        public DatabaseColumn pjt_code
        {
            get
            {
                return Current["PJT_CODE"];
            }
        }   
        
        /// <summary>
        /// Project name.
        /// </summary>
        public DatabaseColumn pjt_name
        {
            get
            {
                return Current["PJT_NAME"];
            }
        }   
        

        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

    }
}
