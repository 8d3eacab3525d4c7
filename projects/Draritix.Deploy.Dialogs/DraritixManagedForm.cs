// Written from its callers, the installer dialogs of 038 (no file of the first commit holds it).
using System;
using System.Linq;
using System.Windows.Forms;
using Draritix.Deploy.Runtime;
using WixSharp.UI.Forms;

namespace Draritix.Deploy.UI
{
    /// <summary>
    /// The base of the installer's dialogs: the installation's session state and values, the installer's runtime
    /// (WixDI) and the translations of the dialog's texts. Once the dialog is loaded, Initialize runs: the runtime is
    /// resolved, the values loaded, the title and texts translated.
    /// </summary>
    public abstract class DraritixManagedForm : ManagedForm
    {
        /// <summary>
        /// The name of the dialogs' standard image among the installer's binaries.
        /// </summary>
        protected const string STANDARD_DIALOG_BITMAP_NAME = "WixUI_Bmp_Dialog";

        protected DraritixManagedForm()
        {
            SessionState = new SessionState(this);
        }

        public SessionState SessionState { get; }

        public StaticValues StaticValues { get; private set; }

        public IWixDependencyInjection WixDI { get; private set; }

        /// <summary>
        /// The translation key of the dialog's title.
        /// </summary>
        protected abstract string TitleKey { get; }

        /// <summary>
        /// The values of the installation that the dialog shows and edits.
        /// </summary>
        protected virtual StaticValues LoadStaticValues() => StaticValues.GetCurrent(SessionState);

        /// <summary>
        /// Sets the texts of the dialog's controls in the user's language.
        /// </summary>
        public abstract void LoadTranslations();

        protected virtual void Initialize()
        {
            WixDI = WixDependencyInjectionFactory.Resolve(this);
            StaticValues = LoadStaticValues();
            Text = Translations.GetTranslationOfKey(SessionState, StaticValues, TitleKey);
            LoadTranslations();
        }

        /// <summary>
        /// Shows the error next to the control, or clears it when the error is null.
        /// </summary>
        protected void SetError(SessionState sessionState, ErrorProvider errorProvider, Control control, string error)
        {
            errorProvider.SetError(control, error ?? string.Empty);
        }

        /// <summary>
        /// Puts the focus on the first of the controls that can take it.
        /// </summary>
        protected void SetFocus(Control[] controls)
        {
            controls.FirstOrDefault(c => c.CanFocus)?.Focus();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Initialize();
        }
    }
}
