/*
 * Registers seven sales tables with an OData-backed provider and describes each column of each
 * table. A single method handles the tables one after another. For each table it sets the table
 * name, the entity collection path and the shared $metadata path. It then calls AddODataEntity to
 * get a table definition and calls AddField once per column against that definition. The local
 * objectDefinition is the only state carried between calls, and it is overwritten at the start of
 * every table, so each AddField must come after its own table's AddODataEntity and before the next
 * one. Nothing is computed here; all behaviour sits in the positional arguments handed to the
 * provider.
 */
using System.Reflection;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    /// <summary>
    /// Provides columns directly exposed by Exact Online API.
    /// 
    /// This file is generated.
    /// </summary>
    internal static partial class ExactOnlineRestMetadataColumns
    {
        /// <summary>
        /// The method makes no decisions of its own. It forwards owner, executionOptions and
        /// sqlExecutionStep to every provider call, and dataContainerMetadata and catalogName to
        /// AddODataEntity only. Nothing here checks arguments or catches exceptions. If any
        /// provider call throws, the method stops there, and the tables and columns later in the
        /// body are not added by that call. The tables are registered in this order: OrderCharges,
        /// SalesChannels, SalesPriceListLinkedAccounts, SalesPriceListPeriods,
        /// SalesPriceListVolumeDiscounts, SalesPriceLists, ShippingMethods.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void RegisterDataContainerMetadataColumnsGeneratedSales(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExactOnlineRestProvider provider,
            DataContainerMetadata dataContainerMetadata, 
            string catalogName)
        {
            // The table name is the identifier that changes from block to block. It is passed to
            // AddODataEntity, and the same text is the last segment of the collection path on the
            // next line. Renaming a table means changing both strings together, or the name and
            // the requested path will no longer match.
            var metadataTableName = "OrderCharges";
            // The path keeps a literal {division} token. This method never fills it in, so the
            // string reaches AddODataEntity with the braces intact. Every later table uses the
            // same /api/v1/{division}/sales/ prefix followed by its own table name.
            var odataEntityCollectionPath = "/api/v1/{division}/sales/OrderCharges";
            // All seven tables use this same metadata document path. Each block assigns it again
            // with an identical value. As a result, each block states all three strings in full
            // just before its AddODataEntity call, and a block can be moved or copied without
            // depending on the one before it.
            var odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // The arguments are passed in this order: the three shared context objects, the
            // container metadata and catalog name, the string "Sales", the table name, the string
            // "table", a {res:...} placeholder string passed through as text, and the two paths.
            // Next come "ID", which every block also declares as a guid column with the seventh
            // AddField argument set to false, and ODataFieldSelectionMethod.Required. The
            // remaining arguments, including the numbers 10, 3600, 300 and 300 and the run of
            // booleans, are the same in all seven calls. A change meant for every table has to be
            // repeated at each call.
            var objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_order_charges}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            // Each AddField call passes these arguments in order: the three context objects, the
            // current definition, the column name, and a type name. The type names used here are
            // boolean, double, string, datetime, guid, int32 and int16. After that come a flag,
            // eight nulls, a sixteenth flag, a seventeenth slot, a description slot, eight more
            // nulls and a final flag. In this table every column passes null as its description
            // and false as the final argument.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Active", "boolean", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Amount", "double", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Code", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Description", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // Division passes false in the sixteenth position, while every other column of this
            // table passes true. The same holds for Division in all seven tables. The only other
            // column anywhere in the method with false there is Discount in the volume discount
            // table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "GLAccount", "guid", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "GLAccountCode", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "GLAccountDescription", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // ID is the one column in this table whose seventh argument is false. Its name matches
            // the "ID" string given to AddODataEntity above. Renaming it here without changing
            // that call would leave the two names out of step.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATCode", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATDescription", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // This is the last column of OrderCharges. The reassignments that follow switch
            // objectDefinition to a new table. Any AddField placed after them, even if meant for
            // OrderCharges, would attach to SalesChannels instead.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATPercentage", "double", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);


            // The second table starts here. The three locals are overwritten in place, so the
            // OrderCharges definition is no longer reachable from this method after the
            // AddODataEntity call below.
            metadataTableName = "SalesChannels";
            odataEntityCollectionPath = "/api/v1/{division}/sales/SalesChannels";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // This call is identical to the OrderCharges call except for the table name, the
            // {res:...} string and the collection path. The definition it returns replaces the
            // previous one in objectDefinition.
            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_sales_channels}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            // Active passes false as its seventh argument here, whereas Active in OrderCharges and
            // ShippingMethods passes true. Columns with the same name are set up separately per
            // table and do not share settings, so a change to one does not carry over to the
            // others.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Active", "boolean", false, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Code", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Description", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // Notes is the one column SalesChannels declares that OrderCharges lacks. Like every
            // column of these first two tables, it passes a null description and false as the
            // final argument.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Notes", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);


            // From this table on, AddField calls carry a description string in the eighteenth
            // position. The final flag also starts to vary between columns instead of being false
            // throughout.
            metadataTableName = "SalesPriceListLinkedAccounts";
            odataEntityCollectionPath = "/api/v1/{division}/sales/SalesPriceListLinkedAccounts";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_sales_price_list_linked_accounts}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            // Code passes true as the final argument. In this table only Code, Name and PriceList
            // do so. The Created, Creator, Modified, Modifier, name, Division and ID columns pass
            // false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Code", "string", true, null, null, null, null, null, null, null, null, true, null, "Customer account code.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Creation date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of creator.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of creator.", null, null, null, null, null, null, null, null, false);
            // Division keeps the same sixteenth-position false as in every table, now with the
            // description "Division code.", which recurs wherever a description is given for this
            // column.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, "Division code.", null, null, null, null, null, null, null, null, false);
            // The description calls ID the primary key and a customer account ID, but the code
            // gives this column no settings beyond those of the other key columns: guid, seventh
            // argument false, final argument false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, "Primary key. Customer account ID.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Last modified date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Name", "string", true, null, null, null, null, null, null, null, null, true, null, "Customer account name.", null, null, null, null, null, null, null, null, true);
            // PriceList passes true as its seventh argument here. The PriceList column of
            // SalesPriceListPeriods passes false. The two declarations are independent even though
            // they share the name, type and description.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "PriceList", "guid", true, null, null, null, null, null, null, null, null, true, null, "Price list ID.", null, null, null, null, null, null, null, null, true);


            // The fourth table, SalesPriceListPeriods, reuses the same collection prefix and
            // metadata path as the others.
            metadataTableName = "SalesPriceListPeriods";
            odataEntityCollectionPath = "/api/v1/{division}/sales/SalesPriceListPeriods";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // The AddODataEntity arguments match the other tables apart from the name, the
            // {res:...} string and the path.
            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_sales_price_list_periods}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Creation date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of creator.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of creator.", null, null, null, null, null, null, null, null, false);
            // Currency has the same description text as the Currency column of SalesPriceLists.
            // Both pass true as the final argument, so editing one description does not update the
            // other.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Currency", "string", true, null, null, null, null, null, null, null, null, true, null, "All prices in the price list are stored in this currency.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, "Division code.", null, null, null, null, null, null, null, null, false);
            // EndDate and StartDate are both plain datetime columns with the final flag true.
            // Nothing in this method relates one to the other or checks their order.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "EndDate", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Date when the price list should become inactive.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, "Primary key. Price list period ID.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Last modified date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of modifier.", null, null, null, null, null, null, null, null, false);
            // PriceList passes false as its seventh argument in this table, one of four columns
            // here that do, together with ID, Type and nothing else of the audit set.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "PriceList", "guid", false, null, null, null, null, null, null, null, null, true, null, "Price list ID.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "StartDate", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Date for the price list start activate.", null, null, null, null, null, null, null, null, true);
            // Type is declared as int16. Its description lists the codes 1 for basic and 2 for
            // special offer, but no mapping from numbers to labels is made here. A value of 2 is
            // registered and stored only as the number 2.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Type", "int16", false, null, null, null, null, null, null, null, null, true, null, "Indicate the type of price list : 1-Basic, 2-Special offer.", null, null, null, null, null, null, null, null, true);


            // The fifth table, SalesPriceListVolumeDiscounts, has the most columns in this method,
            // with twenty-seven AddField calls in alphabetical order.
            metadataTableName = "SalesPriceListVolumeDiscounts";
            odataEntityCollectionPath = "/api/v1/{division}/sales/SalesPriceListVolumeDiscounts";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // The AddODataEntity call keeps the same positional arguments as the other tables.
            // Only the table name, the {res:...} string and the collection path differ.
            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_sales_price_list_volume_discounts}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            // BasePrice is a guid. According to its description, it holds null when the standard
            // sales price is used and an ID when a set sales price is used. The code passes true
            // as the seventh argument and does not enforce that rule.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "BasePrice", "guid", true, null, null, null, null, null, null, null, null, true, null, "ID of the base price. If base price = use the standard sales price, it shows null. If base price = set sales price, it shows ID of the sales price within this volume discount.", null, null, null, null, null, null, null, null, true);
            // BasePriceAmount passes false as its seventh argument, unlike BasePrice above. The
            // description text explains what the amount shows in each base price case.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "BasePriceAmount", "double", false, null, null, null, null, null, null, null, null, true, null, "Amount of the base price. If base price = use the standard sales price, it shows the latest item sales price. If base price = set sales price, it shows the base price which defined in price list.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Creation date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of creator.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of creator.", null, null, null, null, null, null, null, null, false);
            // Discount is the only column in the whole method besides the Division columns that
            // passes false in the sixteenth position, and it also passes true as the final
            // argument.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Discount", "double", true, null, null, null, null, null, null, null, null, false, null, "Discount.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, "Division code.", null, null, null, null, null, null, null, null, false);
            // EntryMethod is declared int32, whereas the other coded columns, Type and Entity, are
            // int16. Its description gives a formula that is not computed here: with entry method
            // 1, Discount 0.25 and BasePriceAmount 80, the discounted price is (1 - 0.25) * 80 =
            // 60. With entry method 2 the description gives NewPrice directly.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "EntryMethod", "int32", false, null, null, null, null, null, null, null, null, true, null, "Indicates whether discount or the new price is leading : 1-Discount, 2-New price. Scenario 1. When entry method is Discount and use base price, Discounted price = (1 - SalesPriceListDetails.Discount) * SalesPriceListDetails.BasePriceAmount 2. When entry method is Discount and use Item's standard sales price, Discounted price = (1 - SalesPriceListDetails.Discount) * SalesItemPrices.Price 3. When entry method is New price, Discounted price = SalesPriceListDetails.NewPrice.", null, null, null, null, null, null, null, null, true);
            // ID here has the short description "Primary key." and the same seventh-argument false
            // as every other ID column.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, "Primary key.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Item", "guid", true, null, null, null, null, null, null, null, null, true, null, "Item ID.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ItemCode", "string", true, null, null, null, null, null, null, null, null, true, null, "Item code.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ItemDescription", "string", true, null, null, null, null, null, null, null, null, true, null, "Description of the item.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ItemGroup", "guid", true, null, null, null, null, null, null, null, null, true, null, "Item group ID.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ItemGroupCode", "string", true, null, null, null, null, null, null, null, null, true, null, "Item group code.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ItemGroupDescription", "string", true, null, null, null, null, null, null, null, null, true, null, "Item group description.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Last modified date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of modifier.", null, null, null, null, null, null, null, null, false);
            // NewPrice is the value the EntryMethod description names for the new price case. It
            // is a double with the final flag true, and no check ties it to EntryMethod.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "NewPrice", "double", true, null, null, null, null, null, null, null, null, true, null, "New price after discount.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "NumberOfItemsPerUnit", "double", true, null, null, null, null, null, null, null, null, true, null, "Number of the item per unit.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "PriceListCode", "string", true, null, null, null, null, null, null, null, null, true, null, "Code of the PriceList.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "PriceListDescription", "string", true, null, null, null, null, null, null, null, null, true, null, "Description of the PriceList.", null, null, null, null, null, null, null, null, false);
            // PriceListPeriod and Quantity on the next line both pass false as the seventh
            // argument. Together with ID, BasePriceAmount and EntryMethod, that makes five columns
            // in this table with false there.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "PriceListPeriod", "guid", false, null, null, null, null, null, null, null, null, true, null, "Price list period ID.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Quantity", "double", false, null, null, null, null, null, null, null, null, true, null, "Quantity.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "SalesUnit", "string", true, null, null, null, null, null, null, null, null, true, null, "Default sales unit of the item.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Unit", "string", true, null, null, null, null, null, null, null, null, true, null, "Unit.", null, null, null, null, null, null, null, null, true);
            // UnitDescription is the one column in this table without a description. It falls back
            // to the full argument list with null in the description slot and false as the final
            // argument.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "UnitDescription", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);


            // The sixth table, SalesPriceLists, carries both Type and Entity as int16 coded
            // columns.
            metadataTableName = "SalesPriceLists";
            odataEntityCollectionPath = "/api/v1/{division}/sales/SalesPriceLists";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // The definition returned here is the target of the fourteen AddField calls that
            // follow, up to the ShippingMethods reassignment.
            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_sales_price_lists}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Code", "string", true, null, null, null, null, null, null, null, null, true, null, "Price list code.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Creation date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of creator.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of creator.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Currency", "string", true, null, null, null, null, null, null, null, null, true, null, "All prices in the price list are stored in this currency.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Description", "string", true, null, null, null, null, null, null, null, null, true, null, "Price list description.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, "Division code.", null, null, null, null, null, null, null, null, false);
            // Entity is an int16. Its description lists 1 for item and 2 for item group, but the
            // code stores only the number and adds no lookup or range check.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Entity", "int16", true, null, null, null, null, null, null, null, null, true, null, "Indicates the entity (1 - Item, 2 - Item group) on which this price list is based.", null, null, null, null, null, null, null, null, true);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, "Primary key. Price list ID.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Last modified date.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, null, "Name of modifier.", null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Notes", "string", true, null, null, null, null, null, null, null, null, true, null, "Explanation or extra information can be stored in the notes.", null, null, null, null, null, null, null, null, true);
            // Type here passes no description and false as its final argument. The Type column of
            // SalesPriceListPeriods passes a description and true. The two are separate
            // declarations that can differ.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Type", "int16", false, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);


            // The last table, ShippingMethods, begins. Most of its AddField calls are shorter than
            // the calls in the other tables.
            metadataTableName = "ShippingMethods";
            odataEntityCollectionPath = "/api/v1/{division}/sales/ShippingMethods";
            odataMetadataPath = "/api/v1/{division}/sales/$metadata";

            // Apart from the table name, the {res:...} string and the path, the arguments match
            // the six earlier AddODataEntity calls.
            objectDefinition = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", metadataTableName, "table", "{res:fenladex_eol_shipping_methods}", odataEntityCollectionPath, odataMetadataPath, null, true, "ID", Draritix.Data.Providers.OData.ODataFieldSelectionMethod.Required, null, 10, 3600, 300, 300, null, null, null, null, null, true, false, false, false, null, null, null, null, true, true, true);

            // This call stops after the description. The arguments it omits take whatever AddField
            // declares for them, through default values or a shorter overload. Changing those
            // declared values would change this call and the other short calls in this table.
            // Amount, Division and the three VAT columns still pass the full list with a final
            // false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Active", "boolean", true, null, null, null, null, null, null, null, null, true, null, "Active.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Amount", "double", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // Code passes false as its seventh argument in this table only. Every other Code
            // column in the method passes true there.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Code", "string", false, null, null, null, null, null, null, null, null, true, null, "Code of the shipping method.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Created", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Creation date.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Creator", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of creator.");
            // CreatorFullName passes 240 in the seventeenth position, and ModifierFullName below
            // does the same. These are the only calls in the method with a non-null value in that
            // slot; every other call passes null there.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "CreatorFullName", "string", true, null, null, null, null, null, null, null, null, true, 240, "Name of creator.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Description", "string", true, null, null, null, null, null, null, null, null, true, null, "Description of shipping method.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Division", "int32", true, null, null, null, null, null, null, null, null, false, null, "Division code.", null, null, null, null, null, null, null, null, false);
            // ID here uses the short form, so only its seventh argument false and its description
            // are stated explicitly.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ID", "guid", false, null, null, null, null, null, null, null, null, true, null, "Primary key.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modified", "datetime", true, null, null, null, null, null, null, null, null, true, null, "Last modified date.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Modifier", "guid", true, null, null, null, null, null, null, null, null, true, null, "User ID of modifier.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ModifierFullName", "string", true, null, null, null, null, null, null, null, null, true, 240, "Name of modifier.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "Notes", "string", true, null, null, null, null, null, null, null, null, true, null, "Notes.");
            // ShippingRatesURL and TrackingURL are declared as plain string columns. No format
            // check or URL handling happens in this method.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "ShippingRatesURL", "string", true, null, null, null, null, null, null, null, null, true, null, "Shipping method rates URL.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "TrackingURL", "string", true, null, null, null, null, null, null, null, null, true, null, "Tracking URL.");
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATCode", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATCodeDescription", "string", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
            // This is the last column of the last table. The final objectDefinition goes out of
            // scope when the method returns, and the method returns nothing to its caller.
            provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, "VATPercentage", "double", true, null, null, null, null, null, null, null, null, true, null, null, null, null, null, null, null, null, null, null, false);
        }
    }
}
