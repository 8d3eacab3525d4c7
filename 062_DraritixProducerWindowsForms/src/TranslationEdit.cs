/*
 * Sets up a details-edit form for translation view records by giving the generic DetailsEditBase a
 * fixed set of nine read-only field cells, a key string, a help topic and an icon. The static
 * constructor builds the cell definitions once, and the base constructor passes that same
 * collection to every instance. Row conversion checks for a missing data item before deferring to
 * the base. Both overrides send exceptions to the UtilityBase handler instead of letting them
 * propagate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
	public class TranslationEdit : DetailsEditBase<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations>
	{
		/// <summary>
		/// Shared by every TranslationEdit instance and filled once by the static constructor, so
		/// any change to it affects all open forms of this type.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions = new DetailsEditCellDefinitionCollection();
		
		static TranslationEdit()
		{
			// Get group.
			DetailsEditColumnDefinition theGroup = TranslationEdit.cellDefinitions.DefaultGroup.Add();

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_code, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_flag, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_glossary_flag, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_language_independent_flag, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_2, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_3, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_4, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}

			{
				DetailsEditFieldDefinition theCell = theGroup.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_documentation, null, null, null, DetailsEditFieldOptions.ReadOnly, null, null, null, null, null, null, false, null);
			}
		}

		/// <summary>
		/// InitializeDocument checks privileges with this same "EFrmTLN" key, so the two strings
		/// have to change together.
		/// </summary>
		public TranslationEdit() : base(TranslationEdit.cellDefinitions, "EFrmTLN")
		{
		}

		public override String HelpTopic
		{
			get
			{
                return "frm_tln";
			}
		}

		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(Object dataItem)
		{
			try
			{
				// Non existing row?
				//
				if (null == dataItem)
				{
					// Nothing to show.
					//
					return null;
				}

				return base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception exc)
			{
                // The exception is reported and not rethrown, so execution falls through to the
                // final return. Callers get null both for a missing row and for a failed
                // conversion.
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
			}

			return null;
		}

		protected override void InitializeDocument()
		{
			try
			{
				Boolean foundInCache = false;
                // Asks for the privilege under the same key passed to the base constructor. The
                // out argument reports whether the answer came from a cache.
                bool accessAllowed = UtilityBase.Current.IsUserPrivileged("EFrmTLN", out foundInCache);
                if (accessAllowed)
                {
                    // Succeeded.
                }
			}
			catch (Exception exc)
			{
                // A failure during the privilege check is reported but not rethrown, so document
                // initialization does not abort.
                UtilityBase.Current.HandleUnexpectedException(exc, false, null, false, null);
			}
		}

		public override System.Drawing.Image IconSmall
		{
			get { return Draritix.Producer.Windows.Forms.Properties.Resources.frm_tln_all; }
		}
	
	}
}
