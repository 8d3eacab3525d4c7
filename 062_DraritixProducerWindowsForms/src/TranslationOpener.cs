using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The translation of a resource of an application in a language, as the translation workbench and the glossary term
    /// usages read, save and open it: the one that the repository holds, or a new one of that key.
    /// </summary>
    public static class TranslationOpener
    {
        /// <summary>
        /// The translation of the resource in the language of the application; a new one with that key when the repository
        /// holds none.
        /// </summary>
        public static FenladexTranslationsVEntity Fetch(GlobalState owner, ExecutionOptions executionOptions, string applicationCode, string languageCode, string resourceCode)
        {
            FenladexTranslationsVEntity translation = DataContext.Current.FenladexTranslationsVFactory.FetchUsingNK(applicationCode, languageCode, resourceCode);

            if (translation == null)
            {
                translation = new FenladexTranslationsVEntity(null, null, null);
                translation.apn_code = applicationCode;
                translation.lge_code = languageCode;
                translation.tln_resource_code = resourceCode;
            }

            return translation;
        }

        /// <summary>
        /// Opens the translation over the window: in its editor when editing, else in its summary; true when the editor was
        /// closed with the translation saved (a summary reports false).
        /// </summary>
        public static bool Open(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parent, FenladexTranslationsVEntity translation, bool editing)
        {
            if (translation == null)
            {
                return false;
            }

            if (editing)
            {
                using (var editForm = new TranslationEditForm())
                {
                    editForm.SetDataSource(translation);

                    return editForm.ShowDialog(parent) == DialogResult.OK;
                }
            }

            using (var summaryForm = new TranslationSummaryForm())
            {
                summaryForm.SetDataSource(translation);
                summaryForm.ShowDialog(parent);

                return false;
            }
        }
    }
}
