using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swift;
using Draritix.Data.Providers.Postman;
using Draritix.Data.Providers.XmlAuditFile;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The file providers, registered and instantiated by name as the program does with the providers it is handed. Opening
/// a data container and a select of its rows are refused without a licence (itgenlic545, itgenlic307; as a SELECT is, see
/// the SQL tests), so the tests begin behind those checks: they hand the provider the connection string values, the
/// active state and the steps after opening that its open gives, and read the files as its select does.
/// </summary>
[TestClass]
public class FileProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(FileProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(FileProviderTests));

    private const string Mt940 =
        ":940:\r\n" +
        ":20:940S170725\r\n" +
        ":25:NL12RABO0123456789 EUR\r\n" +
        ":28C:00001\r\n" +
        ":60F:C170724EUR1000,00\r\n" +
        ":61:170725C25,50N541NONREF\r\n" +
        ":86:/EREF/E2E-1/REMI/Invoice 42\r\n" +
        ":61:1707250726RD10,00NMSCREF-2//BANK-9\r\n" +
        ":86:/REMI/Rent July\r\n" +
        " part two\r\n" +
        ":62F:C170725EUR1015,50\r\n";

    /// <summary>
    /// The SWIFT MT940 provider with its read of the files of its directories, which a select reaches after its licence
    /// check.
    /// </summary>
    private sealed class Mt940Provider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : SwiftMt940RaboProvider(owner, executionOptions, sqlExecutionStep)
    {
        public PartitionData[] Read(ObjectDefinition objectDefinition) => FetchData(owner, executionOptions, null, objectDefinition, new QueryObject(), null);
    }

    /// <summary>
    /// Registers the provider by name and instantiates it as the program does, and gives it what its open gives after the
    /// licence check.
    /// </summary>
    internal static IConnectionDataProvider OpenBehindLicenceCheck(string name, Type type, Dictionary<string, object> settings)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { [name] = type }));

        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, name);

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        foreach (KeyValuePair<string, object> setting in settings)
        {
            attributes.AddOrReplace(owner, executionOptions, setting.Key, setting.Value, nameof(FileProviderTests), nameof(FileProviderTests), false);
        }

        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        ((GenericProvider)provider).OnAfterOpen(owner, executionOptions, null, "log on");

        return provider;
    }

    /// <summary>
    /// The rows of the table read from the files of one folder, each as its values by column name.
    /// </summary>
    private static List<Dictionary<string, object>> ReadMt940(string tableName, params string[] files)
    {
        string folder = Directory.CreateTempSubdirectory("draritix-mt940").FullName;

        try
        {
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, $"statement{i}.swi"), files[i]);
            }

            var provider = (Mt940Provider)OpenBehindLicenceCheck("SwiftMt940Rabo", typeof(Mt940Provider), new Dictionary<string, object> { ["directories"] = folder, ["extension"] = "*.swi" });

            ObjectDefinition objectDefinition = provider.GetObjectMetadata(owner, executionOptions, null, tableName, true).Item2.Values.Single();
            IReadOnlyList<DatabaseColumn> columns = objectDefinition.GetFields(owner, executionOptions, null).Fields;

            return provider.Read(objectDefinition)
                .SelectMany(c => c.Data.ToBlockingEnumerable())
                .Select(row => columns.Select((column, position) => (column.Name, Value: row[position])).ToDictionary(c => c.Name, c => c.Value))
                .ToList();
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// The statement lines of an MT940 file are served with the values of their statement and of their :86: tags.
    /// </summary>
    [TestMethod]
    public void Mt940FileServesItsStatementLines()
    {
        List<Dictionary<string, object>> lines = ReadMt940("BankStatementLines", Mt940);

        Assert.AreEqual(2, lines.Count);
        Assert.AreEqual("NL12RABO0123456789", lines[0]["StatementAccountIdentification"]);
        Assert.AreEqual(25.50m, lines[0]["Amount"]);
        Assert.AreEqual("C", lines[0]["DebitCredit"]);
        Assert.AreEqual("E2E-1", lines[0]["EndToEndReference"]);
        Assert.AreEqual("Invoice 42", lines[0]["RemittanceInformation"]);
    }

    /// <summary>
    /// A :61: line reads its optional entry date and reversal mark, and the text lines after an :86: line belong to it.
    /// </summary>
    [TestMethod]
    public void Mt940LineReadsReversalEntryDateAndContinuedInformation()
    {
        Dictionary<string, object> line = ReadMt940("BankStatementLines", Mt940)[1];

        Assert.AreEqual(726, line["EntryDateMmDd"]);
        Assert.AreEqual(true, line["ReverseDebitCredit"]);
        Assert.AreEqual("D", line["DebitCredit"]);
        Assert.AreEqual(10.00m, line["Amount"]);
        Assert.AreEqual("REF-2", line["ReferenceAccountOwner"]);
        Assert.AreEqual("//BANK-9", line["AccountServicingInstitutionsReference"]);
        Assert.AreEqual("/REMI/Rent July part two", line["InformationToAccountOwner"]);
    }

    /// <summary>
    /// Each :20: line starts a statement with its balances; a statement number 0 is no number.
    /// </summary>
    [TestMethod]
    public void Mt940StatementsStartAtEachTransactionReference()
    {
        List<Dictionary<string, object>> statements = ReadMt940("BankStatements",
            Mt940 + ":20:940S170726\r\n:25:NL12RABO0123456789 EUR\r\n:28C:0\r\n:60F:C170725EUR1015,50\r\n:62F:D170726EUR5,00\r\n");

        Assert.AreEqual(2, statements.Count);
        Assert.AreEqual(new DateTime(2017, 7, 25), statements[0]["TransactionReferenceNumberEntryDate"]);
        Assert.AreEqual(1, statements[0]["StatementNumber"]);
        Assert.AreEqual(1000.00m, statements[0]["OpeningBalanceAmount"]);
        Assert.AreEqual(1015.50m, statements[0]["ClosingBalanceAmount"]);
        Assert.IsNull(statements[1]["StatementNumber"]);
        Assert.AreEqual("D", statements[1]["ClosingBalanceDebitCredit"]);
    }

    /// <summary>
    /// A transmission's header blocks and its closing "-}" before the last line break are passed over, and the
    /// intermediate balances of a statement split over pages are read as its balances.
    /// </summary>
    [TestMethod]
    public void Mt940TransmissionWithIntermediateBalancesIsRead()
    {
        Dictionary<string, object> statement = ReadMt940("BankStatements",
            "{1:F01RABONL2UXXXX0000000000}\r\n{2:I940RABONL2UXXXXN}\r\n{4:\r\n:20:940S170725\r\n:25:NL12RABO0123456789 EUR\r\n" +
            ":28C:00002\r\n:60M:C170724EUR1000,00\r\n:62M:C170725EUR1015,50\r\n-}\r\n").Single();

        Assert.AreEqual(1000.00m, statement["OpeningBalanceAmount"]);
        Assert.AreEqual(1015.50m, statement["ClosingBalanceAmount"]);
    }

    /// <summary>
    /// A malformed line fails the read with its error and the line it stands on; a record before the first :20: has no
    /// statement.
    /// </summary>
    [TestMethod]
    public void MalformedMt940LineIsRefused()
    {
        var unknown = Assert.ThrowsExactly<ValidationException>(() => ReadMt940("BankStatements", ":20:940S170725\r\n:99:nothing\r\n"));
        Assert.AreEqual("itgensmo018", unknown.MessageCode);
        StringAssert.StartsWith((string)unknown.Data["draritix-exception-natural-key"], "1 - :99:nothing - ");

        var tooShort = Assert.ThrowsExactly<ValidationException>(() => ReadMt940("BankStatements", ":20:940S170725\r\n:61:170725C1\r\n"));
        Assert.AreEqual("itgensmo014", tooShort.MessageCode);

        var noStatement = Assert.ThrowsExactly<DraritixSqlException>(() => ReadMt940("BankStatements", ":25:NL12RABO0123456789 EUR\r\n"));
        Assert.AreEqual("itgensmo026", noStatement.MessageCode);
    }
}

/// <summary>
/// The XML audit file provider of point of sale systems (XAA 3.1): its tables are the elements of the audit files in its
/// directories, with the columns that its schema gives; a select reads them after its licence check.
/// </summary>
[TestClass]
public class XmlAuditFileProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(XmlAuditFileProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(XmlAuditFileProviderTests));

    private const string AuditFile =
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
        "<auditfile xmlns=\"http://www.auditfiles.nl/XAA/3.1\">\n" +
        "  <header><fiscalYear>2017</fiscalYear><startDate>2017-01-01</startDate><curCode>EUR</curCode></header>\n" +
        "  <company><companyIdent>12345678</companyIdent><companyName>Bakery</companyName>\n" +
        "    <articles><article><artID>A1</artID><artDesc>Bread</artDesc></article><article><artID>A2</artID><artDesc>Cake</artDesc></article></articles>\n" +
        "    <location><locationID>L1</locationID><cashregister><registerID>R1</registerID>\n" +
        "      <cashtransaction><transID>T1</transID><transAmnt>4.50</transAmnt><transDate>2017-03-01</transDate>\n" +
        "        <ctLine><lineID>1</lineID><artID>A1</artID><qnt>2</qnt><lineAmnt>3.00</lineAmnt></ctLine>\n" +
        "        <ctLine><lineID>2</lineID><artID>A2</artID><qnt>1</qnt><lineAmnt>1.50</lineAmnt></ctLine></cashtransaction>\n" +
        "      <cashtransaction><transID>T2</transID><transAmnt>{0}</transAmnt><transDate>2017-03-02</transDate>\n" +
        "        <ctLine><lineID>1</lineID><artID>A2</artID><qnt>3</qnt><lineAmnt>4.50</lineAmnt></ctLine></cashtransaction>\n" +
        "    </cashregister></location></company>\n" +
        "</auditfile>\n";

    /// <summary>
    /// The XAA 3.1 provider with the read of its select after the licence check: the columns of the table from its schema,
    /// then the rows from the files. Its open marks it opened before the steps after opening.
    /// </summary>
    private sealed class AuditFileProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : Xaa31Provider(owner, executionOptions, sqlExecutionStep)
    {
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            IsOpened = true;
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);
        }

        public (XmlDatabaseColumnDefinitionCollection, PartitionData[]) Read(XmlObjectDefinition objectDefinition)
        {
            XmlDatabaseColumnDefinitionCollection fields = GetFieldsForCollectionType(owner, executionOptions, null, GetXmlSchema(owner, executionOptions, null, objectDefinition), objectDefinition);

            return (fields, FetchData(owner, executionOptions, null, objectDefinition.Topic, objectDefinition.TableName, objectDefinition, new QueryObject(), fields, null));
        }
    }

    /// <summary>
    /// The rows of the table read from an audit file that the test writes, each as its values by column name.
    /// </summary>
    private static List<Dictionary<string, object>> ReadAuditFile(string tableName, string transactionAmount = "4.50")
    {
        string folder = Directory.CreateTempSubdirectory("draritix-xaa").FullName;

        try
        {
            File.WriteAllText(Path.Combine(folder, "pos.xaa"), string.Format(AuditFile, transactionAmount));

            var provider = (AuditFileProvider)FileProviderTests.OpenBehindLicenceCheck("Xaa31", typeof(AuditFileProvider), new Dictionary<string, object> { ["directories"] = folder });

            var objectDefinition = (XmlObjectDefinition)provider.GetObjectMetadata(owner, executionOptions, null, tableName, true).Item2.Values.Single();
            (XmlDatabaseColumnDefinitionCollection fields, PartitionData[] partitions) = provider.Read(objectDefinition);

            return partitions
                .SelectMany(c => c.Data.ToBlockingEnumerable())
                .Select(row => fields.Fields.ToDictionary(c => c.Name, c => row[c.Position]))
                .ToList();
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Each element at the path of a table is a row, with the values of its child elements.
    /// </summary>
    [TestMethod]
    public void AuditFileServesTheElementsOfATable()
    {
        List<Dictionary<string, object>> articles = ReadAuditFile("Articles");

        Assert.AreEqual(2, articles.Count);
        Assert.AreEqual("A1", articles[0]["artID"]);
        Assert.AreEqual("Cake", articles[1]["artDesc"]);
    }

    /// <summary>
    /// The rows of a nested table carry the values of the element they stand in, typed as the schema gives them.
    /// </summary>
    [TestMethod]
    public void NestedRowsCarryTheValuesOfTheirOwnParent()
    {
        List<Dictionary<string, object>> lines = ReadAuditFile("LocationCashRegisterCashTransactionLines");
        string transaction = lines[0].Keys.Single(c => c.EndsWith("cashtransaction_transID"));

        Assert.AreEqual(3, lines.Count);
        Assert.AreEqual(2m, lines[0]["qnt"]);
        Assert.AreEqual("T1", lines[1][transaction]);
        Assert.AreEqual("T2", lines[2][transaction]);
        Assert.AreEqual(new DateTime(2017, 3, 2), lines[2][lines[0].Keys.Single(c => c.EndsWith("cashtransaction_transDate"))]);
    }

    /// <summary>
    /// A value that is not of the type of its column fails the read with its column.
    /// </summary>
    [TestMethod]
    public void ValueOfAnotherTypeIsRefused()
    {
        var refused = Assert.ThrowsExactly<ValidationException>(() => ReadAuditFile("LocationCashRegisterCashTransactions", "four"));

        Assert.AreEqual("itgenxml199", refused.MessageCode);
        StringAssert.Contains(refused.Message, "transAmnt");
    }
}

/// <summary>
/// The provider of API collection files: its tables are the collections of the files in its directories, with their
/// folders, requests, headers and scripts; a select reads them after its licence check.
/// </summary>
[TestClass]
public class PostmanProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(PostmanProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(PostmanProviderTests));

    private const string Schema = "https://schema.getpostman.com/json/collection/v2.1.0/collection.json";

    private const string Collection =
        "{ \"info\": { \"name\": \"Shop\", \"schema\": \"" + Schema + "\" },\n" +
        "  \"item\": [\n" +
        "    { \"name\": \"Customers\", \"item\": [\n" +
        "      { \"name\": \"List customers\", \"request\": { \"method\": \"GET\", \"url\": { \"raw\": \"https://api.example/customers?page=2\" },\n" +
        "        \"header\": \"Accept: application/json\\nX-Trace: on\" },\n" +
        "        \"event\": [ { \"listen\": \"test\", \"script\": { \"exec\": \"pm.test('ok');\" } } ] } ] },\n" +
        "    { \"name\": \"Ping\", \"request\": \"https://api.example/ping\" }\n" +
        "  ] }";

    /// <summary>
    /// The rows of a table read from the collection files that the test writes, each as its values by column name.
    /// </summary>
    private static List<Dictionary<string, object>> ReadCollections(string tableName, params string[] files)
    {
        string folder = Directory.CreateTempSubdirectory("draritix-postman").FullName;

        try
        {
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, $"collection{i}.json"), files[i]);
            }

            IConnectionDataProvider provider = FileProviderTests.OpenBehindLicenceCheck("Postman", typeof(PostmanProvider), new Dictionary<string, object> { ["directories"] = folder });

            ObjectDefinition objectDefinition = provider.GetObjectMetadata(owner, executionOptions, null, tableName, true).Item2.Values.Single();
            (ActionResultStatus status, YieldedResultSet result) = ((GenericProvider)provider).FetchYieldUnfiltered(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition), new QueryObject(), null, false, false, 0, false);

            Assert.AreEqual(ActionResultStatus.Successful, status);

            return result.Data
                .SelectMany(c => c.Data.ToBlockingEnumerable())
                .Select(row => result.Fields.Fields.Select((column, position) => (column.Name, Value: row[position])).ToDictionary(c => c.Name, c => c.Value))
                .OrderBy(row => (string)row["collection_path"], StringComparer.Ordinal)
                .ToList();
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Each request of a collection file is a row, with the folder it stands in; a request given as a URL text is a GET
    /// of that URL.
    /// </summary>
    [TestMethod]
    public void CollectionFileServesItsRequests()
    {
        List<Dictionary<string, object>> items = ReadCollections("Items", Collection);

        Assert.AreEqual(2, items.Count);
        Assert.AreEqual("/Customers", items[0]["parent_path"]);
        Assert.AreEqual("List customers", items[0]["name"]);
        Assert.AreEqual("https://api.example/customers?page=2", items[0]["request_url"]);
        Assert.IsNull(items[1]["parent_path"]);
        Assert.AreEqual("GET", items[1]["request_method"]);
        Assert.AreEqual("https://api.example/ping", items[1]["request_url"]);
        StringAssert.EndsWith((string)items[1]["collection_path"], "collection0.json");
    }

    /// <summary>
    /// Headers given as one text are a header a line, and a script given as one text is one line.
    /// </summary>
    [TestMethod]
    public void HeadersAndScriptGivenAsTextAreRead()
    {
        List<Dictionary<string, object>> headers = ReadCollections("RequestHeaders", Collection);
        List<Dictionary<string, object>> lines = ReadCollections("ItemEventExecs", Collection);

        Assert.AreEqual(2, headers.Count);
        Assert.AreEqual("Accept", headers[0]["key"]);
        Assert.AreEqual("application/json", headers[0]["value"]);
        Assert.AreEqual("X-Trace", headers[1]["key"]);
        Assert.AreEqual(1, lines.Count);
        Assert.AreEqual("pm.test('ok');", lines.Single()["exec"]);
    }

    /// <summary>
    /// A file that is no collection of a known schema is a collection row with its error, and the other files are read.
    /// </summary>
    [TestMethod]
    public void FileThatIsNoKnownCollectionIsServedWithItsError()
    {
        List<Dictionary<string, object>> collections = ReadCollections("Collections",
            Collection,
            Collection.Replace(Schema, "https://schema.example/v9/collection.json"),
            Collection.Replace(Schema, ""),
            "{ \"info\": ");

        Assert.AreEqual(4, collections.Count);
        Assert.AreEqual("Shop", collections[0]["info_name"]);
        Assert.IsNull(collections[0]["error_message_code"]);
        Assert.AreEqual("itgenpmn014", collections[1]["error_message_code"]);
        Assert.AreEqual("Shop", collections[1]["info_name"]);
        Assert.AreEqual("itgenpmn013", collections[2]["error_message_code"]);
        Assert.AreEqual("itgenpmn007", collections[3]["error_message_code"]);
        Assert.IsNull(collections[3]["info_name"]);
    }
}
