/*
 * Current creates one shared instance on its first read and returns that same instance afterwards,
 * while the public constructor lets callers make others too.
 */
namespace Draritix.Producer.Data
{
    public class HelpTopics
    {
        private static HelpTopics current;

        public HelpTopics()
        {
        }

        public static HelpTopics Current
        {
            get
            {
                if (current == null)
                {
                    current = new HelpTopics();
                }

                return current;
            }
        }
    }
}
