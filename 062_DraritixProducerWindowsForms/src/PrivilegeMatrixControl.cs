/*
 * Hosts a WPF matrix control inside a Windows Forms container and passes document lifecycle calls
 * through to it. The WPF control is made by the factory on the first Activate, and only if it
 * implements IDocument does it get Initialize, Activate and Deactivate. The document manager can
 * arrive before or after that first activation and still reaches the inner control.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Windows.Forms.Integration;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms;

public class PrivilegeMatrixControl : AdvancedControl, IDocument
{
    private readonly Func<UserControl> _matrixFactory;
    private IDocumentManager _documentManager;
    private IDocument _innerControl;

    public PrivilegeMatrixControl(Func<UserControl> matrixFactory, string guiAction)
    {
        _matrixFactory = matrixFactory;

        NameGuiAction(guiAction);
    }

    public void Activate()
    {
        try
        {
            // The ElementHost and the WPF control are built lazily on first activation rather than
            // in the constructor.
            if (_innerControl == null)
            {
                var wrapperControl = new ElementHost()
                {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };

                Controls.Add(wrapperControl);

                UserControl matrixControl = _matrixFactory();
                wrapperControl.Child = matrixControl;

                _innerControl = matrixControl as IDocument;
                // Covers Initialize being called before the inner control exists; the stored
                // manager is handed over here.
                _innerControl?.Initialize(_documentManager);
            }
            
            _innerControl?.Activate();


        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                messageId: null,
                ex
            );
        }
    }

    public bool Deactivate()
    {
        try
        {
            if (_innerControl != null)
            {
                return _innerControl.Deactivate();
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                ownerClass,
                executionOptionsClass,
                messageId: null,
                ex
            );
        }
        
        // With no inner document, or after an exception was reported, deactivation is allowed.
        return true;
    }

    public void Initialize(IDocumentManager documentManager)
    {
        _documentManager = documentManager;

        // Covers Initialize coming after activation; before that _innerControl is null and the
        // manager is only stored.
        _innerControl?.Initialize(_documentManager);
    }

    public IDocumentManager DocumentManager
    {
        get
        {
            return _documentManager;
        }
    }
}
