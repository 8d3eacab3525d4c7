using Microsoft.Deployment.WindowsInstaller;
using WixSharp;
using WixSharp.UI.Forms;
using Session = Microsoft.Deployment.WindowsInstaller.Session;

namespace Draritix.Deploy.Runtime;

/// <summary>
///     Most state to track especially the deployment context.
/// </summary>
public class SessionState
{
    /// <summary>
    /// When set, the stored sessions take precedence over those of the form.
    /// </summary>
    private Session? _msiSession;
    private ISession? _wixSession;

    private ManagedForm? _form;

    public SessionState()
    {
    }

    /// <summary>
    /// For UI pages, where the sessions come from the form's shell at the moment they are read
    /// instead of being stored.
    /// </summary>
    public SessionState(ManagedForm? form)
    {
        _form = form;
    }

    /// <summary>
    ///     New state given Windows Installer (Wix#) event information.
    /// </summary>
    /// <param name="e">Wix# event arguments</param>
    public SessionState(SetupEventArgs? e) : this(e?.Session, (ISession)null!)
    {
        // Event arguments give no Wix# session, so WixSession depends on the form, and here no
        // form is set, so WixSession is null.
        _msiSession = e?.Session;
    }

    /// <summary>
    ///     New state given Windows Installer (Wix#) execution exception information.
    /// </summary>
    /// <param name="e">Wix# exception arguments</param>
    public SessionState(ExceptionEventArgs? e) : this(e?.Session, (ISession)null!)
    {
        _msiSession = e?.Session;
    }

    /// <summary>
    ///     New state given sessions known in the Windows Installer context.
    /// </summary>
    /// <param name="msiSession">MSI toolkit session object</param>
    /// <param name="wixSession">Wix Sharp session object</param>
    public SessionState(Session? msiSession, ISession? wixSession)
    {
        _msiSession = msiSession;
        _wixSession = wixSession;
    }

    /// <summary>
    ///     MSI toolkit session object.
    /// </summary>
    public Session? MsiSession => _msiSession ?? _form?.Shell?.MsiRuntime()?.MsiSession;

    /// <summary>
    ///     Wix# session object.
    /// </summary>
    public ISession? WixSession => _wixSession ?? _form?.Shell?.MsiRuntime()?.Session;
}
