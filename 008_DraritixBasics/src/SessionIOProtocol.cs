namespace Draritix.Basics;

/// <summary>
/// How was a session io reached.
/// 
/// Typically used for client rate limiting.
/// </summary>
public readonly struct SessionIOProtocol
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public SessionIOProtocol(SessionIOProtocolKind kind,
                             SessionIOProtocolForm form,
                             string hostName)
    {
        Kind = kind;
        Form = form;
        // Blank host names become null and others are trimmed and lower-cased. This lets
        // "Example.COM " and "example.com" compare equal, and lets WithHostNameIfMissing test for
        // null alone.
        HostName = string.IsNullOrWhiteSpace(hostName) ? null : hostName.Trim().ToLowerInvariant();
    }

    /// <summary>
    /// Kind of location, like local, disk or network.
    /// </summary>
    public SessionIOProtocolKind Kind { get; }

    /// <summary>
    /// Form of the protocol, like Http, Smtp, Ftp, SFtp.
    /// </summary>
    public SessionIOProtocolForm Form { get; }

    /// <summary>
    /// Host name server is running on, when available.
    /// </summary>
    public string HostName { get; }

    /// <summary>
    /// Whether Kind has been set, aka known.
    /// </summary>
    public bool IsKnown
    {
        get { return Kind != SessionIOProtocolKind.Unknown; }
    }

    /// <summary>
    /// Infer from a supposed network connection 'url'.
    /// </summary>
    public static SessionIOProtocol FromUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return Unknown;

        string urltrim = url.Trim();

        // Drive letter paths such as "C:\data" or "c:/data" are disk files. The check runs before
        // Uri parsing, which would otherwise read "C" as a scheme.
        if (urltrim.Length >= 3 && char.IsLetter(urltrim[0]) && urltrim[1] == ':' &&
            (urltrim[2] == '\\' || urltrim[2] == '/'))
        {
            return DiskFile;
        }

        // UNC paths such as "\\server\share" are treated as disk access, not network.
        if (urltrim.StartsWith(@"\\", StringComparison.Ordinal))
            return DiskFile;

        // The text must hold "://" after at least one character, so plain names, relative paths
        // and "://x" are Unknown before Uri parsing is tried.
        if (urltrim.IndexOf("://", StringComparison.Ordinal) <= 0 ||
            !Uri.TryCreate(urltrim, UriKind.Absolute, out Uri uri))
        {
            return Unknown;
        }

        // Host may be empty, e.g. for some absolute forms. The constructor turns that into null.
        string hostName = uri.Host;

        switch (uri.Scheme.ToLowerInvariant())
        {
            case "http":
            case "https":
                return Network(SessionIOProtocolForm.Http, hostName);

            case "ftps":
            case "ftp":
                return Network(SessionIOProtocolForm.Ftp, hostName);

            case "sftp":
            case "ssh":
            case "scp":
                return Network(SessionIOProtocolForm.Sftp, hostName);

            case "smtp":
            case "smtps":
                return Network(SessionIOProtocolForm.Smtp, hostName);

            case "imap":
            case "imaps":
                return Network(SessionIOProtocolForm.Imap, hostName);

            case "pop3":
            case "pop3s":
            case "pop":
                return Network(SessionIOProtocolForm.Pop3, hostName);

            case "tcp":
                return Network(SessionIOProtocolForm.Tcp, hostName);

            case "file":
                return DiskFile;
        }

        // Any other parsed scheme still counts as network, with its host kept.
        return Network(SessionIOProtocolForm.Other, hostName);
    }

    /// <summary>
    /// Creates a network protocol.
    /// </summary>
    public static SessionIOProtocol Network(SessionIOProtocolForm form, string hostName)
    {
        return
            new SessionIOProtocol(SessionIOProtocolKind.Network,
                                  form,
                                  hostName);
    }

    /// <summary>
    /// A new instance with host name if not set.
    /// </summary>
    public SessionIOProtocol WithHostNameIfMissing(string hostName)
    {
        // An existing host name always wins. Blank input leaves the result host null through the
        // constructor.
        if (HostName == null)
            return new SessionIOProtocol(Kind, Form, hostName);

        return this;
    }

    /// <summary>
    /// Unknown protocol.
    /// </summary>
    public static SessionIOProtocol Unknown { get; } = new SessionIOProtocol(
        SessionIOProtocolKind.Unknown,
        SessionIOProtocolForm.Unknown,
        null);

    /// <summary>
    /// Read or write of a disk file available to the same OS.
    /// </summary>
    public static SessionIOProtocol DiskFile { get; } = new SessionIOProtocol(
        SessionIOProtocolKind.Disk,
        SessionIOProtocolForm.File,
        null);

    /// <summary>
    /// Data in local memory.
    /// </summary>
    public static SessionIOProtocol LocalMemory { get; } = new SessionIOProtocol(
        SessionIOProtocolKind.Local,
        SessionIOProtocolForm.Memory,
        null);

    /// <summary>
    /// IO relative to Host OS.
    /// </summary>
    public static SessionIOProtocol LocalOperatingSystem { get; } = new SessionIOProtocol(
        SessionIOProtocolKind.Local,
        SessionIOProtocolForm.OperatingSystem,
        null);


    /// <inheritdoc />
    public override string ToString()
    {
        return HostName == null ? Kind + "/" + Form : Kind + "/" + Form + " " + HostName;
    }
}
