/*
 * Defines three states; Shown is zero, so uninitialised values read as Shown.
 */
namespace Draritix.Producer.Data
{
    public enum DiscretionKindState
    {
        Shown=0,
        MaskedByYou,
        MaskedByOther
    }
}
