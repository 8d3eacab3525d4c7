/*
 * Adapts a WPF Border that wraps a Grid to the component layer's grid interface. Row and column
 * definitions are built from width or height types mapped to GridUnitType (Auto, Star, otherwise
 * Pixel) and applied to the Grid passed as target. Events, focusability and box sizing act on the
 * Border. A Clicked subscription routes the Border's MouseDown to one stored handler, which may
 * mark the mouse event handled. The stored box sizing mode decides, each time border width is
 * applied, whether negative margins pull the inner Grid out under the border.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using Infragistics.Controls.ExportData;

namespace Infragistics.Controls
{
    internal class GridBridge : PanelBridge, INativeUIGridBridge, INativeUIContainerBridge, INativeUIElementBridge
    {
        #region Member Variables
        /// <summary>
        /// The one Clicked handler and the component passed to it as sender; a later Clicked
        /// subscription replaces both.
        /// </summary>
        private NativeUIClickedEventHandler _clickedHandler;
        private object _clickedHandlerTarget;
        /// <summary>
        /// Border given at construction; its Child must be a Grid whenever border width is applied.
        /// </summary>
        private Border _border;

        /// <summary>
        /// Read by AfterSetNativeValue; until SetValue stores a mode it holds the enum's default
        /// value.
        /// </summary>
        private NativeUIBoxSizing _boxSizing;
        #endregion // Member Variables

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GridBridge"/> class.
        /// </summary>
        public GridBridge( System.Windows.Controls.Border native )
        {
            _border = native;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Only BorderWidth is handled here, so a BoxSizing change on its own does not move the
        /// Grid until border width is applied again.
        /// </summary>
        public override void AfterSetNativeValue( UIElementPropertyId property, object value )
        {
            // This is only neccessary when defaulting to border-box box sizing
            if ( property == UIElementPropertyId.BorderWidth )
            {
                Grid child = (Grid)this._border.Child;

                // Border-box: negative margins equal to the border thickness let the Grid extend
                // under the border, e.g. thickness 2,1,2,1 gives margin -2,-1,-2,-1. Any other
                // mode resets the margin to zero so the Grid sits inside the border.
                if ( this._boxSizing == NativeUIBoxSizing.BorderBox )
                {
                    child.Margin = new Thickness( -( this._border.BorderThickness.Left ) , -( this._border.BorderThickness.Top ) , -( this._border.BorderThickness.Right ) , -( this._border.BorderThickness.Bottom ) );
                }
                else
                {
                    child.Margin = new Thickness( 0.0 );
                }
            }
        }

        /// <summary>
        /// IsFocusable stays on the element passed in, the Border that GetValue and SetValue cast
        /// to; all other properties defer to the base mapping.
        /// </summary>
        public override object GetTargetForBuildInProperty( object ele, NativeUIBuiltInProperties property )
        {
            if ( property == NativeUIBuiltInProperties.IsFocusable )
            {
                return ele;
            }
            return base.GetTargetForBuildInProperty( ele, property );
        }
        #region INativeUIGridBridge Members

        /// <summary>
        /// Appends a column at the end of the Grid's ColumnDefinitions. Auto and Star map to their
        /// GridUnitType, while Value and any unmapped type become Pixel; width 2 with Star gives a
        /// 2* column, and Auto sizes the column to its content.
        /// </summary>
        public void AddColumnDefinition( object target, int index, NativeUIGridWidthType widthType, double width )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).ColumnDefinitions.Add( new ColumnDefinition() { Width = new GridLength( width, gridUnitType ) } );
        }

        /// <summary>
        /// Same mapping as AddColumnDefinition, and also sets MinWidth so the column never measures
        /// narrower than minWidth, even for Star or Auto.
        /// </summary>
        public void AddColumnDefinitionWithMin( object target, int index, NativeUIGridWidthType widthType, double width, double minWidth )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).ColumnDefinitions.Add( new ColumnDefinition() { Width = new GridLength( width, gridUnitType ), MinWidth = minWidth } );
        }

        /// <summary>
        /// Inserts at index and shifts later columns right; an index equal to the count appends,
        /// and an index outside 0 to count throws from the collection.
        /// </summary>
        public void InsertColumnDefinition( object target, int index, NativeUIGridWidthType widthType, double width )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).ColumnDefinitions.Insert( index, new ColumnDefinition() { Width = new GridLength( width, gridUnitType ) } );
        }

        /// <summary>
        /// Insert variant that also sets MinWidth, with the same index range as
        /// InsertColumnDefinition.
        /// </summary>
        public void InsertColumnDefinitionWithMin( object target, int index, NativeUIGridWidthType widthType, double width, double minWidth )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).ColumnDefinitions.Insert( index, new ColumnDefinition() { Width = new GridLength( width, gridUnitType ), MinWidth = minWidth } );
        }


        /// <summary>
        /// Clicked is wired to the Border's MouseDown and handled here without calling the base;
        /// every other event goes to the base AddHandler. The target must be the Border.
        /// </summary>
        public override void AddHandler( object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler )
        {
            switch ( ev )
            {
                case NativeUIBuiltInEvents.Clicked:
                    {
                        ( (Border)target ).MouseDown += this.GridBridge_MouseDown;
                        
                        _clickedHandler = ( NativeUIClickedEventHandler )handler;
                        _clickedHandlerTarget = component;
                        return;
                    }
            }

            base.AddHandler(target, component, ev, handler);
        }

        /// <summary>
        /// Forwards MouseDown to the stored handler with the component as sender; setting Handled
        /// on the bridge args marks the WPF event handled, so it stops routing further.
        /// </summary>
        void GridBridge_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            if ( _clickedHandler != null )
            {
                NativeUIClickedEventArgs eventArgs = new NativeUIClickedEventArgs();
                _clickedHandler( _clickedHandlerTarget, eventArgs );

                if ( eventArgs.Handled )
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Appends a row at the end of RowDefinitions, using the same Auto, Star and Pixel mapping
        /// as the column methods.
        /// </summary>
        public void AddRowDefinition( object target, int index, NativeUIGridHeightType heightType, double height )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( heightType )
            {
                case NativeUIGridHeightType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridHeightType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridHeightType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).RowDefinitions.Add( new RowDefinition() { Height = new GridLength( height, gridUnitType ) } );
        }

        /// <summary>
        /// Row append that also sets MinHeight.
        /// </summary>
        public void AddRowDefinitionWithMin( object target, int index, NativeUIGridHeightType heightType, double height, double minHeight )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( heightType )
            {
                case NativeUIGridHeightType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridHeightType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridHeightType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).RowDefinitions.Add( new RowDefinition() { Height = new GridLength( height, gridUnitType ), MinHeight = minHeight } );
        }

        /// <summary>
        /// Read the Grid attached properties on the child's native element; a child that was never
        /// placed reports row or column 0 and span 1, the WPF defaults.
        /// </summary>
        public int GetColumn( object target, NativeUIComponent child )
        {
            return Grid.GetColumn( (FrameworkElement)child.NativeElement );
        }

        public int GetColumnSpan( object target, NativeUIComponent child )
        {
            return Grid.GetColumnSpan( (FrameworkElement)child.NativeElement );
        }

        /// <summary>
        /// Zero when no columns are defined; WPF then lays the Grid out as one implicit column.
        /// </summary>
        public int GetColumnDefinitionsCount( object nativeElement )
        {
            return ( (Grid)nativeElement ).ColumnDefinitions.Count;
        }

        public int GetRow( object target, NativeUIComponent child )
        {
            return Grid.GetRow( (FrameworkElement)child.NativeElement );
        }

        public int GetRowDefinitionsCount( object nativeElement )
        {
            return ( (Grid)nativeElement ).RowDefinitions.Count;
        }

        /// <summary>
        /// Reverse of the width mapping, so Pixel reads back as Value. An index outside the
        /// collection yields Auto rather than throwing.
        /// </summary>
        public NativeUIGridWidthType GetColumnDefinitionWidthType( object nativeElement, int index )
        {
            ColumnDefinitionCollection definitions = ( (Grid)nativeElement ).ColumnDefinitions;

            if ( index >= 0 && index < definitions.Count )
            {
                GridLength width = definitions[ index ].Width;
                switch ( width.GridUnitType )
                {
                    case GridUnitType.Auto:
                        return NativeUIGridWidthType.Auto;

                    case GridUnitType.Star:
                        return NativeUIGridWidthType.Star;

                    case GridUnitType.Pixel:
                        return NativeUIGridWidthType.Value;
                }
            }

            return NativeUIGridWidthType.Auto;
        }

        /// <summary>
        /// Returns the raw GridLength value: pixels for Value columns, or the star factor for Star
        /// columns (2 for 2*). Out-of-range indexes return 0.
        /// </summary>
        public double GetColumnDefinitionWidthValue( object nativeElement, int index )
        {
            ColumnDefinitionCollection definitions = ( (Grid)nativeElement ).ColumnDefinitions;

            if ( index >= 0 && index < definitions.Count )
            {
                return definitions[ index ].Width.Value;
            }

            return 0;
        }


        /// <summary>
        /// Reads focusability from the Border and returns the stored box sizing; any other property
        /// yields null without consulting the base class.
        /// </summary>
        public override object GetValue( object target, NativeUIBuiltInProperties property )
        {
            switch ( property )
            {
                case NativeUIBuiltInProperties.IsFocusable:
                    return ( (Border)target ).Focusable;

                case NativeUIBuiltInProperties.BoxSizing:
                    return this._boxSizing;
            }

            return null;
        }

        /// <summary>
        /// Out-of-range indexes are ignored, so removing from a Grid with no columns does nothing.
        /// </summary>
        public void RemoveColumnDefinition( object target, int index )
        {
            Grid grid = (Grid)target;

            if ( index >= 0 && index < grid.ColumnDefinitions.Count )
            {
                grid.ColumnDefinitions.RemoveAt( index );
            }
        }

        /// <summary>
        /// Mirrors AddHandler: Clicked unsubscribes MouseDown and clears the stored handler and
        /// component, so a later MouseDown does nothing; other events go to the base.
        /// </summary>
        public override void RemoveHandler( object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler )
        {
            switch ( ev )
            {
                case NativeUIBuiltInEvents.Clicked:
                    {
                        ( (Border)target ).MouseDown -= this.GridBridge_MouseDown;

                        _clickedHandler = null;
                        _clickedHandlerTarget = null;
                        return;
                    }
            }

            base.RemoveHandler(target, component, ev, handler);
        }

        /// <summary>
        /// The index must be within the current RowDefinitions, or RemoveAt throws.
        /// </summary>
        public void RemoveRowDefinition( object target, int index )
        {
            ( (Grid)target ).RowDefinitions.RemoveAt( index );
        }

        /// <summary>
        /// The setters write Grid attached properties on the child element, which the Grid uses at
        /// its next layout pass.
        /// </summary>
        public void SetColumn( object target, NativeUIComponent currEle, int col )
        {
            Grid.SetColumn( (FrameworkElement)currEle.NativeElement, col );
        }

        public void SetColumnSpan( object target, NativeUIComponent currEle, int col )
        {
            Grid.SetColumnSpan( (FrameworkElement)currEle.NativeElement, col );
        }

        public void SetRow( object target, NativeUIComponent currEle, int row )
        {
            Grid.SetRow( (FrameworkElement)currEle.NativeElement, row );
        }

        /// <summary>
        /// The IsFocusable value must be a bool and the BoxSizing value a NativeUIBoxSizing, or the
        /// cast throws; other properties are ignored. Storing BoxSizing does not itself rerun the
        /// margin logic in AfterSetNativeValue.
        /// </summary>
        public override void SetValue( object target, NativeUIBuiltInProperties property, object value )
        {
            switch ( property )
            {
                case NativeUIBuiltInProperties.IsFocusable:
                    {
                        ( (Border)target ).Focusable = (bool)value;
                        break;
                    }

                case NativeUIBuiltInProperties.BoxSizing:
                    {
                        this._boxSizing = (NativeUIBoxSizing)value;
                        break;
                    }
            }
        }

        /// <summary>
        /// Replaces the Width of an existing column in place and leaves its MinWidth unchanged; the
        /// index must already exist or the indexer throws.
        /// </summary>
        public void UpdateColumnDefinition( object target, int index, NativeUIGridWidthType widthType, double width )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).ColumnDefinitions[ index ].Width = new GridLength( width, gridUnitType );
        }

        /// <summary>
        /// Updates both Width and MinWidth of the existing column at index.
        /// </summary>
        public void UpdateColumnDefinitionWithMin( object target, int index, NativeUIGridWidthType widthType, double width, double minWidth )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( widthType )
            {
                case NativeUIGridWidthType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridWidthType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridWidthType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ColumnDefinition column = ( (Grid)target ).ColumnDefinitions[ index ];
            column.Width = new GridLength( width, gridUnitType );
            column.MinWidth = minWidth;
        }

        /// <summary>
        /// Replaces the Height of the existing row at index and leaves its MinHeight untouched.
        /// </summary>
        public void UpdateRowDefinition( object target, int index, NativeUIGridHeightType heightType, double height )
        {
            GridUnitType gridUnitType = GridUnitType.Pixel;

            switch ( heightType )
            {
                case NativeUIGridHeightType.Auto:
                    gridUnitType = GridUnitType.Auto;
                    break;

                case NativeUIGridHeightType.Star:
                    gridUnitType = GridUnitType.Star;
                    break;

                case NativeUIGridHeightType.Value:
                    gridUnitType = GridUnitType.Pixel;
                    break;
            }

            ( (Grid)target ).RowDefinitions[ index ].Height = new GridLength( height, gridUnitType );
        }
        #endregion

        /// <summary>
        /// Copies left, top, width and height from GetBoundingRect into a new
        /// GridVisualModelExport.
        /// </summary>
        public virtual object ExportVisualData( object target )
        {
            GridVisualModelExport export = new GridVisualModelExport();
            Rect bounds = this.GetBoundingRect(target);
            export.Left = bounds.Left;
            export.Top = bounds.Top;
            export.Width = bounds.Width;
            export.Height = bounds.Height;
            return export;
        }

        #endregion
    }
}
