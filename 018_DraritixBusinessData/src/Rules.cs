/*
 * Declares a business-level Rules subclass of the producer Rules class that adds no members.
 */
using Draritix.Producer.Data;

namespace Draritix.Business.Data
{
    public class Rules : Draritix.Producer.Data.Rules
    {
    }
}
