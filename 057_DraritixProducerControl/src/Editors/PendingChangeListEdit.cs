/*
 * Hosts a single PendingChangeList that fills the whole control. SetDataSource hands its arguments
 * to that list unchanged. Exceptions are reported through ApplicationErrorHelper, using the
 * caller's owner in SetDataSource and the inherited fields in the constructor.
 */
using System;
using System.Collections.Generic;
using Draritix.Producer.Windows.Forms;

using System.Windows;
using System.Windows.Forms;
using Draritix.Producer;
using Draritix.Producer.Control;
using Draritix.Basics;

namespace Draritix.Producer.Control.Editors
{
    public partial class PendingChangeListEdit : EditorBase
    {
        public PendingChangeListEdit()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, e);
            }
        }

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, List<iea_pending_changes_v> pendingChanges)
        {
            try
            {
                pendingChangeList1.SetDataSource(
                    owner, executionOptions, settings, pendingChanges);
            }
            catch (Exception e2)
            {
                // Uses the owner and options passed in, unlike the constructor, which has none.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, e2);
            }
        }
    }
}
