namespace Draritix.Producer.Data.Hub
{
 /// <summary>
 /// For use in complex processing, for instance when certain properties need to be retrieved.
 /// </summary>
 public static class StaticContext
 {
   /// <summary>
   /// One shared configuration for the whole AppDomain, created on first use of this class.
   /// </summary>
   private static readonly DataHubConfig Conf = new DataHubConfig();

   /// <summary>
   /// Handle on the configuration of AppDomain data hub.
   /// </summary>
   public static DataHubConfig Config => Conf;
 }
}
