/*
 * Implements the document-hosting side of the generic detail editor: refresh, creating a fresh
 * editor of the same runtime type, help topic, icons, window title and search keywords.
 * RefreshContent raises the data-source change, refreshes the bound entity and re-activates the
 * control if it was active, and routes any exception to the shared unexpected-exception handler.
 * Title and GetKeywords both read translated labels from the factory's entity fields, and
 * GetKeywords also walks the cell definitions. The non-generic Factory and Item are exposed
 * through explicit IDetailsEditBase members, and a link label click opens its own text as a URL.
 */
using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Base class for detail level editing.
    /// </summary>
    /// <typeparam name="C">The Entity Collection type.</typeparam>
    /// <typeparam name="E">The Entity type.</typeparam>
    /// <typeparam name="F">The Factory type.</typeparam>
    /// <typeparam name="EF">The EntityFields type.</typeparam>
    /// <typeparam name="R">The Relations type.</typeparam>
    public abstract partial class DetailsEditBase<C, E, F, EF, R> : AdvancedControl, IDataSourceEntity<C, E, F, EF, R>, IDocument, IDetailsEditBase, IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where R : RelationCollection
        where EF : EntityFieldCollection
    {
        #region Protected Properties

        protected IDocumentManager DocumentManager
        {
            get
            {
                return this.documentManager;
            }
        }
        #endregion

        #region IDocument Members

        /// <summary>
        /// Refreshes the user control.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                // The flag is set before OnDataSourceChanged runs, so it is already true during
                // that call.
                this.datasourceChanged = true;
                this.OnDataSourceChanged();

                if (entity != null)
                {
                    // A null entity is skipped, so a control with nothing bound still goes through
                    // the data-source change.
                    entity.Refresh();
                }

                // Only a control that was already activated is activated again; an inactive one
                // stays inactive.
                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; the handler receives the exception and the caller
                // returns normally.
                UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, null);
            }
        }

        /// <summary>
        /// Create new instance of the current type.
        /// </summary>
        /// <returns>The new instance.</returns>
        internal DetailsEditBase<C, E, F, EF, R> CreateNew()
        {
            // GetType returns the runtime derived type, so a PartitionEdit produces a new
            // PartitionEdit; that type needs a public parameterless constructor for
            // Activator.CreateInstance to succeed.
            DetailsEditBase<C, E, F, EF, R> details =
                (DetailsEditBase<C, E, F, EF, R>)Activator.CreateInstance(this.GetType());

            return details;
        }

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        /// <value>The help topic.</value>
        public virtual string HelpTopic
        {
            get
            {
                // The topic is looked up from the function field; derived editors such as
                // PartitionEdit override this with a fixed page name.
                return UtilityBase.Current.GetHelpTopicFromFunction(function);
            }
        }

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        public virtual Image IconSmall
        {
            get
            {
                // Default icons come from the shared resources and can be overridden per editor.
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.new_16;
            }
        }

        /// <summary>
        /// Gets the medium icon.
        /// </summary>
        /// <value>The medium icon.</value>
        public virtual Image IconMedium
        {
            get
            {
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.new_32;
            }
        }

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <value>The large icon.</value>
        public virtual Image IconLarge
        {
            get
            {
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.new_64;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public virtual string Title
        {
            get
            {
                // No item, or an item not yet saved, gives the "add" template; any saved item
                // gives the "edit" template, and both format the translated singular entity label.
                if (Item == null || Item.IsNew)
                {
                    return string.Format(
                        DataContext.Current.Translations.fenladex_add_item,
                        DataContext.Current.GetTranslation(Factory.EntityFields.LabelSingular));
                }
                else
                {
                    return string.Format(
                        DataContext.Current.Translations.fenladex_edit_item,
                        DataContext.Current.GetTranslation(Factory.EntityFields.LabelSingular));
                }
            }
        }

        /// <summary>
        /// Is an edit control?
        /// </summary>
        public virtual bool IsEditControl
        {
            get
            {
                // Always true at this level; a derived editor must override it to report
                // otherwise.
                return true;
            }
        }

        /// <summary>
        /// Geeft de zoekwoorden die bij dit item horen.
        /// </summary>
        public List<string> GetKeywords()
        {
            List<string> keywords = new List<string>();

            // The plural label is added first, so when it is non-empty it sits at index 0.
            string label = DataContext.Current.GetTranslation(Factory.EntityFields.LabelPlural);
            if (!string.IsNullOrEmpty(label))
            {
                keywords.Add(label);
            }

            foreach (DetailsEditGroupDefinition group in cellDefinitions.Values)
            {
                // A group is skipped only when it is the default group and holds no columns;
                // non-default groups are visited even when empty.
                if (!group.IsDefault || group.Count != 0)
                {
                    // The default group's name never becomes a keyword, but its field labels still
                    // do.
                    if (!group.IsDefault)
                    {
                        string keyword = DataContext.Current.GetTranslation(group.Name);

                        if (!string.IsNullOrEmpty(keyword))
                        {
                            // string.Equals is ordinal and case-sensitive, so "Name" and "name"
                            // would both be kept while an exact repeat is dropped.
                            if (!keywords.Exists(element => element.Equals(keyword)))
                            {
                                keywords.Add(keyword);
                            }
                        }
                    }

                    foreach (DetailsEditColumnDefinition column in group)
                    {
                        foreach (DetailsEditFieldDefinition field in column.Values)
                        {
                            // Labels that translate to null or empty are left out, so the list can
                            // end up empty.
                            string keyword = DataContext.Current.GetTranslation(field.Label);
                            if (!string.IsNullOrEmpty(keyword))
                            {
                                if (!keywords.Exists(element => element.Equals(keyword)))
                                {
                                    keywords.Add(keyword);
                                }
                            }
                        }
                    }
                }
            }

            return keywords;
        }


        #endregion

        #region IDetailsEditBase Members

        /// <summary>
        /// Explicit implementation: the strongly typed Factory is only seen as IFactory through the
        /// interface.
        /// </summary>
        Draritix.Data.IFactory IDetailsEditBase.Factory
        {
            get
            {
                return Factory;
            }
        }

        /// <summary>
        /// Explicit implementation returning the typed Item as IEntity.
        /// </summary>
        Draritix.Data.IEntity IDetailsEditBase.Item
        {
            get
            {
                return Item;
            }
        }

        #endregion

        #region Private Methods

        private void RefreshAll()
        {
            // Content is refreshed before the parent title, so the title is requested after the
            // entity's Refresh.
            this.RefreshContent();
            this.RefreshParentTitle();
        }

        #region EventHandlers of Controls

        private static void OnComboBoxChanged(object sender, EventArgs e)
        {
            NullableComboBox nullableComboBox = sender as NullableComboBox;

            if (nullableComboBox != null)
            {
                object item = (nullableComboBox as Control).Tag;
            }
        }

        private static void OnLinkLabelClicked(object sender, EventArgs e)
        {
            // Senders that are not a LinkLabel are ignored.
            LinkLabel linkLabel = sender as LinkLabel;
            if (linkLabel != null)
            {
                // The label's displayed text is passed as the URL, so the text must itself be the
                // address.
                UtilityBase.Current.OpenUrl(linkLabel.Text);
            }
        }

        #endregion
        #endregion

    }
}
