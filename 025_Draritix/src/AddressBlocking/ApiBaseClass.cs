namespace AddressBlocking;

/// <summary>
/// The base of the cloud service client (ApiHelper). The client holds its own endpoints and
/// transport, so the base adds no member of its own.
/// </summary>
internal abstract class ApiBaseClass
{
}
