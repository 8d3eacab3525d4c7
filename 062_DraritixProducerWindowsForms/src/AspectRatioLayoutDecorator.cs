/*
 * Layout decorator that gives its single child the largest size with the configured
 * width-to-height ratio that fits the available space, centred in any leftover area. Measuring
 * trims the constraint to the ratio before measuring the child; when a side is unbounded, it grows
 * the child's desired size to the ratio instead. Arranging shrinks the final size the same way and
 * offsets the child by half of the leftover width and height.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A layout decorator that sizes its (single) child to meet an aspect ratio while staying within the measured bounds.
/// </summary>
public class AspectRatioLayoutDecorator : Decorator
{
    /// <summary>
    /// Defaults to 1.0, a square; changing it triggers a new measure pass.
    /// </summary>
    public static readonly DependencyProperty AspectRatioProperty =
        DependencyProperty.Register(
            "AspectRatio",
            typeof(double),
            typeof(AspectRatioLayoutDecorator),
            new FrameworkPropertyMetadata(1.0d, FrameworkPropertyMetadataOptions.AffectsMeasure),
            IsValidAspectRatio);

    /// <summary>
    /// Rejects non-doubles, zero, negative values, infinity and NaN, so FitToAspectRatio never
    /// divides by zero.
    /// </summary>
    private static bool IsValidAspectRatio(object value)
    {
        if (!(value is double))
        {
            return false;
        }

        double d = (double)value;
        return d > 0 && !double.IsInfinity(d) && !double.IsNaN(d);
    }

    public double AspectRatio
    {
        get { return (double)GetValue(AspectRatioProperty); }
        set { SetValue(AspectRatioProperty, value); }
    }

    protected override Size MeasureOverride(Size constraint)
    {
        if (Child != null)
        {
            // infinite bidirectional constraints don't play well with aspect ratio
            constraint = FitToAspectRatio(constraint, false);

            Child.Measure(constraint);

                // With an unbounded side, the trimmed constraint is still infinite, so the result
                // comes from the child's desired size grown to the ratio; otherwise the whole
                // trimmed constraint is claimed.
                if (double.IsInfinity(constraint.Width) || double.IsInfinity(constraint.Height))
                {
                return FitToAspectRatio(Child.DesiredSize, true);
                }
                else
                {
                return constraint;
            }            
        }
        {
            // Reached only when there is no child.
            return new Size(0, 0);
        }
    }

    protected override Size ArrangeOverride(Size arrangeSize)
    {
            if (Child != null)
            {
            Size size = FitToAspectRatio(arrangeSize, false);
                // Example with AspectRatio 2 and an arrange size of 200 by 80: the fit is 160 by
                // 80, so the child is placed at x 20, y 0.
                double availableWidth = arrangeSize.Width - size.Width;
                double availableHeight = arrangeSize.Height - size.Height;
            double x = 0.0;
                double y = 0.0;
                if (!double.IsNaN(availableWidth) && !double.IsInfinity(availableWidth))
                {
                x = availableWidth / 2;
                }
                if (!double.IsNaN(availableHeight) && !double.IsInfinity(availableHeight))
                {
                y = availableHeight / 2;
                }
            Rect rect = new Rect(new Point(x, y), size);
                Child.Arrange(rect);
            }
            return arrangeSize;
        }

    /// <summary>
    /// Builds two candidates, one keeping the width and one keeping the height, then takes the
    /// minimum of each side when shrinking or the maximum when growing. With aspect 2 and a space
    /// of 100 by 80, the candidates are 160 wide and 50 high: up false gives 100 by 50, and up true
    /// gives 160 by 80.
    /// </summary>
    private Size FitToAspectRatio(Size space, bool up)
    {
        double aspect = AspectRatio;

    // preserve width
        double height1 = space.Width / aspect;

    // preserve height
        double width1 = space.Height * aspect;
        
        if (up)
    {
        width1 = System.Math.Max(width1, space.Width);
            height1 = System.Math.Max(height1, space.Height);
    }
        else
    {
            width1 = System.Math.Min(width1, space.Width);
            height1 = System.Math.Min(height1, space.Height);
        }
                
        return new Size(width1, height1);

    }

}
