using System.Windows;

namespace Draritix.Producer
{
    public partial class ArbitraryNameToEliminateBogusGenericsError2 : ResourceDictionary
    {
    }
}
