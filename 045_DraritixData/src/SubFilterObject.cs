using System.Collections.Generic;

namespace Draritix.Data
{
   /// <summary>
   /// A filter on another entity whose selected field gives the values a <see cref="Filter"/> compares with,
   /// as in 'field IN (SELECT selectField FROM entity WHERE ...)'.
   /// </summary>
   public class SubFilterObject : FilterObject
   {
      /// <summary>
      /// Constructs a sub-filter on the entity with the fields, selecting the select fields.
      /// </summary>
      public SubFilterObject(EntityFieldCollection entityFields, List<EntityField> selectFields)
      {
         EntityFields = entityFields;
         SelectFields = selectFields;
      }

      /// <summary>
      /// Fields of the entity the sub-filter reads.
      /// </summary>
      public EntityFieldCollection EntityFields { get; private set; }
   }
}
