namespace Draritix.Data.Providers.KoopNl;

/// <summary>
/// Base of the KOOP registers whose documents are published as XML (BWB, CVDR, European directives, PUC open data,
/// Staatsalmanak, legislation framework). Their records are found through the same SRU service as those of
/// KoopNlJsonBaseProvider, which reads the search answers and, for the events, the XML documents; each register adds
/// the SRU index that its default filter searches.
/// </summary>
public abstract class KoopNlXmlBaseProvider
    : KoopNlJsonBaseProvider
{
    protected KoopNlXmlBaseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The SRU index that a filter term without an explicit field goes to, such as "titel" or "title".
    /// </summary>
    protected abstract string SruFieldForDefaultFilter { get; }

    /// <summary>
    /// The XPath prefix of a field in a register's XML record, to which the field name is appended; null where the
    /// register does not name one.
    /// </summary>
    protected virtual string SruFieldPath => null;
}
