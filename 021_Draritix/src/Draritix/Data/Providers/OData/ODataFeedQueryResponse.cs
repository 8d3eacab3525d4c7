namespace Draritix.Data.Providers.OData;

/// <summary>
/// The answer of an OData feed query whose entries are of type <typeparamref name="T"/>, written from its callers (CbsNl's
/// data set list): each answer declares its own context and entry array under the names of its service.
/// </summary>
/// <typeparam name="T">Type of an entry of the feed.</typeparam>
public abstract class ODataFeedQueryResponse<T>
{
}
