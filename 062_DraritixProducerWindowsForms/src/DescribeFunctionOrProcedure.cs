/*
 * Shows a read-only description of one database routine or object as label/value rows in a
 * two-column grid. Each of the three SetDataSource overloads stores one source, clears the others
 * and calls ProcessContent. ProcessContent picks the first source present, in the order DML spec,
 * package plus function, native routine, and writes the derived strings into the value controls.
 * Exceptions in either step go to ApplicationErrorHelper and are not rethrown. Initialize,
 * Activate and Deactivate let a document manager host the control.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;

namespace Draritix.Producer.Windows.Forms
{
    public partial class DescribeFunctionOrProcedure : AdvancedControl, IDocument
    {
        /// <summary>
        /// After any SetDataSource call, at most one of the DML spec, the package pair and the
        /// routine is set, which is what ProcessContent relies on when choosing a branch.
        /// </summary>
        private PredefinedPackage                 _package;
        private PredefinedPackageFunction         _packageFunction;
        private IDmlObjectSpec                    _dmlObjectSpec;
        private NativeRoutine                     _routine;
        private string                            _objectType;
        /// <summary>
        /// Optional suffix for the call-safe name, appended after "@"; null or empty adds nothing.
        /// </summary>
        private string                            _dataContainerAlias;
        private IDocumentManager                  _documentManager;

        public DescribeFunctionOrProcedure()
        {
            // The designer fills every value control with "-" until a data source is set.
            this.InitializeComponent();
        }

        /// <summary>
        /// For a DML spec only the name and type are shown. A null spec throws while ObjectType is
        /// read, before ProcessContent runs, so the display keeps its old values while the fields
        /// already hold the new state.
        /// </summary>
        public void SetDataSource(IDmlObjectSpec dmlObjectSpec, string dataContainerAlias)
        {
            try
            {
                _dmlObjectSpec        = dmlObjectSpec;
                // The other sources must be cleared, because a stale package or routine would
                // otherwise be shown if this source were null.
                _package              = null;
                _packageFunction      = null;
                _routine              = null;
                _objectType           = dmlObjectSpec.ObjectType;
                _dataContainerAlias   = dataContainerAlias;

                this.ProcessContent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Both the package and the function must be non-null; with a null package, ProcessContent
        /// falls through to the branch that clears every row.
        /// </summary>
        public void SetDataSource(PredefinedPackage package, PredefinedPackageFunction packageFunction, string dataContainerAlias)
        {
            try
            {
                _dmlObjectSpec        = null;
                _package              = package;
                _packageFunction      = packageFunction;
                _routine              = null;
                _objectType           = packageFunction.ObjectType;
                _dataContainerAlias   = dataContainerAlias;

                this.ProcessContent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Shows a native routine, filling schema, qualified name and return type from it.
        /// </summary>
        public void SetDataSource(NativeRoutine routine, string dataContainerAlias)
        {
            try
            {
                _dmlObjectSpec        = null;
                _package              = null;
                _packageFunction      = null;
                _routine              = routine;
                _objectType           = routine.ObjectType;
                _dataContainerAlias   = dataContainerAlias;

                this.ProcessContent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Every branch assigns all nine locals, so each value control is overwritten and nothing
        /// from an earlier source remains visible.
        /// </summary>
        private void ProcessContent()
        {
            try
            {
                string name;
                string schemaName;
                string fullyQualifiedName;
                string callSafeName;
                string type;
                string returnType;
                string example;
                string description;
                bool valid;

                if (_dmlObjectSpec != null)
                {
                    name                = _dmlObjectSpec.Name;
                    schemaName          = null;
                    fullyQualifiedName  = null;
                    callSafeName        = null;
                    type                = _objectType;
                    returnType          = null;
                    example             = null;
                    description         = null;
                    valid               = true;
                }
                else if (_package != null && _packageFunction != null)
                {
                    string callSafeRoutineName;
                    // With package "P", function "F" and alias "db1" this gives "P.F@db1"; with no
                    // alias it gives "P.F".
                    if (!string.IsNullOrEmpty(_dataContainerAlias))
                    {
                        callSafeRoutineName =
                            _package.Name
                            + "."
                            + _packageFunction.Name
                            + "@"
                            + _dataContainerAlias;
                    }
                    else
                    {
                        callSafeRoutineName =
                            _package.Name
                            + "."
                            + _packageFunction.Name;
                    }
                    name                = _packageFunction.Name;
                    schemaName          = null;
                    // For a package function the full name and the call-safe name are the same
                    // string.
                    fullyQualifiedName  = callSafeRoutineName;
                    callSafeName        = callSafeRoutineName;
                    type                = _objectType;
                    // Both package texts are passed through the shared translator before display.
                    returnType          = ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, _packageFunction.Description);
                    example             = null;
                    description         = ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, _packageFunction.Documentation);
                    valid               = true;
                }
                else if (_routine != null)
                {
                    string callSafeRoutineName;
                    if (!string.IsNullOrEmpty(_dataContainerAlias))
                    {
                        // With qualified name "S.R" and alias "db1" this gives "S.R@db1"; the
                        // full-name row keeps "S.R" without the alias.
                        callSafeRoutineName = _routine.QualifiedName + "@" + _dataContainerAlias;
                    }
                    else
                    {
                        callSafeRoutineName = _routine.QualifiedName;
                    }

                    name                = _routine.Name;
                    schemaName          = _routine.SchemaName;
                    fullyQualifiedName  = _routine.QualifiedName;
                    callSafeName        = callSafeRoutineName;
                    type                = _objectType;
                    returnType          = _routine.ReturnDatabaseDataType;
                    example             = null;
                    description         = null;
                    valid               = true;
                }
                else
                {
                    // With no source set, every row is cleared.
                    name                = null;
                    schemaName          = null;
                    fullyQualifiedName  = null;
                    callSafeName        = null;
                    type                = null;
                    returnType          = null;
                    example             = null;
                    description         = null;
                    valid               = true;
                }

                nameValue.Text               = name;
                shortNameValue.Text          = schemaName;
                fullQualifiedNameValue.Text  = fullyQualifiedName;
                callSafeNameValue.Text       = callSafeName;
                objectTypeValue.Text         = type;
                descriptionValue.Text        = returnType;
                exampleValue.Text            = example;
                documentationValue.Text      = description;
                // valid is true in every branch, so the box is always checked; the designer sets
                // AutoCheck to false so the user cannot toggle it.
                validValue.Checked           = valid;
            }
            catch (Exception ex)
            {
                // Controls assigned before a failure keep their new text, so the display can end
                // up mixed between the old and new source.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, LoggingLevel.Error, null, null);
            }
        }

        public IDocumentManager DocumentManager
        {
            get
            {
                return this._documentManager;
            }
            private set
            {
                this._documentManager = value;
            }
        }

        /// <summary>
        /// By the ShouldSerialize naming convention, returning false keeps the designer from
        /// writing DocumentManager into generated code.
        /// </summary>
        public bool ShouldSerializeDocumentManager()
        {
            return false;
        }

        /// <summary>
        /// Switching to this document needs no work, because the content is set only through
        /// SetDataSource.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Always allows switching away, since the control holds nothing that could be edited and
        /// lost.
        /// </summary>
        public bool Deactivate()
        {
            return true;
        }

        /// <summary>
        /// The only place the manager is set, because the property setter is private.
        /// </summary>
        public void Initialize(IDocumentManager documentManager)
        {
            this.DocumentManager = documentManager;
        }
    }
}
