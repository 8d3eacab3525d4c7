namespace Draritix.Data
{
   /// <summary>
   /// De dynamische modules.
   /// </summary>
   public class Modules
         : IModuleCollection
   {
   }
}
