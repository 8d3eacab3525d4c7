namespace Draritix.Producer
{
    public partial class ArbitraryNameToEliminateBogusGenericsError_Draritix
    {
    }
}
