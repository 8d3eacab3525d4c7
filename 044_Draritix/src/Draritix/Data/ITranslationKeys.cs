namespace Draritix.Data;

/// <summary>
/// The translation keys of a data context; an application's implementation names each key as a property.
/// </summary>
public interface ITranslationKeys
{
}
