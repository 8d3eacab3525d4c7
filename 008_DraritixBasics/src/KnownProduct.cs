/*
 * Lists two known products with implicit values, so DraritixEstate is 0 and DraritixVision is 1.
 */
namespace Draritix.Basics
{
    public enum KnownProduct
    {
        DraritixEstate,
        DraritixVision,
    }
}
