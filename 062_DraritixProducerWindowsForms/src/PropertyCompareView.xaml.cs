/*
 * Shows a ribbon window that compares property values of several entities in a grid. The static
 * ShowPropertyDifferences entry point first registers shared styling factories (brushes, a span
 * builder for text edits and a label builder) in the view model's Resources, then has the shared
 * view model compute the differences, then opens a new window. The window's constructor applies
 * the "only differences" filter at once, which asks the view model about each row. So the
 * differences must be calculated before the window is built.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Infragistics.Windows.DataPresenter;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.ViewModel;
using Media = System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for PropertyCompareView.xaml
    /// </summary>
    public partial class PropertyCompareView : System.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// One view model instance is shared by every window of this type, so a second comparison
        /// overwrites the data the first window reads.
        /// </summary>
        private static PropertyCompareViewModel PropertyCompare = new ViewModelLocator().PropertyCompare;

        public PropertyCompareView(bool onlyShowDifferences = true)
        {
            InitializeComponent();
            LoadTranslations();

            OnlyShowDifferences(onlyShowDifferences);
        }

        public void LoadTranslations()
        {
            this.Title = string.Concat(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_compare_properties, "Difference viewer", PropertyCompare.BaseCompareName, "...");

            // Every ampersand is stripped from the translated exit text before it becomes the
            // button header.
            CloseButton.Header = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_exit.Replace("&", "");
        }

        /// <summary>
        /// The differences are calculated before the window exists because its constructor filters
        /// rows through RowHasDifference.
        /// </summary>
        public static void ShowPropertyDifferences(IEntityCollection entityCollection, PropertyCategoryDefinition cellDefinitions)
        {
            SetVisualTemplate();

            PropertyCompare.CalculatePropertyDifferences(entityCollection, cellDefinitions);

            new PropertyCompareView().Show();
        }

        public static void SetVisualTemplate()
        {
            // The three brushes are stored under fixed keys in the view model's static Resources,
            // so each call replaces the previous brushes.
            PropertyCompareViewModel.Resources["ColorSame"] = new SolidColorBrush(Infragistics.ColorConverter.FromString("#FFCCFFCC"));
            PropertyCompareViewModel.Resources["ColorDifferentYes"] = new SolidColorBrush(Infragistics.ColorConverter.FromString("#FFFFCCCC"));
            PropertyCompareViewModel.Resources["ColorDifferentNo"] = new SolidColorBrush(Infragistics.ColorConverter.FromString("#FFFFFFCC"));

            // The builder wraps one text fragment in a small, top-aligned Courier span and styles
            // it by edit kind. Any Edit value other than those listed keeps the default styling.
            PropertyCompareViewModel.SpanMaker spanMaker = (change, text) =>
            {
                Span span = new Span();

                span.BaselineAlignment = BaselineAlignment.Top;

                span.Inlines.Add(new Run(text));

                span.FontSize = 9.0;

                span.FontFamily = new System.Windows.Media.FontFamily("Courier");

                switch (change)
                {
                    case Edit.DeleteLeft:
                    case Edit.DeleteRight:
                        span.Foreground = System.Windows.Media.Brushes.Maroon;
                        var underlined = new TextDecoration();
                        underlined.Location = TextDecorationLocation.OverLine;
                        span.TextDecorations.Add(underlined);
                        break;
                    case Edit.InsertUp:
                    case Edit.InsertDown:
                        span.Foreground = System.Windows.Media.Brushes.Green;
                        span.FontWeight = System.Windows.FontWeights.Bold;
                        break;
                    case Edit.Replace:
                        span.Foreground = System.Windows.Media.Brushes.RoyalBlue;
                        // A TextDecoration with default settings is placed at the underline
                        // position.
                        span.TextDecorations.Add(new TextDecoration());
                        break;
                }

                return span;
            };

            // The same delegate goes to both Resources and DataConverter, so both render edits
            // alike.
            PropertyCompareViewModel.Resources["CellLayout"] = spanMaker;
            DataConverter.SetCellLayout(spanMaker);

            // Each call returns a new label with a width kept between 16 and 200.
            PropertyCompareViewModel.LabelMaker labelMaker = () =>
            {
                System.Windows.Controls.Label label = new System.Windows.Controls.Label();
                label.Margin = new System.Windows.Thickness(1.0);
                label.MinHeight = 16.0;
                label.MinWidth = 16.0;
                label.MaxWidth = 200.0;
                label.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                return label;
            };

            PropertyCompareViewModel.Resources["CategoryLayout"] = labelMaker;
        }

        /// <summary>
        /// The handlers are called directly, which applies the filter even when IsChecked already
        /// held this value. Neither handler reads its arguments, so null is passed.
        /// </summary>
        public void OnlyShowDifferences(bool onlyShowDifferences)
        {
            OnlyShowDifferent.IsChecked = onlyShowDifferences;

            if (onlyShowDifferences)
            {
                this.OnlyShowDifferent_Checked(null, null);
            }
            else
            {
                this.OnlyShowDifferent_Unchecked(null, null);
            }
        }

        /// <summary>
        /// Nothing happens when there are no field layouts or the first layout has no fields. Only
        /// the first layout's fields are auto-sized, from the last field to the first.
        /// </summary>
        public void AutoSizeColumns()
        {
            if (PropertyGrid.FieldLayouts == null)
            {
                return; 
            }

            if (PropertyGrid.FieldLayouts.Count <= 0)
            {
                return;
            }

            if (PropertyGrid.FieldLayouts.First().Fields.Count <= 0)
            {
                return;
            }

            FieldCollection fieldCollection = PropertyGrid.FieldLayouts.First().Fields;

            for (int i = fieldCollection.Count - 1; i >= 0; i--)
            {
                fieldCollection[i].PerformAutoSize();
            }
        }

        private void OnlyShowDifferent_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var record in PropertyGrid.Records)
            {
                // Rows are matched to the view model by record index. Rows that have differences
                // keep their current visibility.
                if (!PropertyCompare.RowHasDifference(record.Index))
                {
                    record.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OnlyShowDifferent_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var record in PropertyGrid.Records)
            {
                // Every record is shown again, which undoes any earlier filtering.
                record.Visibility = Visibility.Visible;
            }
        }

        private void AutoSizeColumns_Click(object sender, RoutedEventArgs e)
        {
            AutoSizeColumns();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
