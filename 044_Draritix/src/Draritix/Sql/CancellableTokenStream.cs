namespace Draritix.Sql;

using System.Threading;

using Antlr4.Runtime;

/// <summary>
/// Token stream which stops the lexing of a statement once its cancellation token is cancelled, so
/// the parse of a long text can be interrupted like its execution.
/// </summary>
public class CancellableTokenStream : CommonTokenStream
{
    private readonly CancellationToken cancellationToken;

    /// <summary>
    /// Constructs a token stream over the tokens of the source.
    /// </summary>
    /// <param name="tokenSource">Lexer.</param>
    /// <param name="cancellationToken">Token which cancels the lexing.</param>
    public CancellableTokenStream(ITokenSource tokenSource, CancellationToken cancellationToken)
        : base(tokenSource)
    {
        this.cancellationToken = cancellationToken;
    }

    /// <inheritdoc />
    protected override int Fetch(int n)
    {
        cancellationToken.ThrowIfCancellationRequested();

        return base.Fetch(n);
    }
}
