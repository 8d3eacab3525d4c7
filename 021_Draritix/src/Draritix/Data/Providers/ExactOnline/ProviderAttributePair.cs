namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// A provider attribute with the sub-provider that offers it (declared by no file; written from the combined
/// provider's attribute listing, which groups the sub-providers' attributes by code).
/// </summary>
internal sealed class ProviderAttributePair<TProvider, TAttribute>
{
  public ProviderAttributePair(TProvider provider, TAttribute attribute)
  {
    Provider = provider;
    Attribute = attribute;
  }

  public TProvider Provider { get; }

  public TAttribute Attribute { get; }
}
