namespace Draritix.Basics;

/// <summary>
/// Complete copyright statement of the product.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
public sealed class AssemblyCopyrightComplete : Attribute
{
    /// <summary>
    /// Complete copyright statement of the product.
    /// </summary>
    public string CopyrightComplete { get; private set; }

    /// <summary>
    /// Creates a new instance of the <see cref="AssemblyCopyrightComplete"/> type.
    /// </summary>
    /// <param name="copyrightComplete">Complete copyright statement of the product.</param>
    public AssemblyCopyrightComplete(string copyrightComplete)
    {
        CopyrightComplete = copyrightComplete;
    }
}
