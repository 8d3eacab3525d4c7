namespace Draritix.Basics;

/// <summary>
/// How a <see cref="LazyEx{T}"/> creates its value, or that the creation failed, per thread
/// safety mode.
/// </summary>
public enum LazyStateKind
{
    NoneViaConstructor,
    NoneViaFactory,
    NoneException,

    PublicationOnlyViaConstructor,
    PublicationOnlyViaFactory,
    PublicationOnlyWait,
    PublicationOnlyException,

    ExecutionAndPublicationViaConstructor,
    ExecutionAndPublicationViaFactory,
    ExecutionAndPublicationException
}
