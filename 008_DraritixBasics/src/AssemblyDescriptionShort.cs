namespace Draritix.Basics;

/// <summary>
/// Short description of the product.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
public sealed class AssemblyDescriptionShort : Attribute
{
    /// <summary>
    /// Short description of the product.
    /// </summary>
    public string DescriptionShort { get; private set; }

    /// <summary>
    /// Creates a new instance of the <see cref="AssemblyDescriptionShort"/> type.
    /// </summary>
    /// <param name="descriptionShort">Short description of the product.</param>
    public AssemblyDescriptionShort(string descriptionShort)
    {
        DescriptionShort = descriptionShort;
    }
}
