/*
 * Provides a lazily created, cached relation collection for the physical-tables view, whose
 * private constructor registers no relations, so the collection starts empty.
 */
namespace Draritix.Producer.Data
{
  using Draritix.Data;


  using Newtonsoft.Json.Linq;

  public class FenladexTablesPhysicalRRelations : RelationCollection
  {
     private static FenladexTablesPhysicalRRelations current;

     private FenladexTablesPhysicalRRelations()
     {
     }

     public static FenladexTablesPhysicalRRelations Current
     {
      get
      {
       if (current == null)
       {
        current = new FenladexTablesPhysicalRRelations();
       }

       return current;
      }
     }
  }
}
