/*
 * Declares five unit kinds, implicitly numbered 0 (euro) through 4 (celsius) in declaration order.
 */
namespace Draritix.Producer.Web.Models
{
    public enum yAxeValue
    {
        euro,
        dollar,
        units,
        km,
        celsius
    }
}
