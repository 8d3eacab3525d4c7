using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Brevo;
using Draritix.Data.Providers.Swagger.Http;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static Draritix.Tests.Providers.SaasSwaggerFamiliesTests;

namespace Draritix.Tests.Providers;

/// <summary>
/// Brevo, registered under its former name Sendinblue (the name of KnownProviders) and instantiated by it as the program
/// does, on the Swagger HTTP base: its tables come from the OpenAPI specification of the setting swagger-specification-file
/// and its rows from a loopback stand-in of the service at the setting api-url, read behind the licence check of the
/// fetch (as for the other families on that base).
/// </summary>
[TestClass]
public class BrevoProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(BrevoProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(BrevoProviderTests));

    [TestMethod]
    public void SendinblueIsBrevoAndReadsTheContactsOfAList()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-brevo").FullName;
        try
        {
            using var service = new LoopbackService(request => request.Target.Contains("listId=7")
                ? (200, "application/json", """{ "contacts": [ { "id": 1, "email": "ann@example.com" }, { "id": 2, "email": "bob@example.com" } ], "count": 2 }""")
                : (401, "application/json", """{ "code": "unauthorized", "message": "Key not found" }"""));
            SwaggerHttpProvider provider = Open("Sendinblue", Specification("/v3/contacts", "getContacts", "Contacts", ["listId"], "contacts", "id:integer", "email:string"), service.Url, folder);

            Assert.IsInstanceOfType<BrevoProvider>(provider);
            ObjectDefinition table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single();
            Assert.AreEqual("Brevo", table.CatalogName);

            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, "listId", "string", "7");

            CollectionAssert.AreEqual(new object[] { "ann@example.com", "bob@example.com" }, Read(provider, table.TableName, null, parameters).Select(r => r["email"]).ToArray());
            StringAssert.StartsWith(service.Requests.Single().RequestLine, "GET /v3/contacts?listId=7");

            StringAssert.Contains(Failure(() => Read(provider, table.TableName)), "(HTTP 401)");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
