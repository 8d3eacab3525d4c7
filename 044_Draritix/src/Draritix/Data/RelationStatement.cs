using System;

namespace Draritix.Data;

/// <summary>
/// A statement about a relation, with a link to its source and a quote from it.
/// </summary>
public sealed class RelationStatement
{
    private readonly String link;
    private readonly String quote;
    /// <summary>
    /// This is taken as given, and its Kind is not checked.
    /// </summary>
    private readonly DateTime addedUtc;

    public RelationStatement( String link, String quote, DateTime addedUtc )
    {
        this.link = link;
        this.quote = quote;
        this.addedUtc = addedUtc;
    }

    public String Link =>  this.link;

    public String Quote =>  this.quote;

    public DateTime AddedUtc =>  this.addedUtc;
}
