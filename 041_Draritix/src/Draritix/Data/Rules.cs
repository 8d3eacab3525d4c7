namespace Draritix.Data
{
   /// <summary>
   /// La liste des règles.
   /// </summary>
   public class Rules
         : IRuleCollection
   {
   }
}
