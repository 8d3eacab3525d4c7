using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


using Draritix.Basics;
using Draritix.Data.Resources;

#region Usings for user code
#endregion

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Window for editing the parameters.
   /// </summary>
   public partial class EditParametersWindow
      : RibbonWindowBase<EditParametersViewModel>
   {
      #region "Constructor"

      /// <summary>
      /// Constructor for the window to edit the parameters.
      /// </summary>
      public EditParametersWindow(
         GlobalState            owner,
         ExecutionOptions       executionOptions,
         EditParametersViewModel  model)
         : base(owner, executionOptions, model)
      {
         // InitializeComponent runs before DataContext is assigned, so the bindings declared in
         // XAML resolve against the model once it is set.
         InitializeComponent();

         DataContext = model;
      }
      #endregion

      #region EscapeKey

      /// <summary>
      /// Returns whether the Escape key should be disabled.
      /// </summary>
      protected override bool DisableEscapeKey
      {
         // Escape is disabled here, so pressing it does not close the window. Leaving this dialog
         // has to go through its explicit actions.
         get
         {
            return true;
         }
      }
      #endregion
   }
}
