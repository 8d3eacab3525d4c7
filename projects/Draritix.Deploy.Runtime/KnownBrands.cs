// Written from its callers in 038 and 053 (no file of the first commit holds it).
namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// The brands under which the products are sold.
    /// </summary>
    public static class KnownBrands
    {
        /// <summary>
        /// The brand of a product: the first word of its name, in lower case ("Draritix for Excel" gives "draritix").
        /// </summary>
        public static string ExtractBrand(string productNameWithoutMarks)
        {
            if (string.IsNullOrWhiteSpace(productNameWithoutMarks))
            {
                return null;
            }

            return productNameWithoutMarks.Trim().Split(' ')[0].ToLowerInvariant();
        }
    }
}
