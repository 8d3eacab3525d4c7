/*
 * Edits one parameter record in a form whose eight fields are data-bound through
 * modelBindingSource, each with a lock icon beside it. The constructor wires a Locker per field,
 * and SetDataSource must then supply the record. UpdateLocks rebinds the form to that record and
 * refreshes every locker. The binding and all locker delegates read the private model field, which
 * is the state tying these steps together.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Composition.Editors
{
    public partial class ModelParameterEdit : EditorBase
    {
        /// <summary>
        /// The parameter being edited. It is separate from the Model property, which SetDataSource
        /// fills with the owning icn_models_v record, and it stays null until SetDataSource runs.
        /// </summary>
        private icn_parameters_v model;

        public ModelParameterEdit()
        {
            try
            {
                InitializeComponent();

                _lockers = new List<Locker>();

                // These delegates read the model field when invoked, not when created, so they
                // follow whichever parameter SetDataSource last assigned. If invoked while model
                // is still null, they would throw NullReferenceException. This one predicate is
                // shared by all eight lockers.
                Func<bool> isCentralModelItem = delegate { return model.prr_from_central_model_flag; };


                // Each locker pairs a control with the lock icon in column 0 of the same table row
                // (for example, the value text box and pictureBox7 both sit in row 2), plus a
                // setter and getter for that field's own prr_lock_ flag.
                _lockers.Add(new Locker(this, prr_code_TextBox, pictureBox5,
                                            delegate(bool value) { model.prr_lock_code = value; },
                                            delegate { return model.prr_lock_code; },
                                            isCentralModelItem
                                       )
                            );

                _lockers.Add(new Locker(this, prr_description_TextBox, pictureBox3,
                                            delegate(bool value) { model.prr_lock_description = value; },
                                            delegate { return model.prr_lock_description; },
                                            isCentralModelItem
                                       )
                            );
                _lockers.Add(new Locker(this, prr_value_TextBox, pictureBox7,
                                            delegate(bool value) { model.prr_lock_value = value; },
                                            delegate { return model.prr_lock_value; },
                                            isCentralModelItem
                                       )
                            );
                // The check box is bound to prr_list_display_flag, while its lock flag is
                // prr_lock_display_flag.
                _lockers.Add(new Locker(this, prr_display_value_checkBox, pictureBox8,
                                            delegate(bool value) { model.prr_lock_display_flag = value; },
                                            delegate { return model.prr_lock_display_flag; },
                                            isCentralModelItem
                                       )
                            );

                _lockers.Add(new Locker(this, prr_list_source_TextBox, pictureBox1,
                                            delegate(bool value) { model.prr_lock_list_source = value; },
                                            delegate { return model.prr_lock_list_source; },
                                            isCentralModelItem
                                       )
                            );
                _lockers.Add(new Locker(this, prr_list_code_field_TextBox, pictureBox2,
                                            delegate(bool value) { model.prr_lock_list_code_field = value; },
                                            delegate { return model.prr_lock_list_code_field; },
                                            isCentralModelItem
                                       )
                            );
                _lockers.Add(new Locker(this, prr_list_value_field_TextBox, pictureBox6,
                                            delegate(bool value) { model.prr_lock_list_value_field = value; },
                                            delegate { return model.prr_lock_list_value_field; },
                                            isCentralModelItem
                                       )
                            );
                _lockers.Add(new Locker(this, prr_list_sort_expression_TextBox, pictureBox4,
                                            delegate(bool value) { model.prr_lock_list_sort_expression = value; },
                                            delegate { return model.prr_lock_list_sort_expression; },
                                            isCentralModelItem
                                       )
                            );
            }
            catch (Exception exception)
            {
                // Failures go to the shared handler and are not rethrown, so the control is still
                // created, holding only the lockers added before the failure.
                Boolean toRethrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }
        public void SetDataSource(ModelCache modelCache, icn_models_v model, icn_parameters_v parameter)
        {
            try
            {
                this.Model             = model;
                this.ModelCache        = modelCache;
                // This must be set before UpdateLocks, which binds the form to it and whose
                // lockers read it.
                this.model             = parameter;

                UpdateLocks();
            }
            catch (Exception exception)
            {
                Boolean toRethrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }
        void UpdateLocks()
        {
            try
            {
                // Rebinding points every bound control at this record, and because the bindings
                // use OnPropertyChanged, edits are written to it as they are typed.
                modelBindingSource.DataSource = model;

                foreach (Locker locker in _lockers)
                {
                    // Lockers are updated in the order they were added, after the binding change
                    // above.
                    locker.Update();
                }
            }
            catch (Exception exception)
            {
                Boolean toRethrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }
    }
}
