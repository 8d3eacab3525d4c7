/*
 * Gives the partial class, a subclass of AnonymizationMapStrings, an empty public parameterless
 * constructor.
 */
namespace Draritix.Data
{
    public partial class AnonymizationMapAddressCityNames : AnonymizationMapStrings
    {
        /// <summary>
        /// Adds no setup beyond the implicit base constructor call.
        /// </summary>
        public AnonymizationMapAddressCityNames()
        {
        }
    }
}
