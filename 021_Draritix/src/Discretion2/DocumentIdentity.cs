namespace Discretion2;

using System;
using System.Security.Cryptography;
using System.Text;
using Draritix.Data;

/// <summary>
/// <see cref="IDmsDocument"/> whose identifier is derived from its name, regardless of case.
/// </summary>
sealed class DocumentIdentity(string name) : IDmsDocument
{
    readonly Guid _fileIdentifier = CreateIdentifier(name);

    public Guid Id => _fileIdentifier;

    public string Name => name;

    public string? ForApplication => null;

    static Guid CreateIdentifier(string name)
    {
        using MD5 md5 = MD5.Create();
        // The 16 MD5 bytes of the lowercased name form the Guid, so "Readme.txt" and "README.TXT"
        // share one identifier.
        return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name.ToLowerInvariant())));
    }
}
