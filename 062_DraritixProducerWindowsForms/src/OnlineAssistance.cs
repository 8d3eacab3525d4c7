/*
 * Defines a class whose constructor takes shared state and options but keeps neither.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    public class OnlineAssistance
    {
        public OnlineAssistance(GlobalState owner, ExecutionOptions executionOptions) {
        }
    }
}
