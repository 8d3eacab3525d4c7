using Draritix.Basics;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Represents one active rate limiter as a chip in the progress bar: formatted text, 0..1 fraction, and binding flag.
    /// </summary>
    public sealed class ProgressLimiterChipViewModel
    {
        private readonly string text;
        private readonly double fraction;
        private readonly bool isBinding;

        private readonly string scopeGlyphKey;
        private readonly string toolTipText;

        public ProgressLimiterChipViewModel(GlobalState owner, ExecutionOptions executionOptions, ProgressLimiter limiter)
        {
            text = FormatText(owner, executionOptions, limiter);
            fraction = limiter.Fraction;
            isBinding = limiter.IsBinding;

            // Any scope other than Partitions or Platform, including DataSource, falls back to the
            // generic limit glyph.
            scopeGlyphKey =
                limiter.Scope == ProgressLimiterScope.Partition
                    ? "ProgressGlyph_Partitions"
                    : limiter.Scope == ProgressLimiterScope.SystemWide
                        ? "ProgressGlyph_Platform"
                        : "ProgressGlyph_Limit";

            // The tooltip adds the wait count and total wait time only when the statement already
            // slept on this limiter; with zero sleeps it equals the chip text.
            var sleeps =
                limiter.SleepCount > 0
                    ? $"{text} · waited {limiter.SleepCount:N0}x, "
                      + ProgressWriter.FormatDuration(owner, executionOptions, limiter.SleepMs)
                    : text;

            toolTipText = sleeps;
        }

        /// <summary>
        /// The user-friendly text, such as <c>Autotask API 3/5 per s</c>.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Portion of the allowance currently used, between 0 and 1.
        /// </summary>
        public double Fraction
        {
            get { return fraction; }
        }

        /// <summary>
        /// True when the statement is waiting on the limiter to proceed.
        /// </summary>
        public bool IsBinding
        {
            get { return isBinding; }
        }

        /// <summary>
        /// Resource key of the small scope glyph shown beside the text.
        /// </summary>
        public string ScopeGlyphKey
        {
            get { return scopeGlyphKey; }
        }

        /// <summary>
        /// Tooltip text, including the sleep count and total sleep duration when the statement already waited on this limiter.
        /// </summary>
        public string ToolTipText
        {
            get { return toolTipText; }
        }

        /// <summary>
        /// Brush for the chip border and fill: the theme's error colour while the statement is binding on the limiter,
        /// ochre while it is close to the allowance, else the dimmed theme colour.
        /// </summary>
        public Brush Brush
        {
            get
            {
                // Binding is checked before the fraction, so a binding limiter shows the error
                // colour even when its fraction is below 0.8.
                if (isBinding)
                {
                    return new SolidColorBrush(Color.FromArgb(AppTheme.ErrorText.A, AppTheme.ErrorText.R, AppTheme.ErrorText.G, AppTheme.ErrorText.B));
                }

                // The 0.8 threshold means 4 of 5 slots used turns the chip ochre, while 3 of 5
                // (0.6) stays dimmed.
                if (fraction >= 0.8)
                {
                    return new SolidColorBrush(Color.FromRgb(200, 140, 20)); // theme-equivalent warning colour
                }

                return new SolidColorBrush(Color.FromArgb(AppTheme.DimmedText.A, AppTheme.DimmedText.R, AppTheme.DimmedText.G, AppTheme.DimmedText.B));
            }
        }

        /// <summary>
        /// Builds the chip text: "used/allowance per period", prefixed with the label when both
        /// exist, otherwise just the label.
        /// </summary>
        private static string FormatText(GlobalState owner, ExecutionOptions executionOptions, ProgressLimiter limiter)
        {
            // A short, window-length-relative form keeps the chip narrow and easy to scan.
            string periodFragment;

            // The unit names the window that contains the period rather than its exact length: 1 s
            // gives "s", 30 s gives "min", 90 s gives "h", 86400 s gives "day".
            if (limiter.PeriodSeconds <= 1)
            {
                periodFragment = "s";
            }
            else if (limiter.PeriodSeconds <= 60)
            {
                periodFragment = "min";
            }
            else if (limiter.PeriodSeconds <= 3600)
            {
                periodFragment = "h";
            }
            else if (limiter.PeriodSeconds <= 86400)
            {
                periodFragment = "day";
            }
            else
            {
                // Periods longer than a day show their exact seconds, for example 172800 gives
                // "172,800 s" in an English culture.
                periodFragment = $"{limiter.PeriodSeconds:N0} s";
            }

            // Without an allowance there is nothing to count against, so the label alone is shown;
            // it may be null or empty.
            var useColumn =
                  limiter.Allowance.HasValue
                      ? $"{limiter.Used:N0}/{limiter.Allowance.Value:N0} per {periodFragment}"
                      : limiter.Label;

            // The label is prepended only when an allowance exists; otherwise useColumn already is
            // the label.
            if (!string.IsNullOrEmpty(limiter.Label) && limiter.Allowance.HasValue)
            {
                return limiter.Label + " " + useColumn;
            }

            return useColumn;
        }
    }
}
