/*
 * Builds the editor controls a details pane uses for a field (a file-picker row, a checkbox, and
 * time, date-time and date pickers), and carries out the document's save, title, data-source and
 * activation steps. The field lookups walk the nested cellDefinitions from groups to columns to
 * field definitions and return the first definition that matches by column or by key. Save runs
 * the cancellable saving hooks, then the entity's own Save, then the saved hooks. Initialize
 * stores the document manager that Deactivate later uses to take the toolstrip out of its panel.
 * Most members send exceptions to UtilityBase.Current.HandleUnexpectedException instead of letting
 * them reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Microsoft.SqlServer.Management.Common;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Win = Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Composite control: Each field in a details pane per entity an be a DetailsEditBase.
   /// </summary>
   public abstract partial class DetailsEditBase<C, E, F, EF, R> : AdvancedControl,  IDataSourceEntity<C, E, F, EF, R>, IDocument, IDetailsEditBase
      where C : EntityCollectionBase<E>
      where E : EntityBase
      where F : FactoryBase<E, C, EF, R>, new()
      where EF : EntityFieldCollection
      where R : RelationCollection
   {
      /// <summary>
      /// Returns an upload (import) control for the given entityfield.
      /// </summary>
      private Control CreateFileUploadControl(EntityField entityField)
      {
         // The label column takes the full percentage width and the button column is sized to fit
         // the button. The panel stays between 100 and 200 pixels wide and at most 20 pixels high, so
         // it fits a single editor row.
         TableLayoutPanel panel = new TableLayoutPanel()
         {
            ColumnStyles =
            {
               new ColumnStyle(SizeType.Percent, 100F),
               new ColumnStyle(SizeType.AutoSize)
            },
            MinimumSize = new System.Drawing.Size(100, 0),
            MaximumSize = new System.Drawing.Size(200, 20)
         };
         // The label starts empty and fills column 0, the percentage column, so it takes whatever
         // width the auto-sized button leaves.
         Label label = new Label() { Dock = DockStyle.Fill, Text = string.Empty };
         panel.Controls.Add(label, 0, 0);
         // The button's Tag holds the entity field, so the field this row belongs to can be read
         // back from the button itself.
         Button button = new Button() { Text = Producer.Data.DataContext.Current.Translations.fenladex_ellipsis, Dock = DockStyle.Fill, Tag = entityField };
         button.Click +=
            delegate (object sender, EventArgs eventArgs)
            {
               // CheckFileExists makes the dialog refuse a typed name that does not exist, and
               // Multiselect false limits the choice to a single file.
               OpenFileDialog fileDialog = new OpenFileDialog() { CheckFileExists = true, Multiselect = false };
               DialogResult dialogResult = fileDialog.ShowDialog();
               // Cancelling or closing the dialog returns something other than OK, and then
               // nothing further happens.
               if (dialogResult == DialogResult.OK)
               {
                  Console.WriteLine(fileDialog.FileName);
               }
            };
         panel.Controls.Add(button, 1, 0);

         return panel;
      }

      /// <summary>
      /// Returns a checkbox for a bit field.
      /// </summary>
      private static CheckBox CreateCheckBoxControl()
      {
         // Anchoring to the left, top and right lets the checkbox stretch across its cell. The
         // padding is 3 pixels on the left, 6 on the right and 1 above and below, and the margin
         // is zero so the box lines up with the other editors.
         var control = new CheckBox
         {
            AutoSize = true,
            Padding = new Padding(3, 1, 6, 1),
            Margin = new Padding(0),
            Location = new System.Drawing.Point(0, 0),
            UseVisualStyleBackColor = true,
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right
         };
         return control;
      }

      /// <summary>
      /// Returns a time control.
      /// </summary>
      public static Draritix.Windows.Forms.NullableDateTimePicker CreateTimeControl()
      {
         // The picker's range is one week: MinDate is DateTimePicker.MinDateTime and MaxDate is
         // seven days later minus one second. The custom format shows only hours, minutes and
         // seconds, so a value of MinDateTime plus one day and 02:30:00 appears as "02:30:00".
         // ShowUpDown replaces the drop-down calendar with a spin control, and ShowCheckBox puts a
         // check box beside the value.
         NullableDateTimePicker control = new NullableDateTimePicker
         {
            Anchor = AnchorStyles.Left | AnchorStyles.Top,
            Width = 136,
            Margin = new Padding(0),
            MinDate = DateTimePicker.MinDateTime,
            MaxDate = DateTimePicker.MinDateTime.AddDays(7).AddSeconds(-1),
            Format = DateTimePickerFormat.Custom,
            CustomFormat = "HH:mm:ss",
            ShowUpDown = true,
            ShowCheckBox = true,
            ShowWeekNumbers = true
         };
         return control;
      }

      /// <summary>
      /// Returns a date time control.
      /// </summary>
      public static Draritix.Windows.Forms.NullableDateTimePicker CreateDateTimeControl()
      {
         // Unlike the time picker, no MinDate or MaxDate is set here, so the picker keeps its
         // default range. The format shows both the date and a 24-hour time, for example
         // "2000-01-31 14:05:00".
         NullableDateTimePicker control = new NullableDateTimePicker
         {
            Anchor = AnchorStyles.Left | AnchorStyles.Top,
            Width = 136,
            Margin = new Padding(0),
            Format = DateTimePickerFormat.Custom,
            CustomFormat = "yyyy-MM-dd HH:mm:ss",
            ShowCheckBox = true,
            ShowWeekNumbers = true
         };
         return control;
      }

      /// <summary>
      /// Returns a date control.
      /// </summary>
      public static Draritix.Windows.Forms.NullableDateTimePicker CreateDateControl()
      {
         // The same setup as the date-time picker, except that the format "yyyy-MM-dd" shows only
         // the date part of the value.
         NullableDateTimePicker control = new NullableDateTimePicker
         {
            Anchor = AnchorStyles.Left | AnchorStyles.Top,
            Width = 136,
            Margin = new Padding(0),
            Format = DateTimePickerFormat.Custom,
            CustomFormat = "yyyy-MM-dd",
            ShowCheckBox = true,
            ShowWeekNumbers = true
         };
         return control;
      }

      /// <summary>
      /// Raises the <see cref="TitleChanged"/> event to refresh the UI.
      /// </summary>
      protected void RefreshTitle()
      {
         // An exception thrown by a TitleChanged2 handler goes to the unexpected-exception
         // handler, so a failing subscriber does not break the caller.
         try
         {
            // Raise the event
            if (TitleChanged2 != null)
            {
               // The event args also carry this control, so a handler can read the new title from
               // them without casting the sender.
               TitleChanged2(this, new TitleChangedEventArgs(this));
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Refreshes the parent's title if the parent form has a title.
      /// </summary>
      private void RefreshParentTitle()
      {
         // Only a parent form that implements IGenericUIComponent gets its caption replaced by its
         // Title. A null ParentForm fails the type test, so a control that is not yet on a form
         // changes nothing.
         if (ParentForm is IGenericUIComponent)
         {
            ParentForm.Text = ((IGenericUIComponent)ParentForm).Title;
         }
      }

      /// <summary>
      /// Persists the record.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      public virtual bool Save()
      {
         try
         {
            // With no entity loaded, no hooks run and the method falls through to return false.
            if (entity != null)
            {
               if (ItemSaving2 != null)
               {
                  // All ItemSaving2 handlers run before Cancel is checked, so any one of them can
                  // stop the save by setting it.
                  ItemSavingEventArgs<E> savingEventArgs = new ItemSavingEventArgs<E>(entity);
                  ItemSaving2(this, savingEventArgs);

                  if (savingEventArgs.Cancel)
                  {
                     // Cancelled.
                     //
                     return false;
                  }
               }

               // The second saving hook runs only if ItemSaving2 did not cancel. A false result
               // stops the save before the entity is written.
               if (!RaiseItemSavingCompatible(entity))
               {
                  return false;
               }

               // If the entity's Save throws, control jumps to the catch, which returns false, and
               // neither saved hook runs.
               entity.Save();

               if (ItemSaved2 != null)
               {
                  Boolean valueFromParent = ItemSaved2(this, new ItemSavedEventArgs<E>(entity));
               }

               // The saved hooks run in a fixed order: ItemSaved2 first, then the compatible saved
               // hook.
               RaiseItemSavedCompatible(entity);

               return true;
            }
         }
         catch (Exception ex)
         {
            // Every failure, whether in a hook or in the entity's Save, ends with false after the
            // exception has been handled.
            UtilityBase.Current.HandleUnexpectedException(ex);
            return false;
         }

         // Reached only when entity is null.
         return false;
      }

      /// <summary>
      /// Declares that a control for a certain entityfield is invalid for display; like a shadowed combobox with less items.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      public void RefreshControlFor(EntityField entityField)
      {
         try
         {
            // A null field refreshes nothing.
            if (entityField != null)
            {
               // The loops do not stop at the first match, so every definition bound to this field
               // is handled, even one that appears in more than one group or column.
               foreach (DetailsEditGroupDefinition cellDefinitionForGroup in cellDefinitions.Values)
               {
                  foreach (DetailsEditColumnDefinition cellDefinitionForColumn in cellDefinitionForGroup)
                  {
                     foreach (DetailsEditFieldDefinition cellDefinitionDescription in cellDefinitionForColumn.Values)
                     {
                        // A definition matches when its DatabaseColumn compares equal to the given
                        // field with ==.
                        if (cellDefinitionDescription.DatabaseColumn == entityField)
                        {
                           // Found a match.
                           //
                           string control = cellDefinitionDescription.DisplayControl;
                           if (control != null)
                           {
                              switch (control)
                              {
                                 // These combo box kinds need nothing here and break straight
                                 // away. A control name not listed in the switch is skipped in the
                                 // same way.
                                 case "NullableComboBoxComboBox":
                                 case "NullableCustomComboBox":
                                 case "NullableStringComboBox":
                                 case "NullableIntegerComboBox":
                                 case "NullableLongComboBox":
                                 case "NullableDecimalComboBox":
                                 case "NullableDateTimeComboBox":
                                 case "NullableTimeSpanComboBox":
                                 case "NullableDateComboBox":
                                 case "NullableUIntegerComboBox":
                                 case "NullableULongComboBox":
                                    break;
                                 case "NullablePicklistComboBox":
                                    // The "as" cast gives null when the definition's control is
                                    // not a NullableComboBox, and then the refresh is skipped.
                                    NullableComboBox cellControl = cellDefinitionDescription.Control as NullableComboBox;

                                    if (cellControl != null)
                                    {
                                       RefreshPicklistDatasource(
                                          cellDefinitionDescription,
                                          cellControl
                                          );
                                    }
                                    break;
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Called always after DataSource has been setup.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      private void OnDataSourceChanged()
      {
         try
         {
            // The handler is removed from the previous item before it is added to the current one,
            // so field changes are only heard from the bound item. If the same item is bound
            // again, the removal comes first and the handler is not attached twice.
            if (Item != null)
            {
               // Data change notifications.
               //
               if (previousItem != null)
               {
                  // A new delegate instance can remove the old one because delegates compare equal
                  // when they have the same target and method.
                  previousItem.FieldChanged -= new FieldChangedEventHandler(Item_FieldChanged);
               }
               Item.FieldChanged += new FieldChangedEventHandler(Item_FieldChanged);
               previousItem = Item;
            }
            else if (previousItem != null)
            {
               // Data change notifications.
               //
               previousItem.FieldChanged -= new FieldChangedEventHandler(Item_FieldChanged);
            }

            // DataSourceChanged2 fires whether or not an item is bound, so subscribers also hear
            // when the data source is cleared.
            if (DataSourceChanged2 != null)
            {
               DataSourceChanged2(this, EventArgs.Empty);
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Returns the specified label control based on entity property and field name.
      /// </summary>
      public Control GetEditLabelControl(EntityField entityField, string fieldName = null)
      {
         // Each definition is checked by column first and then by key before the loop moves on. So
         // if an earlier definition matches fieldName and a later one matches entityField, the
         // earlier definition's label is returned.
         foreach (DetailsEditGroupDefinition cellDefinitionForGroup in cellDefinitions.Values)
         {
            foreach (DetailsEditColumnDefinition cellDefinitionForColumn in cellDefinitionForGroup)
            {
               foreach (DetailsEditFieldDefinition cellDefinitionDescription in cellDefinitionForColumn.Values)
               {
                  if ((entityField != null)
                     &&
                     (cellDefinitionDescription.DatabaseColumn == entityField))
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription.LabelControl;
                  }
                  else if (cellDefinitionDescription.Key == fieldName)
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription.LabelControl;
                  }
               }
            }
         }

         // Null when no definition matches either by column or by key.
         return null;
      }

      /// <summary>
      /// The edit control as the newer contract asks for it: by the column's field name, else by the
      /// key, in the same order as <see cref="GetEditControl(EntityField, string)"/>.
      /// </summary>
      Control IDetailsEditBase.GetEditControl(DatabaseColumn entityField, string fieldName)
      {
         // Here columns are compared by Name, not with ==, so a DatabaseColumn from the newer
         // contract finds a definition whose column has the same name. A definition with no column
         // goes straight to the key comparison.
         foreach (DetailsEditGroupDefinition cellDefinitionForGroup in cellDefinitions.Values)
         {
            foreach (DetailsEditColumnDefinition cellDefinitionForColumn in cellDefinitionForGroup)
            {
               foreach (DetailsEditFieldDefinition cellDefinitionDescription in cellDefinitionForColumn.Values)
               {
                  if (entityField != null && cellDefinitionDescription.DatabaseColumn != null && cellDefinitionDescription.DatabaseColumn.Name == entityField.Name)
                  {
                     return cellDefinitionDescription.Control;
                  }
                  else if (cellDefinitionDescription.Key == fieldName)
                  {
                     return cellDefinitionDescription.Control;
                  }
               }
            }
         }

         return null;
      }

      /// <summary>
      /// The control library's document contract: its document manager is handed on as the newer
      /// contract's.
      /// </summary>
      void Draritix.Windows.Forms.IDocument.Initialize(Draritix.Windows.Forms.IDocumentManager documentManager)
      {
         // The manager is wrapped by NewerScreenDocumentManager.For and passed to the public
         // Initialize, so an override of Initialize also runs on this path.
         Initialize(NewerScreenDocumentManager.For(documentManager));
      }

      /// <summary>
      /// Returns the specified edit control based on entity property and field name.
      /// </summary>
      public Control GetEditControl(EntityField entityField, string fieldName = null)
      {
         // Returns the first match, with the column checked before the key for each definition,
         // the same order as GetEditLabelControl and GetCellDefinition. A null entityField leaves
         // only the key comparison.
         foreach (DetailsEditGroupDefinition cellDefinitionForGroup in cellDefinitions.Values)
         {
            foreach (DetailsEditColumnDefinition cellDefinitionForColumn in cellDefinitionForGroup)
            {
               foreach (DetailsEditFieldDefinition cellDefinitionDescription in cellDefinitionForColumn.Values)
               {
                  if ((entityField != null)
                     &&
                     (cellDefinitionDescription.DatabaseColumn == entityField))
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription.Control;
                  }
                  else if (cellDefinitionDescription.Key == fieldName)
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription.Control;
                  }
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Returns the specified control based on entity property and field name.
      /// </summary>
      public DetailsEditFieldDefinition GetCellDefinition(EntityField entityField, string fieldName = null)
      {
         // Returns the matching definition itself, which gives access to both its edit control and
         // its label control.
         foreach (DetailsEditGroupDefinition cellDefinitionForGroup in cellDefinitions.Values)
         {
            foreach (DetailsEditColumnDefinition cellDefinitionForColumn in cellDefinitionForGroup)
            {
               foreach (DetailsEditFieldDefinition cellDefinitionDescription in cellDefinitionForColumn.Values)
               {
                  if ((entityField != null)
                      &&
                      (cellDefinitionDescription.DatabaseColumn == entityField))
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription;
                  }
                  else if (cellDefinitionDescription.Key == fieldName)
                  {
                     // Found a match.
                     //
                     return cellDefinitionDescription;
                  }
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Deactivate.
      /// </summary>
      /// <returns>Boolean if deactivation succeeded. If not, activation may not start.</returns>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      virtual public Boolean Deactivate()
      {
         try
         {
            // Without a document manager, the toolstrip is left where it is, but the document is
            // still marked as not activated.
            if (documentManager != null)
            {
               // Remove the associated toolstrip from the panel of the document manager.
               //
               if (documentManager.DefaultToolStripPanel != null
                  && toolStrip != null)
               {
                  // Removing the toolstrip from the manager's default panel takes this document's
                  // commands off the screen while it is inactive.
                  documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
               }
            }

            // isActivated is cleared only if nothing before it threw.
            isActivated = false;
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }

         // Returns true on every path, including after an exception has been handled.
         return true;
      }

      /// <summary>
      /// Initializes the document when it becomes visible or gains focus.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      virtual public void Initialize(IDocumentManager documentManager)
      {
         try
         {
            // This only stores the manager for later use, for example by Deactivate when it
            // removes the toolstrip. Nothing is added to the screen here.
            this.documentManager = documentManager;
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }
   }
}
