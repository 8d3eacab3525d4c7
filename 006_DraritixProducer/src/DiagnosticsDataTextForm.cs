/*
 * Shows a diagnostics console form. Show checks form access, prints the translation count for the
 * default language as one padded line and then offers a single menu item, handled by the base menu
 * loop, that purges the LOB cache.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using JetBrains.Annotations;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

[UsedImplicitly]
public class DiagnosticsDataTextForm : ConsoleMenuForm
{
  #region Methods

  /// <summary>
  /// Purges the LOB cache. Any exception goes to ApplicationErrorHelper instead of leaving the menu
  /// handler.
  /// </summary>
  private void HandlerPurgeImages(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      UtilityBaseCore
        .Current
        .PurgeLobCache(owner
                     , executionOptions
                     );
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper
        .HandleUnexpectedException(owner
                                 , executionOptions
                                 , null
                                 , ex
                                 );
    }
  }

  /// <summary>
  /// Access is checked before printing. The count line is printed each time Show runs, before the
  /// menu appears.
  /// </summary>
  public override bool Show(GlobalState owner, ExecutionOptions executionOptions)
  {
    UtilityBaseCore
      .Current
      .CheckFormFunctionAccess(owner
                             , executionOptions
                             , "fenladex_diagnostics"
                             );

    // A list of label and value pairs, so further diagnostic rows can be added in the same layout.
    // The count is formatted with N0.
    var items =
      new List<Tuple<string, string>>
      {
        new Tuple<string, string>(DataContext.Current.Translations.fenladex_translations,
                                  $"{Helpers.Translations.GetTranslationCountDefaultLanguage(owner, executionOptions):N0}")
      };

    foreach (Tuple<string, string> item in items)
    {
      // The label is padded to 40 characters, and a null label produces only the separator and
      // value.
      string fullLine = item.Item1?.PadRight(40) + " " + item.Item2;

      ConsoleUtility.Print(owner
                         , executionOptions
                         , fullLine
                         , false
                         , true
                         , ConsoleColor.Gray
                         );
    }

    // Initial capacity 8, with one item, keyed "1".
    var menuItems = new List<ConsoleMenuItem>(8);

    menuItems
      .Add(new ConsoleMenuItem(owner
                             , executionOptions
                             , "1"
                             , DataContext.Current.Translations.fenladex_purge_images
                             , HandlerPurgeImages
                             ));

    // MenuItems must be assigned before base.Show presents them.
    MenuItems = menuItems;

    return base.Show(owner, executionOptions);
  }

  /// <summary>
  /// The title is the translated data caption.
  /// </summary>
  public DiagnosticsDataTextForm(
    GlobalState      owner
  , ExecutionOptions executionOptions
  )
    : base(owner
         , executionOptions
         , DataContext.Current.Translations.fenladex_data
         , null
         , null
         , null)
  {
  }

  #endregion Methods
}
