using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Microsoft.Office.Tools;
using NMatrix.Schematron;
using System.Data.Common;
using System.Windows.Forms;

namespace Draritix.Producer.Composition.Editors
{
    /// <summary>
    /// Base for resource naming editors.
    /// </summary>
    public class EditorBase : UserControl, IDocument
    {
        private icn_models_v                           model;
        private Draritix.Producer.Composition.ModelCache modelCache;

        /// <summary>
        /// Document manager.
        /// </summary>
        protected IDocumentManager documentManager;

        /// <summary>
        /// Sets up no state: Model, ModelCache and documentManager stay null until a subclass or
        /// Initialize assigns them.
        /// </summary>
        public EditorBase()
        {
        }

        /// <summary>
        /// Model to work on.
        /// </summary>
        public virtual icn_models_v Model
        {
            get
            {
                return model;
            }

            // Only subclasses replace the model; ResourceEdit does so in SetDataSource.
            protected set
            {
                model = value;
            }
        }

        /// <summary>
        /// ModelCache to work on.
        /// </summary>
        public virtual ModelCache ModelCache
        {
            get
            {
                return modelCache;
            }

            protected set
            {
                modelCache = value;
            }
        }

        /// <summary>
        /// Activates this document.
        /// </summary>
        public virtual void Activate()
        {
        }

        /// <summary>
        /// Deactivates this document.
        /// </summary>
        /// <returns>True if all is OK or false if the request to deactivate should be vetoed.</returns>
        public virtual bool Deactivate()
        {
            bool result = true;
            // The base always returns true, which per the contract above allows deactivation; a
            // subclass has to override this to veto it.
            return result;
        }

        /// <summary>
        /// Initializes this document manager.
        /// </summary>
        /// <param name="documentManager">Document manager to use.</param>
        public virtual void Initialize(IDocumentManager documentManager)
        {
            // Kept for subclasses to use.
            this.documentManager = documentManager;
        }
    }
}
