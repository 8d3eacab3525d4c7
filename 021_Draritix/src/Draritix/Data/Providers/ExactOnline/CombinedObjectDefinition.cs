/*
 * Pairs an ObjectDefinition with the source it came from, and turns that source into a readable
 * label used in the text form.
 */
namespace Draritix.Data.Providers.ExactOnline
{
    public class CombinedObjectDefinition
    {
        public CombinedObjectDefinition(CombinedObjectDefinitionSource origin, ObjectDefinition objectDefinition)
        {
            this.Origin = origin;
            ObjectDefinition = objectDefinition;
        }

        /// <summary>
        /// The private setter means the constructor is the only place in this class that assigns
        /// the origin.
        /// </summary>
        public CombinedObjectDefinitionSource Origin
        {
            get;
            private set;
        }

        public string OriginName
        {
            get
            {
                switch (Origin)
                {
                    case CombinedObjectDefinitionSource.Xml: return "XML";
                    case CombinedObjectDefinitionSource.Rest: return "REST";
                    case CombinedObjectDefinitionSource.Premium: return "Premium";
                    // Any enum value outside the three named ones, such as an integer cast to the
                    // enum, falls through to this label.
                    default: return "(unknown)";
                }
            }
        }

        public ObjectDefinition ObjectDefinition
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // If ObjectDefinition is null, concatenation treats the null result as empty, giving
            // for example "REST; originally ".
            return OriginName + "; originally " + ObjectDefinition?.ToString();
        }
    }
}
