/*
 * Couples a lock toggle button, drawn as a PictureBox, to one edit control. The lock state itself
 * lives elsewhere and is read and written only through the getValue and setValue delegates. A
 * click runs the central model password check; when it passes, the click inverts the value and
 * calls Update, which picks the icon and decides whether the control is enabled and the button
 * shown. The constructor does not call Update, so the caller must call it once to bring the button
 * and control in line with the initial value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Producer.Composition.Properties;

namespace Draritix.Producer.Composition.Editors
{
  /// <summary>
  /// Locker for editing controls.
  /// </summary>
  public class Locker
  {
    #region Fields  

    /// <summary>
    /// All six fields are set once by the constructor through private setters and never reassigned;
    /// none of them is checked for null.
    /// </summary>
    private EditorBase         _masterControl;
    private Control            _editControl;
    private PictureBox         _button;
    private Action<bool>       _setValue;
    private Func<bool>         _getValue;
    private Func<bool>         _fromCentralModel;

    #endregion // Fields

    #region Constructor and disposal  

    public Locker(  EditorBase masterControl
                 ,  Control editControl
                 ,  PictureBox button
                 ,  Action<bool> setValue
                 ,  Func<bool> getValue
                 ,  Func<bool> fromCentralModel)
    {
      MasterControl = masterControl;
      EditControl = editControl;
      Button = button;
      SetValue = setValue;
      GetValue = getValue;
      FromCentralModel = fromCentralModel;

      Button.MinimumSize = new Size( 18, 30 );
      Button.Click += (sender, args) =>
        {
          // The value flips only when the password check returns true.
          if (    Utility.Current.CheckCentralModelLockPassword( MasterControl.ModelCache.Document )
               )
          {
            // Update runs right after the flip so the icon and the control's enabled state reflect
            // the new value at once.
            SetValue( !GetValue() );
            Update();
          }
        };
    }    

    #endregion // Constructor and disposal   
  
    #region Properties  

    public EditorBase MasterControl
    {
      get { return _masterControl; }
      private set { _masterControl = value; }
    }

    public Control EditControl
    {
      get { return _editControl; }
      private set { _editControl = value; }
    }

    public PictureBox Button
    {
      get { return _button; }
      private set { _button = value; }
    }

    public Action<bool> SetValue
    {
      get { return _setValue; }
      private set { _setValue = value; }
    }

    public Func<bool> GetValue
    {
      get { return _getValue; }
      private set { _getValue = value; }
    }

    public Func<bool> FromCentralModel
    {
      get { return _fromCentralModel; }
      private set { _fromCentralModel = value; }
    }

    #endregion // Properties
  
    #region Event handling  

    public void Update()
    {
      bool locked = GetValue();

      if ( locked )
      {
        Button.Image = Resources.unlock_16;
      }
      else
      {
        Button.Image = Resources.lock_16;
      }

      // Outside a central model the lock is ignored: the control stays editable and the button is
      // hidden, whatever GetValue returns. Example: GetValue true and FromCentralModel true give
      // the unlock icon, an enabled control and a visible button.
      if ( FromCentralModel())
      {
        EditControl.Enabled = locked;
        Button.Visible = true;
      }
      else
      {
        EditControl.Enabled = true;
        Button.Visible = false;
      }
    }

    #endregion // Event handling
  }
}
