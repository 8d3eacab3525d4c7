/*
 * Shows two content trees side by side and marks how each node differs between the original and
 * the actual version. The constructor binds the window to the content-compare view model and sets
 * the header names from the first child of the compared root. Tree node labels are built lazily:
 * `XamDataTree_NodeExpansionChanging` calls `LoadTreeNode` for each child when a node is expanded,
 * and `LoadTreeNode` uses `SpanMaker` to colour the text by edit kind. Selecting a node fills the
 * property-difference grid. `LoadImages` must run before `GetImageForChild`, because the lookup
 * reads the static image table that `LoadImages` fills.
 */
using Infragistics.Controls.Menus;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Model;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Interaction logic for TreeCompareView.xaml
   /// </summary>
   public partial class TreeCompareView
   {
      /// <summary>
      /// Shared by every window instance and filled once by `LoadImages`; it stays null until then,
      /// so `GetImageForChild` throws if called first.
      /// </summary>
      private static Dictionary< string, ImageSource > PreloadImages = null;

      /// <summary>
      /// Created per window; the constructor and the event handlers below all read the same
      /// `ContentCompare` instance from it, so the checkbox handlers and the tree selection act on
      /// the view model the window is bound to.
      /// </summary>
      private ViewModelLocator viewModelLocator;

      // I choose this to create a margin around the Content of a label.
      // It is too small in my eyes but I keep it like this.
      // When to large the label needs to be resized and this works badly.
      private static Thickness moreRightLessBottom = new Thickness( 1, 0, 1, 1 );

      /// <summary>
      /// `onlyShowDifferences` lets a caller open the window with the filter already on, which has
      /// the same effect as ticking the checkbox. The header text is read from
      /// `ComparedContents.Children[0]`, so the compared root must have at least one child or the
      /// indexer throws.
      /// </summary>
      public TreeCompareView( int numberOfNodesProcessed, bool onlyShowDifferences = false )
      {
         viewModelLocator = new ViewModelLocator();

         // `InitializeComponent` has to run before any named element (`homeTab`, `makePatch`, the
         // tree names) is touched, or those fields are still null.
         InitializeComponent();

         DataContext = viewModelLocator.ContentCompare;

         homeTab.Header = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_home_tab;

         Title = string.Concat( Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_compare_contents,
            " ",
            viewModelLocator.ContentCompare.ComparedContents.Name,
            string.Empty );

         makePatch.Label = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_create_patch;
         // Only the exit caption goes through `ConvertWFTranslationToWPF`; the other captions are
         // assigned as the translation strings stand.
         CloseButton.Header = UtilityBase.Current.ConvertWFTranslationToWPF( Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_exit );

         Draritix.Producer.Windows.Forms.Model.TreeNode node = viewModelLocator.ContentCompare.ComparedContents.Children[ 0 ];

         string originalName = null;
         string actualName = null;

         // A name difference means the node was renamed, so each side shows its own name;
         // otherwise both headers show the same name.
         if( node.NodeEdit != null && node.NodeEdit.NameDifference != null )
         {
            originalName = node.NodeEdit.NameDifference.original;
            actualName = node.NodeEdit.NameDifference.actual;
         }
         else
         {
            originalName = node.Name;
            actualName = node.Name;
         }

         // The tooltips are set before the truncation below, so they always carry the full name,
         // plus the point in time in parentheses when one is attached.
         LeftTreeName.ToolTip = node.PointInTimeLeft != null ? string.Concat( originalName, " (", node.PointInTimeLeft.ToString(), ")" ) : originalName;
         RightTreeName.ToolTip = node.PointInTimeRight != null ? string.Concat( actualName, " (", node.PointInTimeRight.ToString(), ")" ) : actualName;

         // When there is a pit attached, there needs more space for display at the top.
         if( originalName.Length > 80 )
         {
            if( node.PointInTimeLeft != null )
            {
               // With a point in time, the name is cut harder to 69 characters and followed by
               // "... (", the point in time and ")", so the header text can still exceed 80
               // characters when that value is long.
               originalName = string.Concat( originalName.Substring( 0, 69 ), "... (", node.PointInTimeLeft.ToString(), ")" );
            }
            else if( originalName.Length > 80 )
            {
               originalName = originalName.Substring( 0, 79 ) + "…";
            }
         }

         // The right-hand name follows the same rules as the left, using `PointInTimeRight`.
         if( actualName.Length > 80 )
         {
            if( node.PointInTimeRight != null )
            {
               actualName = string.Concat( actualName.Substring( 0, 69 ), "... (", node.PointInTimeRight.ToString(), ")" );
            }
            else if( actualName.Length > 80 )
            {
               actualName = actualName.Substring( 0, 79 ) + "…";
            }
         }

         RightTreeName.Text = actualName;
         LeftTreeName.Text = originalName;

         if( onlyShowDifferences )
         {
            viewModelLocator.ContentCompare.OnlyShowDifferences = true;
            // `UpdateLayout` on both trees after changing the flag makes them lay out again at
            // once; the checkbox handlers below do the same.
            OriginalTree.UpdateLayout();
            ActualTree.UpdateLayout();
         }
      }


      /// <summary>
      /// Builds the two labels a node shows in the trees. `Left` holds icon plus plain name, and
      /// `Right` holds icon plus name styled by edit kind. Called for each child when its parent
      /// expands, so a node has no labels until then, and every expansion rebuilds them.
      /// </summary>
      public void LoadTreeNode( Draritix.Producer.Windows.Forms.Model.TreeNode node )
      {
         StackPanel inner1 = new StackPanel { Orientation = Orientation.Horizontal };
         Image img1 = new Image { Source = node.Icon, Margin=moreRightLessBottom };
         TextBlock tb1 = new TextBlock();
         // A null name becomes an empty string here. The right-hand spans receive `node.Name`
         // without this guard.
         tb1.Inlines.Add( node.Name != null ? node.Name : string.Empty );
         tb1.Margin=moreRightLessBottom;

         if( node.CollectionChanges != null )
         {
            // For collection nodes the left label appends the number of entries that exist on the
            // original side and differ: copy + delete + change. Example: copy 2, delete 1, change
            // 3 gives ", 6".
            tb1.Inlines.Add( ", " + ( node.CollectionChanges.CopyCount + node.CollectionChanges.DeleteCount + node.CollectionChanges.ChangeCount) );
         }

         inner1.Children.Add( img1 );
         inner1.Children.Add( tb1 );
         node.Left = new Label { Content = inner1 };
         StackPanel inner2 = new StackPanel { Orientation = Orientation.Horizontal };
         TextBlock tb2 = new TextBlock();
         // `Right` is created before the branches so that the cases below can set its tooltip
         // before its content is assigned.
         node.Right = new Label();
         // If `HasDifference` is true but neither `NodeEdit` nor `CollectionChanges` is set, or
         // the edit kind matches no case, `tb2` stays empty and only the icon shows.
         if( !node.HasDifference )
         {
            tb2.Inlines.Add( SpanMaker( Edit.Nothing, node.Name ) );
         }
         else
         {
            if( node.NodeEdit != null )
            {
               switch( node.NodeEdit.Change )
               {
                  case Edit.Copy:
                     tb2.Inlines.Add( SpanMaker( Edit.Copy, node.Name ) );
                     node.Right.ToolTip = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_copy;
                     break;

                  case Edit.Replace:
                     if( node.NodeEdit.NameDifference == null )
                     {
                        tb2.Inlines.Add( SpanMaker( Edit.Replace, node.Name ) );
                     }
                     else
                     {
                        // For a renamed node the whole text block is taken from `DataConverter`,
                        // which renders the name difference. Its tooltip is copied onto the label
                        // because the label, not the block, is what the tree shows.
                        tb2 = DataConverter.ConvertDifferenceCellToTextBlock( node.NodeEdit.NameDifference, Edit.Replace );
                        node.Right.ToolTip = tb2.ToolTip;
                     }

                     break;

                  case Edit.DeleteRight:
                  // Both delete directions and both insert directions share one style each, so the
                  // right label does not show which side the entry came from.
                  case Edit.DeleteLeft:
                     tb2.Inlines.Add( SpanMaker( Edit.DeleteRight, node.Name ) );
                     node.Right.ToolTip = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_delete_label;
                     break;

                  case Edit.InsertDown:
                  case Edit.InsertUp:
                     tb2.Inlines.Add( SpanMaker( Edit.InsertUp, node.Name ) );
                     node.Right.ToolTip = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_insert;
                     break;
               }
            }
            else if( node.CollectionChanges != null )
            {
               // The name itself stays unstyled; each nonzero count follows as " / n" in its edit
               // colour, in the fixed order copy, change, delete, insert. Zero counts are skipped.
               tb2.Inlines.Add( SpanMaker( Edit.Nothing, node.Name ) );

               if( node.CollectionChanges.CopyCount > 0 )
               {
                  tb2.Inlines.Add( SpanMaker( Edit.Copy, " / " ) );
                  tb2.Inlines.Add( SpanMaker( Edit.Copy, node.CollectionChanges.CopyCount.ToString() ) );
               }

               if( node.CollectionChanges.ChangeCount > 0 )
               {
                  tb2.Inlines.Add( SpanMaker( Edit.Replace, " / " ) );
                  tb2.Inlines.Add( SpanMaker( Edit.Replace, node.CollectionChanges.ChangeCount.ToString() ) );
               }

               if( node.CollectionChanges.DeleteCount > 0 )
               {
                  tb2.Inlines.Add( SpanMaker( Edit.DeleteLeft, " / " ) );
                  tb2.Inlines.Add( SpanMaker( Edit.DeleteLeft, node.CollectionChanges.DeleteCount.ToString() ) );
               }

               if( node.CollectionChanges.InsertCount > 0 )
               {
                  tb2.Inlines.Add( SpanMaker( Edit.InsertUp, " / " ) );
                  tb2.Inlines.Add( SpanMaker( Edit.InsertUp, node.CollectionChanges.InsertCount.ToString() ) );
               }

               // The tooltip reads "left total - right total": copy + delete + change on one side,
               // copy + insert + change on the other. Example: copy 2, delete 1, change 3, insert
               // 4 gives "6 - 9".
               node.Right.ToolTip = (node.CollectionChanges.CopyCount + node.CollectionChanges.DeleteCount + node.CollectionChanges.ChangeCount) + " - " + (node.CollectionChanges.CopyCount + node.CollectionChanges.InsertCount + node.CollectionChanges.ChangeCount);
            }
         }

         inner2.Children.Add( new Image { Source = node.Icon } );
         inner2.Children.Add( tb2 );

         // The margin is set after both children are added, so the icon and the text block get the
         // same spacing, including a `tb2` that came from `DataConverter`.
         foreach( FrameworkElement child in inner2.Children )
         {
            child.Margin = moreRightLessBottom;
         }

         node.Right.Content = inner2;

         // Raises change notification for `Right` so that a binding to it picks up the new label
         // object.
         node.OnPropertyChanged( "Right" );
      }

      /// <summary>
      /// Wraps `text` in a centred span and styles it by edit kind: Replace is royal blue with
      /// strikethrough, delete is maroon with a baseline line, and insert is green and bold.
      /// `Edit.Copy` and `Edit.Nothing` match no case and keep the inherited text style.
      /// </summary>
      private Span SpanMaker( Edit change, string text )
      {
         Span sp = new Span { BaselineAlignment = BaselineAlignment.Center };

         sp.Inlines.Add( new Run( text ) );

         switch( change )
         {
            case Edit.Replace:
               sp.Foreground = Brushes.RoyalBlue;
               TextDecoration tdR = new TextDecoration { Location = TextDecorationLocation.Strikethrough };
               sp.TextDecorations.Add( tdR );
               break;

            case Edit.DeleteLeft:
            case Edit.DeleteRight:
               sp.Foreground = Brushes.Maroon;
               TextDecoration tdD = new TextDecoration { Location = TextDecorationLocation.Baseline };
               sp.TextDecorations.Add( tdD );
               break;

            case Edit.InsertUp:
            case Edit.InsertDown:
               sp.Foreground = Brushes.Green;
               sp.FontWeight = FontWeights.Bold;
               break;
         }

         return sp;
      }

      /// <summary>
      /// Fills the static table on the first call only; later calls return at once. Each entry
      /// turns a resource bitmap into an `ImageSource` through `ConvertBitmapToBitmapImage`.
      /// </summary>
      public static void LoadImages()
      {
         if( PreloadImages == null )
         {
            PreloadImages = new Dictionary< string, ImageSource >();

            // Keys are the strings that `GetImageForChild` looks up. Several keys share one bitmap
            // resource, and the indexer replaces any existing entry, so a key written twice keeps
            // its last value and does not throw as `Add` would.
            PreloadImages[ "View" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.compare_properties_16 );

            // This key is the fallback that `GetImageForChild` returns for any entity type it does
            // not list.
            PreloadImages[ "InviCloudFolderImageArray" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.folder_open );
            PreloadImages[ /*APN*/    "CustomAttribute"   ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_apn_all );
            PreloadImages[ /*GSY*/    "CustomConnection"  ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_gsy_all );

            PreloadImages[ /*GTM*/    "Ordinal" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_gtm_all );
            PreloadImages[ /*CDE*/    "CustomObject" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_cde_all );
            PreloadImages[ /*CVE*/    "CustomObjectVersion" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_cve_all );
            PreloadImages[ /*LGE*/    "Lookup" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_lge_all );
            PreloadImages[ /*TLN*/    "Translation" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_tln_all );

            PreloadImages[ /*TBE*/    "TableDefinition" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_tbe_all );
            PreloadImages[ /*TCN*/    "TableColumn" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_tcn_all );
            PreloadImages[ /*IDX*/    "TableIndex" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_idx_all );

            PreloadImages[ /*ICN*/    "IndexColumn" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_icn_all );
            PreloadImages[ /*RCT*/    "Invicloud Folder" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_rct_all );
            PreloadImages[ /*ARE*/    "Invicloud View" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_are_all );
            PreloadImages[ /*VIW*/    "Github File" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_viw_all );
            PreloadImages[ /*VIW*/    "Database Schema User" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_viw_all );
            PreloadImages[ /*VCN*/    "Github View" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_vcn_all );

            PreloadImages[ /*MVE*/    "Host Message" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_mve_all );
            PreloadImages[ /*RCT*/    "Invicloud Folder" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_rct_all );
            PreloadImages[ /*VIW*/    "Github File" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_viw_all );
            PreloadImages[ /*VIW*/    "Global Universal View" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_viw_all );
            PreloadImages[ /*MDE*/    "Automatic View" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_mde_all );
            PreloadImages[ /*AUR*/    "Global Version User" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_aur_all );
            PreloadImages[ /*USR*/    "Database Role User" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_usr_all );
            PreloadImages[ /*URE*/    "User Group User" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_ure_all );
            PreloadImages[ /*AUR*/    "Global Version User" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_aur_all );
            PreloadImages[ /*FTN*/    "Host Table Function" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_ftn_all );
            PreloadImages[ /*RFN*/    "Host Table Row Function" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_rfn_all );
            PreloadImages[ /*RLE*/    "Universal View Row Context" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_rle_all );

            PreloadImages[ /*IAN*/    "Global Version Unit Attribute" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_ian_all );
            PreloadImages[ /*TAN*/    "Version Unit Attribute Translation" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_tan_all );
            PreloadImages[ /*MLE*/    "Host Object Lock" ] = UtilityBase.Current.ConvertBitmapToBitmapImage( Properties.Resources.frm_mle_all );
         }
      }

      /// <summary>
      /// Turns on the differences-only filter in the view model and lays out both trees again so
      /// the change shows at once.
      /// </summary>
      private void OnlyShowDifferent_Checked( object sender, RoutedEventArgs e )
      {
         viewModelLocator.ContentCompare.OnlyShowDifferences = true;
         OriginalTree.UpdateLayout();
         ActualTree.UpdateLayout();
      }

      /// <summary>
      /// Mirror of the checked handler: clears the filter and lays out both trees again.
      /// </summary>
      private void OnlyShowDifferent_Unchecked( object sender, RoutedEventArgs e )
      {
         viewModelLocator.ContentCompare.OnlyShowDifferences = false;
         OriginalTree.UpdateLayout();
         ActualTree.UpdateLayout();
      }

      /// <summary>
      /// The event fires before the expansion state changes, so the new state is the inverse of
      /// `e.Node.IsExpanded`. Only an expanding node gets its children's labels built. Collapsing
      /// leaves the existing labels in place.
      /// </summary>
      private void XamDataTree_NodeExpansionChanging( object sender, CancellableNodeExpansionChangedEventArgs e )
      {
         Draritix.Producer.Windows.Forms.Model.TreeNode n = e.Node.Data as Draritix.Producer.Windows.Forms.Model.TreeNode;
         n.IsExpanded = !e.Node.IsExpanded;
         if( n.IsExpanded )
         {
            foreach( Draritix.Producer.Windows.Forms.Model.TreeNode child in n.Children )
            {
               LoadTreeNode( child );
            }
         }
      }

      private void buttonCompareProperties_Click( object sender, RoutedEventArgs e )
      {
         // The button carries its tree node in `Tag`, so the button template has to bind `Tag` to
         // the node's data item.
         Draritix.Producer.Windows.Forms.Model.TreeNode treeNode = (sender as Button).Tag as Draritix.Producer.Windows.Forms.Model.TreeNode;

         if( treeNode.NodeEdit != null )
         {
            // The collection comes from the `Original` entity's factory, so `Original` has to be
            // non-null here. The original is added first and the actual second, which is the order
            // `ShowPropertyDifferences` receives.
            IEntityCollection coll = treeNode.NodeEdit.Original.Factory.CreateCollection();

            coll.Add( treeNode.NodeEdit.Original );
            coll.Add( treeNode.NodeEdit.Actual );

            PropertyCompareView.ShowPropertyDifferences( coll, treeNode.NodeEdit.CellDefinitions );
         }
      }

      /// <summary>
      /// Shows the property-difference grid only when the newly active node has an edit with cell
      /// definitions and an original entity. Otherwise the grid is hidden; `Hidden` keeps its
      /// layout space, unlike `Collapsed`.
      /// </summary>
      private void XamDataTree_ActiveNodeChanged( object sender, ActiveNodeChangedEventArgs e )
      {
         Draritix.Producer.Windows.Forms.Model.TreeNode node = e.NewActiveTreeNode.Data as Draritix.Producer.Windows.Forms.Model.TreeNode;

         if( node.NodeEdit != null && node.NodeEdit.CellDefinitions != null && node.NodeEdit.Original != null )
         {
            IEntityCollection coll = node.NodeEdit.Original.Factory.CreateCollection();
            coll.Add( node.NodeEdit.Original );
            coll.Add( node.NodeEdit.Actual );
            // This fills the shared `PropertyCompare` view model with original and actual in that
            // order, in the same way as the button handler, but shows the result inside this
            // window rather than in a separate view.
            viewModelLocator.PropertyCompare.CalculatePropertyDifferences( coll, node.NodeEdit.CellDefinitions );
            PropertyGrid.Visibility = Visibility.Visible;
         }
         else
         {
            PropertyGrid.Visibility = Visibility.Hidden;
         }
      }

      private void CloseButton_Click( object sender, RoutedEventArgs e )
      {
         this.Close();
      }

      /// <summary>
      /// Hands the whole compared root to a new `PatchComment` window, then closes this one. `Show`
      /// does not block, so the patch window stays open after this window closes.
      /// </summary>
      private void PatchButton_Click( object sender, RoutedEventArgs e )
      {
         var controller = new PatchComment();
         controller.AddNode( viewModelLocator.ContentCompare.ComparedContents );
         controller.Show();

         this.Close();
      }
      /// <summary>
      /// Picks the icon for an entity by testing its type in a fixed order and returning on the
      /// first match, so if one listed type derived from another, the earlier test would win. A
      /// null `child`, or a type not listed, gets the fallback image. Some types share an image:
      /// both ref-constraint types map to "Invicloud Folder", and both language types map to
      /// "Lookup".
      /// </summary>
      public static ImageSource GetImageForChild( IEntity child )
      {
         if( child as ApplicationsEntity != null )
         {
            return PreloadImages[ "CustomAttribute" ];
         }
         if( child as GlossariesEntity != null )
         {
            return PreloadImages[ "CustomConnection" ];
         }
         if( child as GlossaryTermsVEntity != null )
         {
            return PreloadImages[ "Ordinal" ];
         }
         if( child as CodesEntity != null )
         {
            return PreloadImages[ "CustomObject" ];
         }
         if( child as FenladexCodeValuesVEntity != null )
         {
            return PreloadImages[ "CustomObjectVersion" ];
         }
         if( child as ApnLanguagesEntity != null )
         {
            return PreloadImages[ "Lookup" ];
         }
         if( child as FenladexTranslationsEntity != null )
         {
            return PreloadImages[ "Translation" ];
         }
         if( child as FenladexTablesVEntity != null )
         {
            return PreloadImages[ "TableDefinition" ];
         }
         if( child as TableColumnsEntity != null )
         {
            return PreloadImages[ "TableColumn" ];
         }
         if( child as IndexesEntity != null )
         {
            return PreloadImages[ "TableIndex" ];
         }
         if( child as IndexColumnsEntity != null )
         {
            return PreloadImages[ "IndexColumn" ];
         }
         if( child as RefConstraintsEntity != null )
         {
            return PreloadImages[ "Invicloud Folder" ];
         }
         if( child as AttributeRulesVEntity != null )
         {
            return PreloadImages[ "Invicloud View" ];
         }
         if( child as FenladexViewsVEntity != null )
         {
            return PreloadImages[ "Github File" ];
         }
         if( child as FenladexViewElementsEntity != null )
         {
            return PreloadImages[ "Database Schema User" ];
         }
         if( child as ViewColumnsEntity != null )
         {
            return PreloadImages[ "Github View" ];
         }
         if( child as ModuleViewUsagesEntity != null )
         {
            return PreloadImages[ "Host Message" ];
         }
         if( child as FenladexRefConstraintsEntity != null )
         {
            return PreloadImages[ "Invicloud Folder" ];
         }
         if( child as ModulesEntity != null )
         {
            return PreloadImages[ "Automatic View" ];
         }
         if( child as ApplicationUsersEntity != null )
         {
            return PreloadImages[ "Global Version User" ];
         }
         if( child as FenladexUsersVEntity != null )
         {
            return PreloadImages[ "Database Role User" ];
         }
         if( child as FunctionsEntity != null )
         {
            return PreloadImages[ "Host Table Function" ];
         }
         if( child as RoleFunctionsEntity != null )
         {
            return PreloadImages[ "Host Table Row Function" ];
         }
         if( child as FenladexRolesEntity != null )
         {
            return PreloadImages[ "Universal View Row Context" ];
         }
         if( child as UserRolesVEntity != null )
         {
            return PreloadImages[ "User Group User" ];
         }
         if( child as InteractionsEntity != null )
         {
            return PreloadImages[ "Global Version Unit Attribute" ];
         }
         if( child as TransactionsEntity != null )
         {
            return PreloadImages[ "Version Unit Attribute Translation" ];
         }
         if( child as FenladexLanguagesVEntity != null )
         {
            return PreloadImages[ "Lookup" ];
         }
         if( child as FenladexModuleLanguagesVEntity != null )
         {
            return PreloadImages[ "Host Object Lock" ];
         }

         // Reached for any entity that matched none of the type tests above, including null.
         return PreloadImages["InviCloudFolderImageArray"];
      }

   }
}
