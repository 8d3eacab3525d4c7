/*
 * Renders tables of values as fixed-text lines, and bundles a statistics snapshot of connection
 * statistics, databases and configuration. A TextTable carries the column definitions, an optional
 * title, its rows and the border strings, while each TextTableRow holds the cell values for one
 * line. TextTableWriter turns tables and free lines into strings and appends them in call order to
 * one growing Lines list. For each cell, AddTable asks DetermineFormat for a format string plus
 * optional prefix and suffix, then converts, truncates, pads and joins the cells with the table's
 * separators.
 */
namespace AddressBlocking
{
    using System;
    using System.Net;
    using System.Text;
    using System.Collections.Generic;
    using System.Linq;
    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.UniversalSQL.Server.Monitor;
    using Draritix.UniversalSQL.Server.Statistics;
    using Draritix.UniversalSQL.Server.Models.Configuration;
    using Microsoft.Data.Tools.TdsLib;
    using Microsoft.Data.Tools.TdsLib.Tokens;

    /// <summary>
    /// The monitor details.
    /// </summary>
    class TextTable
    {
        /// <summary>
        /// Each row piece is paired with a separator piece of the same length (2, 2 and 3
        /// characters by default), so border lines line up with header and data lines; changing one
        /// of a pair without the other shifts the borders.
        /// </summary>
        private string rowPrefix = "| ";
        private string separatorPrefix = "|-";
        private string rowSuffix = " |";
        private string separatorSuffix = "-|";
        private string cellSeparator = " | ";
        private string separatorCellSeparator = "-|-";
        private Draritix.UniversalSQL.Server.Monitor.Columns columnDefinitions;
        private string title;
        private List<TextTableRow> rows;

        /// <summary>
        /// Creates a new monitor table.
        /// </summary>
        public TextTable(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            Draritix.UniversalSQL.Server.Monitor.Columns columns,
            string title)
        {
            this.title = title;
            this.rows = new List<TextTableRow>();
            this.columnDefinitions = columns;
        }

        /// <summary>
        /// The header opening.
        /// </summary>
        public string RowPrefix
        {
            get
            {
                return this.rowPrefix;
            }

            set
            {
                this.rowPrefix = value;
            }
        }

        /// <summary>
        /// The separator line opening.
        /// </summary>
        public string SeparatorPrefix
        {
            get
            {
                return this.separatorPrefix;
            }

            set
            {
                this.separatorPrefix = value;
            }
        }

        /// <summary>
        /// The header closing.
        /// </summary>
        public string RowSuffix
        {
            get
            {
                return this.rowSuffix;
            }

            set
            {
                this.rowSuffix = value;
            }
        }

        /// <summary>
        /// The separator line closing.
        /// </summary>
        public string SeparatorSuffix
        {
            get
            {
                return this.separatorSuffix;
            }

            set
            {
                this.separatorSuffix = value;
            }
        }

        /// <summary>
        /// The column separator.
        /// </summary>
        public string CellSeparator
        {
            get
            {
                return this.cellSeparator;
            }

            set
            {
                this.cellSeparator = value;
            }
        }

        /// <summary>
        /// The column separator in separator lines.
        /// </summary>
        public string SeparatorCellSeparator
        {
            get
            {
                return this.separatorCellSeparator;
            }

            set
            {
                this.separatorCellSeparator = value;
            }
        }

        /// <summary>
        /// The columns.
        /// </summary>
        public Draritix.UniversalSQL.Server.Monitor.Columns ColumnDefinitions
        {
            get
            {
                return columnDefinitions;
            }

            set
            {
                columnDefinitions = value;
            }
        }

        /// <summary>
        /// The title.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        /// <summary>
        /// The rows.
        /// </summary>
        public List<TextTableRow> Rows
        {
            get
            {
                return rows;
            }

            set
            {
                rows = value;
            }
        }
    }

    /// <summary>
    /// Details of a row.
    /// </summary>
    class TextTableRow
    {
        /// <summary>
        /// Creates a new row.
        /// </summary>
        public TextTableRow(
            params object[] args)
        {
            // Values holds the params array, so a row with fewer values than columns is legal;
            // Values is null only when a null array is passed explicitly, e.g. new
            // TextTableRow((object[])null), and AddTable then writes an empty line for it.
            this.Values = args;
        }

        /// <summary>
        /// The objects in the row.
        /// </summary>
        public object[] Values
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The monitor data.
    /// </summary>
    class ServerStatisticsSnapshot
    {
        private ServerConfig config = new ServerConfig();

        /// <summary>
        /// The connections, statements and transaction statements.
        /// </summary>
        public ServerConnectionStatisticsList ConnectionStatistics
        {
            get;
            private set;
        }

        /// <summary>
        /// The configuration.
        /// </summary>
        public ServerConfig Config
        {
            get
            {
                return this.config;
            }
        }

        /// <summary>
        /// All known databases.
        /// </summary>
        public List<SerializableDatabase> Databases
        {
            get;

            set;
        }

        /// <summary>
        /// Creates new monitor data.
        /// </summary>
        public ServerStatisticsSnapshot(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            ServerConnectionStatisticsList serverConnectionStatisticsList,
            List<SerializableDatabase> databases,
            ServerConfig serverConfig)
        {
            this.ConnectionStatistics = serverConnectionStatisticsList;
            this.Databases = databases;
            this.config = serverConfig;
        }
    }

    /// <summary>
    /// The formatted lines.
    /// </summary>
    class TextTableWriter
    {
        /// <summary>
        /// Creates the formatted lines.
        /// </summary>
        public TextTableWriter()
        {
            // Lines starts empty and AddLine and AddTable only append to it, so several tables
            // written to one writer follow each other in call order.
            this.Lines = new List<string>();
            this.HasWritten = false;
        }

        /// <summary>
        /// The lines.
        /// </summary>
        public List<string> Lines
        {
            get;
            private set;
        }

        /// <summary>
        /// Whether the lines have been written.
        /// </summary>
        public bool HasWritten
        {
            get;

            set;
        }

        /// <summary>
        /// Informational row.
        /// </summary>
        public void AddLine(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            string line)
        {
            // The line is appended exactly as given, with no prefix, suffix or padding.
            this.Lines.Add(line);
        }

        /// <summary>
        /// Row for data and headers.
        /// </summary>
        public void AddTable(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            TextTable table)
        {
            string footerRow;

            // A header block is drawn only if at least one column has a non-empty label; otherwise
            // the title is written as a bare line, footerRow stays null, and no borders surround
            // the rows.
            if (table.ColumnDefinitions.Any(candidate => !string.IsNullOrEmpty(candidate.Label)))
            {
                var header = new StringBuilder(128);

                var footer = new StringBuilder(128);

                // RowPrefix being non-empty decides both prefixes, so SeparatorPrefix is skipped
                // whenever RowPrefix is empty, even if SeparatorPrefix itself is set.
                if (!string.IsNullOrEmpty(table.RowPrefix))
                {
                    header.Append(table.RowPrefix);
                    footer.Append(table.SeparatorPrefix);
                }

                var index = 0;

                foreach (var column in table.ColumnDefinitions)
                {
                    // A null label is treated as empty so padding and length checks below never
                    // see null.
                    var content = column.Label ?? string.Empty;

                    if (index != 0)
                    {
                        header.Append(table.CellSeparator);
                        footer.Append(table.SeparatorCellSeparator);
                    }

                    // Only a positive Width fixes the cell size; a null, zero or negative Width
                    // leaves the label at its natural length.
                    if (column.Width != null && column.Width > 0)
                    {
                        // PadLeft and PadRight never shorten text, so without truncation a label
                        // longer than Width widens this column on the header line only.
                        if (column.TruncateOnOverflow)
                        {
                            content = content.CutOutWithEllipsis(
                                column.Width.Value);
                        }

                        if (column.Alignment == ColumnAlignment.Right)
                        {
                            header.Append(content.PadLeft(column.Width.Value));
                        }
                        else if (column.Alignment == ColumnAlignment.Center)
                        {
                            header.Append(content.PadBoth(column.Width.Value));
                        }
                        else
                        {
                            header.Append(content.PadRight(column.Width.Value));
                        }

                        // Padding a single dash to Width yields exactly Width dashes, e.g. Width 5
                        // gives "-----", matching the padded header cell.
                        footer.Append("-".PadLeft(column.Width.Value, '-'));
                    }
                    else
                    {
                        header.Append(content);
                        // PadLeft returns the string unchanged when the target is shorter, so an
                        // empty label still gets one dash here.
                        footer.Append("-".PadLeft(content.Length, '-'));
                    }

                    index++;
                }

                if (!string.IsNullOrEmpty(table.RowSuffix))
                {
                    header.Append(table.RowSuffix);
                    footer.Append(table.SeparatorSuffix);
                }

                // The same border string is reused above the title, between title and header,
                // under the header and after the rows.
                footerRow = footer.ToString();

                if (!string.IsNullOrEmpty(table.Title))
                {
                    Lines.Add(footerRow);

                    var title = new StringBuilder(128);

                    if (!string.IsNullOrEmpty(table.RowPrefix))
                    {
                        title.Append(table.RowPrefix);
                    }

                    // The title fills the border width minus the row prefix and suffix. Example:
                    // prefix "| ", suffix " |", columns of width 5 and 3: the border is 2+5+3+3+2
                    // = 15 characters, so the title is padded to 11 and the whole title line is 15
                    // wide. A longer title is not cut and overruns.
                    title.Append(
                        table.Title.PadRight(
                            footer.Length - (table.RowPrefix?.Length ?? 0) - (table.RowSuffix?.Length ?? 0)));

                    if (!string.IsNullOrEmpty(table.RowSuffix))
                    {
                        title.Append(table.RowSuffix);
                    }

                    Lines.Add(title.ToString());
                }

                // With a title the block order is border, title, border, header, border; without
                // one it is border, header, border.
                Lines.Add(footerRow);
                Lines.Add(header.ToString());
                Lines.Add(footerRow);
            }
            else
            {
                if (!string.IsNullOrEmpty(table.Title))
                {
                    Lines.Add(table.Title);
                }

                footerRow = null;
            }

            // Each row is formatted against the column list, so the column count, not the value
            // count, sets how many cells a line has; values beyond the last column are ignored.
            foreach (var line in table.Rows)
            {
                var content = new StringBuilder(128);

                var index = 0;

                if (line.Values != null)
                {
                    if (!string.IsNullOrEmpty(table.RowPrefix))
                    {
                        content.Append(table.RowPrefix);
                    }

                    foreach (var column in table.ColumnDefinitions)
                    {
                        string stringValue;

                        // Missing trailing values become empty cells, which are still padded to
                        // their column width so later borders stay aligned.
                        if (index >= line.Values.Length)
                        {
                            stringValue = string.Empty;
                        }
                        else
                        {
                            var value = line.Values[index];
                            // Format is chosen per value rather than per column, so one column can
                            // show numbers and dates differently unless the column sets its own
                            // Format.
                            var (format, prefix, suffix) = DetermineFormat(globalState, executionOptions, column, value);

                            // A null conversion result becomes an empty string so the padding and
                            // concatenation below never work on null.
                            stringValue = DataUtility.ConvertTo<string>(globalState, executionOptions, value, format, false)
                                ?? string.Empty;

                            // Prefix and suffix are added before truncation and padding, so they
                            // count toward the column width, e.g. "0x0A" takes four characters.
                            if (!string.IsNullOrEmpty(prefix) || !string.IsNullOrEmpty(suffix))
                            {
                                stringValue = prefix + stringValue + suffix;
                            }
                        }

                        if (index != 0)
                        {
                            content.Append(table.CellSeparator);
                        }

                        if (column.Width != null && column.Width > 0)
                        {
                            // Same width rules as the header: truncation only when requested,
                            // otherwise long values push this line's later cells to the right.
                            if (column.TruncateOnOverflow)
                            {
                                stringValue = stringValue.CutOutWithEllipsis(
                                    column.Width.Value);
                            }

                            if (column.Alignment == ColumnAlignment.Right)
                            {
                                content.Append(stringValue.PadLeft(column.Width.Value));
                            }
                            else if (column.Alignment == ColumnAlignment.Center)
                            {
                                content.Append(stringValue.PadBoth(column.Width.Value));
                            }
                            else
                            {
                                content.Append(stringValue.PadRight(column.Width.Value));
                            }
                        }
                        else
                        {
                            content.Append(stringValue);
                        }

                        index++;
                    }

                    if (!string.IsNullOrEmpty(table.RowSuffix))
                    {
                        content.Append(table.RowSuffix);
                    }
                }

                // A row whose Values is null adds an empty string here, not a bordered blank row.
                Lines.Add(content.ToString());
            }

            // The closing border is written only when the header block built one, matching the
            // opening borders.
            if (!string.IsNullOrEmpty(footerRow))
            {
                Lines.Add(footerRow);
            }
        }

        /// <summary>
        /// Determines the format, prefix and suffix for a value.
        /// </summary>
        private static (string format, string prefix, string suffix) DetermineFormat(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            Draritix.UniversalSQL.Server.Monitor.Column column,
            object value)
        {
            // A column's own Format wins for every value, including null, and never gets a prefix
            // or suffix.
            if (!string.IsNullOrEmpty(column.Format))
            {
                return (column.Format, null, null);
            }

            if (value == null)
            {
                return (null, null, null);
            }

            var type = value.GetType();

            // These types are checked before the numeric test so they keep their own text form
            // instead of being treated as numbers.
            if (type == typeof(TdsVersion)
                || type == typeof(IPAddress)
                || type == typeof(LoginAck.ProgVersion))
            {
                return (null, null, null);
            }

            if (DataUtility.IsNumericType(globalState, executionOptions, type))
            {
                // "N0" gives group separators and no decimals, e.g. 1234567 becomes "1,234,567" in
                // an English culture.
                return ("N0", null, null);
            }

            if (type == typeof(DateTime))
            {
                // The quoted separators keep dashes, colons and the dot literal whatever the
                // culture, with a 24-hour clock and milliseconds.
                return ("yyyy'-'MM'-'dd HH':'mm':'ss'.'fff", null, null);
            }

            if (type == typeof(string) || type == typeof(Guid))
            {
                return (null, null, null);
            }

            // This branch runs only when IsNumericType returns false for byte; it then shows two
            // uppercase hex digits with a 0x prefix, e.g. 10 becomes "0x0A".
            if (type == typeof(byte))
            {
                return ("X2", "0x", null);
            }

            // Any other type falls back to conversion without a format string.
            return (null, null, null);
        }
    }
}
