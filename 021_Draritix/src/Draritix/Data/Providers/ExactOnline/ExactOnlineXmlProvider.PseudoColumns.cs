/*
 * Builds the computed (pseudo) column definitions that the provider adds to a table's schema next
 * to the columns read from the source XML. One method assembles them in a fixed order: a
 * row-number column for every table, four division columns when the object definition is partition
 * specific, and then extra columns chosen by the table name. Each definition carries a delegate
 * that runs later for each row, reading other fields of the same row through
 * XmlUtility.GetFieldValueByName or values from the shared additional-information dictionary. The
 * caller's idCounter goes up by one per added column, so ids stay consecutive across calls that
 * share the counter.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    /// <summary>
    /// Returns a new collection on each call. A null objectDefinition produces only the row-number
    /// column, because the partition check and the table-name switch both treat null as no match.
    /// The ref idCounter is both input and output. With idCounter 10 on entry and a
    /// partition-specific "BalanceLines" table, the row number gets 10, the division columns get 11
    /// to 14, BALANCE gets 15 and the year column gets 16, and the caller gets 17 back.
    /// </summary>
    protected override XmlDatabaseColumnDefinitionCollection GetPseudoColumnDefinitions(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition objectDefinition, ref int idCounter)
    {
        // Starts empty. Every column below is appended through AddToResult in the order written,
        // and that order decides which id each column receives.
        XmlDatabaseColumnDefinitionCollection result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

        // The row-number value comes from GetRowNumber, which is bound here as a delegate and
        // passed to the first definition.
        XmlGetValueDelegate getValueDelegate = GetRowNumber;
            
        // The row-number column is always added first, so it always takes the id the caller passed
        // in.
        AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
            idCounter++,
            PSEUDO_COLUMN_ROWNUM,
            "int64",
            "int64",
            null,
            System.Xml.Schema.XmlTypeCode.Long,
            null, 
            null, 
            null,
            "{res:fenladex_row_number}",
            "{res:fenladex_xml_row_number_def}",
            false,
            false,
            getValueDelegate));

        // The property pattern is false for a null definition, so division columns are added only
        // for objects flagged as partition specific.
        if (objectDefinition is { IsPartitionSpecific: true })
        {
            // The three division columns pass method groups (GetDivisionHid,
            // GetDivisionDescription, GetDivisionCode) in the argument position where the later
            // columns pass inline lambdas. Those methods must therefore match the same per-row
            // delegate signature.
            AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                idCounter++, 
                "DIVISION_HID", 
                "int64",
                "int64", null, System.Xml.Schema.XmlTypeCode.Long, null,
                null, null,
                "{res:fenladex_eol_division_hid}", 
                "{res:fenladex_eol_division_hid_def}", 
                false, 
                false,
                GetDivisionHid));

            // 240 is passed in the same argument position where INTERFACE_URL passes 4000 and
            // DIVISION_CODE passes null.
            AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                idCounter++,
                "DIVISION_NAME",
                "string",
                "varchar2",
                null,
                System.Xml.Schema.XmlTypeCode.String,
                240,
                null,
                null,
                "{res:fenladex_eol_division_name}", 
                "{res:fenladex_eol_division_name_def}",
                false,
                false,
                GetDivisionDescription));
                
            AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                idCounter++,
                "DIVISION_CODE",
                "string",
                "varchar2",
                null,
                System.Xml.Schema.XmlTypeCode.String,
                null,
                null,
                null,
                "{res:fenladex_eol_division_code}",
                "{res:fenladex_eol_division_code_def}", 
                false, 
                false,
                GetDivisionCode));

            // INTERFACE_URL has no method of its own. The lambda returns whatever is stored under
            // "INTERFACE_URL" in the additional-information dictionary, with no type check. The
            // `?.TryGetValue(...) == true` form makes a null dictionary compare as false instead
            // of throwing, so a null dictionary or a missing key yields null.
            AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                idCounter++,
                "INTERFACE_URL",
                "string",
                "varchar2",
                null,
                System.Xml.Schema.XmlTypeCode.AnyUri,
                4000,
                null,
                null,
                "{res:fenladex_eol_interface_url}", 
                "{res:fenladex_eol_interface_url_def}",
                false, 
                false,
                (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    xmlAdditionalInformation?.TryGetValue("INTERFACE_URL", out var interfaceUrl) == true ? interfaceUrl : null));
        }
            
        // The null-conditional access lets a null object definition match no case. Any table name
        // not listed below gets only the row-number column and, when it applies, the division
        // columns.
        switch (objectDefinition?.TableName)
        {
            // Literal table names and the GL_ACCOUNT_TABLE_NAME constants fall through to the same
            // single scheme-code column.
            case "GLAccountCategories":
            case "GLAccountClassifications":
            case "GLAccountClassificationSchemes":
            case "GLAccountClassificationSchemeTranslations":
            case GL_ACCOUNT_TABLE_NAME_1:
            case GL_ACCOUNT_TABLE_NAME_2:
            case GL_ACCOUNT_TABLE_NAME_3:
            case "GLAccountClassificationsLevel1":
            case "GLAccountClassificationsLevel2":
            case "GLAccountClassificationsLevel3":
            case "GLAccountClassificationsLevel4":
            case "GLAccountClassificationsLevel5":
            case "GLAccountClassificationsLevel6":
            case "GLAccountClassificationsLevel7":
            case "GLAccountClassificationsLevel8":
                // The scheme code is read from the additional-information dictionary under
                // XML_ADDITIONAL_INFORMATION_KEY_GENERAL_LEDGER_SCHEME_CODE. The `as string` turns
                // a stored value of any other type into null instead of an exception.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    PSEUDO_COLUMN_GENERAL_LEDGER_SCHEME_CODE, 
                    "string",
                    "varchar2",
                    null,
                    System.Xml.Schema.XmlTypeCode.String,
                    null,
                    null,
                    null,
                    "{res:fenladex_general_ledger_scheme_code}", 
                    null,
                    true, 
                    false,
                    (owner, executionOptions, stepOwner, dataRow, resultMap, objectDef, xmlAdditionalInformation, tableName, alias, fieldDefinition) =>
                        xmlAdditionalInformation?.TryGetValue(XML_ADDITIONAL_INFORMATION_KEY_GENERAL_LEDGER_SCHEME_CODE, out var value) == true ? value as string : null));
                break;

            // All eight balance-line variants receive the same BALANCE and year columns.
            case "BalanceLinesCostAnalysis":
            case "BalanceLinesPerPeriodProcessed":
            case "BalanceLinesPerPeriod":
            case "BalanceLinesProcessed":
            case "BalanceLines":
            case "BalanceLinesCostAnalysisProcessed":
            case "BalanceLinesPerPeriodCostAnalysis":
            case "BalanceLinesPerPeriodCostAnalysisProcessed":
                // BALANCE is the row's debit minus its credit, with a missing side counted as
                // zero. DEBIT 100 and CREDIT 30 give 70. CREDIT 30 alone gives -30. Both missing
                // give 0, so the value is never null.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++, 
                    "BALANCE", 
                    "decimal",
                    "number", null, System.Xml.Schema.XmlTypeCode.Decimal, null, null, null,
                    "{res:fenladex_eol_balance}", 
                    null,
                    false, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var debit = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "DEBIT");
                        var credit = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "CREDIT");
                        return (debit ?? 0.0m) - (credit ?? 0.0m);
                    }));

                // The year value comes from the additional-information dictionary under
                // XML_ADDITIONAL_INFORMATION_KEY_YEAR. It is returned only when it is stored as a
                // boxed int, so a long or a string stored there yields null.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    PSEUDO_COLUMN_YEAR,
                    "int32",
                    "int32",
                    null,
                    System.Xml.Schema.XmlTypeCode.Integer,
                    null,
                    null,
                    null,
                    "{res:fenladex_previous_years_included}",
                    null,
                    true,
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                        xmlAdditionalInformation?.TryGetValue(XML_ADDITIONAL_INFORMATION_KEY_YEAR, out var value) == true && value is int i ?
                            i
                                : (int?)null));
                break;

            case "AROutstandingItems":
                // DAYS_OVERDUE counts the days from the due date to today's date at midnight. A
                // due date 12 days back gives 12, and a due date 3 days ahead gives -3. Unlike the
                // weighted columns below, the due date is read here as a non-nullable DateTime.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "DAYS_OVERDUE", 
                    "int64",
                    "number", null, System.Xml.Schema.XmlTypeCode.Long, null,
                    Draritix.Data.DotnetDataType.Int64Scale,
                    Draritix.Data.DotnetDataType.Int64Precision, 
                    "{res:fenladex_eol_days_overdue}", 
                    null,
                    false, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        // The cast to long truncates TotalDays toward zero. A due date carrying a
                        // time of day 2.5 days before today gives 2, and one 0.5 days ahead gives
                        // 0.
                        return (long)(DateTime.Today - duedate).TotalDays;
                    }
                ));

                // The weighted invoice amount is the amount times the days past due, keeping
                // fractional days because TotalDays is not rounded. INVOICEAMTDC 200 with a due
                // date 3 days ago gives 600, and a due date 2 days ahead gives -400.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "INVOICEAMTDC_WEIGHTED", 
                    "decimal",
                    "number",
                    null, 
                    System.Xml.Schema.XmlTypeCode.Decimal,
                    null, 
                    null, 
                    null,
                    "{res:fenladex_eol_weighted_invoice_amount}", 
                    null,
                    false, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime?>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        var invoiceAmount = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "INVOICEAMTDC");
                            
                        // When either input is missing the column returns null rather than a zero
                        // weight.
                        if (invoiceAmount == null || duedate == null)
                        {
                            return null;
                        }

                        var daysPastDueDate = (DateTime.Today - duedate.Value).TotalDays;

                        return invoiceAmount * (decimal)daysPastDueDate;
                    }
                ));
                    
                // The outstanding amount is weighted the same way. OUTSTANDINGAMTDC 50 with a due
                // date 10 days ago gives 500, and a missing amount or due date gives null.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "OUTSTANDINGAMTDC_WEIGHTED", 
                    "decimal",
                    "number",
                    null, 
                    System.Xml.Schema.XmlTypeCode.Decimal,
                    null, 
                    null,
                    null, 
                    "{res:fenladex_eol_weighted_outstanding_amount}", 
                    null,
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime?>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        var outstandingAmount = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "OUTSTANDINGAMTDC");

                        if (outstandingAmount == null || duedate == null)
                        {
                            return null;
                        }

                        var daysPastDueDate = (DateTime.Today - duedate.Value).TotalDays;

                        return outstandingAmount * (decimal)daysPastDueDate;
                    }));
                break;

            // Payable items get the same three columns with the same formulas as
            // AROutstandingItems. The only difference is the first boolean argument: it is true
            // here for DAYS_OVERDUE and INVOICEAMTDC_WEIGHTED, where the receivable case passes
            // false.
            case "APOutstandingItems":
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "DAYS_OVERDUE", 
                    "int64",
                    "number", null, System.Xml.Schema.XmlTypeCode.Long, null,
                    Draritix.Data.DotnetDataType.Int64Scale,
                    Draritix.Data.DotnetDataType.Int64Precision, "{res:fenladex_eol_days_overdue}", null,
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        // Truncated toward zero by the long cast, exactly as in the receivable
                        // case.
                        return (long)(DateTime.Today - duedate).TotalDays;
                    }));

                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "INVOICEAMTDC_WEIGHTED", 
                    "decimal",
                    "number",
                    null, 
                    System.Xml.Schema.XmlTypeCode.Decimal, 
                    null,
                    null, 
                    null,
                    "{res:fenladex_eol_weighted_invoice_amount}", 
                    null,
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime?>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        var invoiceAmount = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "INVOICEAMTDC");
                            
                        if (invoiceAmount == null || duedate == null)
                        {
                            return null;
                        }

                        // Fractional days are kept, so a due date 1.5 days back weights the amount
                        // by 1.5.
                        var daysPastDueDate = (DateTime.Today - duedate.Value).TotalDays;

                        return invoiceAmount * (decimal)daysPastDueDate;
                    }));
                    
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "OUTSTANDINGAMTDC_WEIGHTED", 
                    "decimal",
                    "number",
                    null, 
                    System.Xml.Schema.XmlTypeCode.Decimal,
                    null, 
                    null, 
                    null,
                    "{res:fenladex_eol_weighted_outstanding_amount}", 
                    null, 
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var duedate = XmlUtility.GetFieldValueByName<DateTime?>(owner, _executionOptions, dataRow, resultMap, "DUEDATE");
                        var outstandingAmount = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "OUTSTANDINGAMTDC");

                        if (outstandingAmount == null || duedate == null)
                        {
                            return null;
                        }

                        var daysPastDueDate = (DateTime.Today - duedate.Value).TotalDays;

                        return outstandingAmount * (decimal)daysPastDueDate;
                    }));
                break;

            // Stock positions get a projected quantity and a planning change, both built from the
            // row's planning fields.
            case "StockPositions":

                // The projected quantity is the current quantity plus planned in minus planned
                // out, with each missing value counted as zero. CURRENTQUANTITY 10, PLANNING_IN 5
                // and PLANNING_OUT 3 give 12. With no current quantity the result is 2.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "PROJECTEDQUANTITY", 
                    "decimal",
                    "number",
                    null,
                    System.Xml.Schema.XmlTypeCode.Decimal,
                    null, 
                    (short)0, 
                    (short)15, 
                    "{res:fenladex_eol_projected_quantity}",
                    null,
                    false,
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var currentquantity = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "CURRENTQUANTITY");
                        var planningin = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "PLANNING_IN");
                        var planningout = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "PLANNING_OUT");

                        return (currentquantity ?? 0.0m) + (planningin ?? 0.0m) - (planningout ?? 0.0m);
                    }));

                // PLANNING_CHANGE is the same sum without the current quantity, so it always
                // equals PROJECTEDQUANTITY minus CURRENTQUANTITY, with a missing current quantity
                // treated as zero. PLANNING_IN 5 and PLANNING_OUT 3 give 2.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++, 
                    "PLANNING_CHANGE", 
                    "decimal",
                    "number", null, System.Xml.Schema.XmlTypeCode.Decimal, null,
                    (short)0, (short)15,
                    "{res:fenladex_eol_planning_change}",
                    null,
                    false, false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var planningin = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "PLANNING_IN");
                        var planningout = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "PLANNING_OUT");

                        return (planningin ?? 0.0m) - (planningout ?? 0.0m);
                    }));
                break;
                
            // Time transactions get three derived columns: a total value, a translated project
            // type, and a composed label.
            case "TimeTransactions":

                // The total is quantity times price, with each missing value counted as zero. A
                // row without PRICE_VALUE therefore yields 0 rather than null. QUANTITY 4 and
                // PRICE_VALUE 25 give 100.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "PRICE_TOTAL_VALUE", 
                    "decimal",
                    "number",
                    null, 
                    System.Xml.Schema.XmlTypeCode.Decimal,
                    null, 
                    (short)0, 
                    (short)15, 
                    "{res:fenladex_eol_total_value}",
                    null,
                    false,
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var quantity = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "QUANTITY");
                        var priceValue = XmlUtility.GetFieldValueByName<decimal?>(owner, _executionOptions, dataRow, resultMap, "PRICE_VALUE");

                        return (quantity ?? 0.0m) * (priceValue ?? 0.0m);
                    }));
                    
                // The description is a translation looked up by a resource key built from the
                // row's PROJECT_TYPE_ATTR. A null or empty attribute returns null without any
                // lookup.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++, 
                    "PROJECT_TYPE_DESCRIPTION",
                    "string",
                    "varchar2", 
                    null, 
                    System.Xml.Schema.XmlTypeCode.Text, 
                    null, 
                    null, 
                    null,
                    "{res:fenladex_eol_project_type_description}", 
                    null,
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var projectTypeAttribute = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "PROJECT_TYPE_ATTR");

                        if (string.IsNullOrEmpty(projectTypeAttribute))
                        {
                            return null;
                        }

                        // The attribute text is placed between the fixed key prefix and the
                        // closing brace, so each distinct attribute value maps to its own resource
                        // key.
                        return Draritix.Basics.Helpers.Translations.GetTranslation(owner, _executionOptions, "{res:fenladex_eol_project_type_" + projectTypeAttribute + "}");
                    }));

                // The label is NUMBER_ATTR, then " - ", then DATE, PROJECT_CODE_ATTR,
                // EMPLOYEE_EMPLOYEEHID_ATTR and NOTE passed to StringifyFormat.JoinNull with ", "
                // as separator. All five are read as strings, so DATE appears in whatever text
                // form the string read returns.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "LABEL",
                    "string",
                    "varchar2",
                    null,
                    System.Xml.Schema.XmlTypeCode.Text,
                    null,
                    null,
                    null,
                    "{res:fenladex_eol_label}",
                    null,
                    false, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var numberAttribute = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "NUMBER_ATTR");
                        var date = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "DATE");
                        var projecqtCodeAttribute = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "PROJECT_CODE_ATTR");
                        var employeeEmployeeHidAttribute = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "EMPLOYEE_EMPLOYEEHID_ATTR");
                        var note = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "NOTE");

                        // A null NUMBER_ATTR concatenates as an empty string, so the label then
                        // starts with " - ".
                        return numberAttribute + " - " + Draritix.Basics.StringifyFormat.JoinNull(", ", date, projecqtCodeAttribute, employeeEmployeeHidAttribute, note);
                    }));
                    
                break;

            case "Items":
                // The column holds the length in bytes of IMAGE_BINARYDATA. It is null when the
                // row has no image data and 0 for an empty array.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "image_binarydata_size",
                    "int64",
                    "number", null,
                    System.Xml.Schema.XmlTypeCode.Long, null, 
                    (short)0, 
                    (short)15, 
                    "{res:fenladex_image_size_bytes}", 
                    null, 
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var imageBinaryData = XmlUtility.GetFieldValueByName<byte[]>(owner, _executionOptions, dataRow, resultMap, "IMAGE_BINARYDATA");

                        if (imageBinaryData == null)
                        {
                            return null;
                        }

                        return imageBinaryData.Length;
                    }));
                break;

            // Two columns expose textual id attributes of the row as Guid values.
            case "BillOfMaterialItemDetails":
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "billofmaterialitemdetails_billofmaterial_item_id_attr_guid",
                    "guid",
                    "guid", null,
                    System.Xml.Schema.XmlTypeCode.String, null, 
                    null, 
                    null,
                    null, 
                    null, 
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        // Only null short-circuits. An empty or non-GUID string reaches the Guid
                        // constructor, which throws FormatException for text that is not a
                        // recognised GUID form.
                        var available = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "BILLOFMATERIALITEMDETAILS_BILLOFMATERIAL_ITEM_ID_ATTR");

                        if (available == null)
                        {
                            return null;
                        }

                        return new Guid(available);
                    }));

                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,
                    "item_id_attr_guid",
                    "guid",
                    "guid", null,
                    System.Xml.Schema.XmlTypeCode.String, null, 
                    null, 
                    null,
                    null, 
                    null, 
                    true, 
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        var available = XmlUtility.GetFieldValueByName<string>(owner, _executionOptions, dataRow, resultMap, "ITEM_ID_ATTR");

                        if (available == null)
                        {
                            return null;
                        }

                        // Calling ToString on a string returns the same string, so this conversion
                        // matches the one used for the first Guid column.
                        return new Guid(available.ToString());
                    }));
                break;
                    
            case "MatchSetLines":

                // pseudo_id groups lines by their grandparent XML element. Every line under the
                // same grandparent gets the same number, and each new grandparent gets the next
                // number from a counter. The counter and the element-to-id cache both live in the
                // additional-information dictionary, so numbering carries on across all rows that
                // share that dictionary.
                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions,
                    idCounter++,"pseudo_id", 
                    "int64",
                    "number",
                    null ,
                    System.Xml.Schema.XmlTypeCode.Long,
                    null, 
                    (short)0, 
                    (short)15, 
                    "{res:fenladex_artificial_id}",
                    @"Artificial ID to correlate match set lines that together form one match set. An identical pseudo ID value means that the lines belong to one match set.",
                    false,
                    false,
                    (owner, _executionOptions, stepOwner, x, objectDef, tableName, xmlAdditionalInformation, dataRow, resultMap, fieldDefinition) =>
                    {
                        // The cache is created on first use and stored back in the dictionary so
                        // later rows find it.
                        var cacheKey = "MATCH_SET_LINES_PSEUDO_CACHE";

                        Dictionary<XmlElement, long>? cache =
                            null;

                        if (xmlAdditionalInformation != null)
                        {
                            if (xmlAdditionalInformation.TryGetValue(cacheKey, out var oCache))
                            {
                                // The `as` cast yields null for an entry of another type, and the
                                // next step then replaces that entry with a new empty cache.
                                cache = oCache as Dictionary<XmlElement, long>;
                            }

                            if (cache == null)
                            {
                                cache = new Dictionary<XmlElement, long>();
                                xmlAdditionalInformation[cacheKey] = cache;
                            }
                        }

                        // The node two levels above the current element is treated as the match
                        // set. If x or either parent is null, the column value is null.
                        var pseudoProviderElement = (XmlElement?)x?.ParentNode?.ParentNode;

                        if (pseudoProviderElement != null)
                        {
                            long result;

                            // A line whose grandparent already has an id reuses that id without
                            // moving the counter.
                            if (cache != null && cache.TryGetValue(pseudoProviderElement, out var value))
                            {
                                result = value;

                            }
                            else
                            {
                                var key = "MATCH_SET_LINES_PSEUDO_ID";

                                // The stored counter is incremented to give the next id, and an
                                // absent counter starts at 1. The first match set gets 1; the
                                // second distinct one reads the stored 1 and gets 2; the third
                                // gets 3. A counter stored as anything other than long restarts
                                // numbering at 1.
                                long id =
                                    xmlAdditionalInformation != null && xmlAdditionalInformation.TryGetValue(key, out var oKey) && (oKey is long lKey)
                                        ? ++lKey
                                        : 1L;

                                if (xmlAdditionalInformation != null)
                                {
                                    // The new id is written back so the next unseen match set
                                    // continues from it.
                                    xmlAdditionalInformation[key] = id;
                                }

                                // Without a dictionary, neither the counter nor the cache survives
                                // between rows, so every line with a grandparent gets 1.
                                if (cache != null)
                                {
                                    cache[pseudoProviderElement] = id;
                                }

                                result = id;
                            }

                            return result;
                        }

                        return null;
                    }));
                break;
        }

        // The returned collection holds the row-number column first, then any division columns,
        // then the table-specific columns, in the order their ids were assigned.
        return result;
    }
}
