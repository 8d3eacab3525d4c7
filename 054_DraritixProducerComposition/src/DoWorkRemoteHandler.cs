/*
 * Defines a delegate signature pairing a document and an overwrite flag with BackgroundWorker work
 * arguments.
 */
using System.ComponentModel;

namespace Draritix.Producer.Composition
{
    public delegate void DoWorkRemoteHandler(object document, bool documentOverwriteAllowed, BackgroundWorker backgroundWorker, DoWorkEventArgs e);
}
