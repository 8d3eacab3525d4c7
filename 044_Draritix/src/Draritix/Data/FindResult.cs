/*
 * Holds one search hit as read-only values: the table and the numeric or natural key of the
 * referenced record, an optional image given as a URL or as bytes, an explanation and a weight.
 */
namespace Draritix.Data
{
  /// <summary>
  /// Represents a result of a Find action on an interface. Use this to link search results to objects.
  /// </summary>
  public class FindResult
  {
    /// <summary>
    /// Values can be set only here and are stored exactly as given, nulls included.
    /// </summary>
    public FindResult(string referenceTable, decimal? referenceKey, string referenceNaturalKey, string explanation, decimal? weight, string imageUrl, byte[] imageBytes)
    {
      this.ReferenceTable = referenceTable;
      this.ReferenceKey = referenceKey;
      this.ReferenceNaturalKey = referenceNaturalKey;

      this.ImageUrl = imageUrl;
      this.ImageBytes = imageBytes;

      this.Explanation = explanation;
      this.Weight = weight;
    }

    public string ReferenceTable
    {
      get;
      private set;
    }

    public decimal? ReferenceKey
    {
      get;
      private set;
    }

    public string ReferenceNaturalKey
    {
      get;
      private set;
    }

    public string ImageUrl
    {
      get;
      private set;
    }

    public byte[] ImageBytes
    {
      get;
      private set;
    }

    public string Explanation
    {
      get;
      private set;
    }

    public decimal? Weight
    {
      get;
      private set;
    }
  }
}
