/*
 * Serves a fixed, generated folder tree to callers that pass a slash-separated path relative to
 * the root. GetEntries splits the path and dispatches on its first segment to a per-branch helper
 * or an inline list. It returns name and content pairs, where a null content source marks a
 * folder. Names come from the two static tables or from number ranges, so the same path always
 * yields the same entries. File contents are not stored: each file carries a byte source, and the
 * text files and PDFs are rendered by ToUtf8, CreateWeekReport and CreatePdf only when that
 * source's delegate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sources;
using X = Discretion2.IByteSource;

namespace Discretion2
{
    /// <summary>
    /// A small, deterministic in-memory back office data set shared by the demo file system provider: a few
    /// customers with folders and files (PDFs, receipts, reports), large binary files, and backup archives.
    /// Everything is derived on demand, so even the large files cost no memory.
    /// </summary>
    internal static class FileTree
    {
        /// <summary>
        /// Display name for the tree's root; GetEntries addresses the root with an empty path and
        /// does not read this constant.
        /// </summary>
        public const string RootFolderName = "Samples";

        /// <summary>
        /// Customer folder names; a customer's position in this array becomes customerIndex, which
        /// feeds its invoice numbers, quote numbers and amounts, so reordering or inserting names
        /// changes the documents of every customer after that point.
        /// </summary>
        private static readonly string[] CustomerNames = new string[]
        {
            "Aalbers Installatietechniek", "Bakker Transport", "Cooperatie De Eendracht", "De Vries Bouw",
            "Elzinga Advies", "Fietsenmakerij Jansen", "Groenteboer Hendriks", "Hoveniersbedrijf Mulder",
            "IJzerhandel Smit", "Jachthaven Westeinde", "Kaasboerderij Visser", "Loodgietersbedrijf De Boer",
            "Meubelmakerij Dekker", "Notariskantoor Van Dijk", "Opticien Bos", "Pianohandel Vermeulen",
            "Quist Accountants", "Rijschool Koster", "Schildersbedrijf Peters", "Tandartspraktijk Meijer",
            "Uitgeverij Hoekstra", "Verhuisbedrijf Brouwer", "Wijnhandel De Graaf", "Xenia Reizen",
            "Yoga Studio Kuipers", "Zeilmakerij Postma", "Autobedrijf Van Leeuwen", "Bloemenhuis Kok",
            "Camping De Duinen", "Drukkerij Jacobs"
        };

        /// <summary>
        /// Project folder names; only membership is checked, so the order affects only the listing
        /// order.
        /// </summary>
        private static readonly string[] ProjectNames = new string[]
        {
            "Nieuwbouw kantoor Utrecht", "Migratie ERP", "Herinrichting magazijn", "Website vernieuwing",
            "Energietransitie", "Uitbreiding Zwolle", "Kwaliteitshandboek", "Klanttevredenheid 2026",
            "Inkoopoptimalisatie", "Datawarehouse"
        };

        /// <summary>
        /// Gets the entries (name and content size) directly below <paramref name="subPath"/>, or an empty
        /// enumeration when the path does not exist or does not denote a folder.
        /// </summary>
        public static IEnumerable<(string Name, X? Generator)> GetEntries(String subPath)
        {
            // An empty path means the root and gives zero parts; any other path is split on every
            // slash without trimming, so a trailing slash adds an empty last segment and a leading
            // slash adds an empty first segment.
            String[] parts = subPath.Length == 0 ? Array.Empty<String>() : subPath.Split('/');
            String top = parts.Length == 0 ? "" : parts[0];

            switch (top)
            {
                case "":
                    // The four top folders are listed only for the empty path; a path such as
                    // "/Media" arrives here with two parts and falls through to the empty result.
                    if (parts.Length == 0) {
                        return new[]
                            {
                                ("Customers", (X?)null),
                                ("Projects", (X?)null),
                                ("Archive", (X?)null),
                                ("Media", (X?)null)
                            };
                    }

                    break;

                case "Customers":
                    return GetCustomerEntries(parts);

                case "Projects":
                    return GetProjectEntries(parts);

                case "Archive":
                    return GetArchiveEntries(parts);

                case "Media":
                    // Media has no subfolders, so only the folder itself lists files and deeper
                    // paths fall through.
                    if (parts.Length == 1) {
                        return new[]
                            {
                                // Large dummy files for testing streaming / copying without memory problems.
                                ("Video 100 MB.bin", (X?)new PatternSource(104857600L, 7)),
                                ("Backup 1 GB.bin", (X?)new PatternSource(1073741824L, 13)),
                                ("Archive 5 GB.bin", (X?)new PatternSource(5368709120L, 29))
                            };
                    }

                    break;
            }

            // Unknown top segments end here, so a missing path looks the same as an empty folder
            // to the caller.
            return Array.Empty<(String Name, X? Generator)>();
        }

        private static IEnumerable<(String Name, X? Generator)> GetCustomerEntries(String[] parts)
        {
            if (parts.Length == 1) {
                return CustomerNames.Select(name => (name, (X?)null));
            }

            // Array.IndexOf uses an exact, case-sensitive match, and the index it finds is reused
            // below as the customer number.
            int customerIndex = Array.IndexOf(CustomerNames, parts[1]);

            if (customerIndex < 0) {
                return Array.Empty<(String Name, X? Generator)>();
            }

            String customer = CustomerNames[customerIndex];

            if (parts.Length == 2) {
                return new[]
                    {
                        ("Invoices", (X?)null),
                        ("Quotes", (X?)null),
                        ("Contract.txt", (X?)new ByteBufferSource(() => ToUtf8($"Contract with {customer}\r\n\r\nStart: 2024-01-01\r\nTerm: indefinite, notice of three months.\r\nContact: accounts@example.com\r\n")))
                    };
            }

            if (parts.Length == 3 && parts[2] == "Invoices") {
                return new[] { "2024", "2025", "2026" }.Select(yearName => (yearName, (X?)null));
            }

            // NumberStyles.None accepts only plain digits, so a sign, spaces or separators in the
            // year segment give an empty listing.
            if (parts.Length == 4 && parts[2] == "Invoices" && int.TryParse(parts[3], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int year)) {
                return Enumerable.Range(1, 12).Select(
                    monthNumber => {
                        int month = monthNumber;
                        // Customer numbers are 1-based and both parts are zero-padded to two
                        // digits; for example, customerIndex 4 and month 7 put -0507 after the
                        // year.
                        String number = $"{year}-{customerIndex + 1:00}{month:00}";
                        // The modulo keeps the varying part below 4800, so amounts range from 250
                        // to 5049; for example, customerIndex 1 and month 2 add (37 + 202 + year)
                        // % 4800 to 250.
                        Decimal amount = 250m + (Decimal)((customerIndex * 37 + month * 101 + year) % 4800);

                        // The PDF bytes are built only when the delegate is called, and the
                        // invoice date is always day 28 of the month.
                        return ($"Invoice {number}.pdf", (X?)new ByteBufferSource(() => CreatePdf($"Invoice {number}", customer, $"Date: {year}-{month:00}-28", $"Amount due: EUR {amount.ToString("N2", System.Globalization.CultureInfo.InvariantCulture)}", "Payment within 30 days.")));
                    });
            }

            if (parts.Length == 3 && parts[2] == "Quotes") {
                return Enumerable.Range(1, 3).Select(
                    quoteNumber => {
                        int quote = quoteNumber;

                        // For example, customerIndex 2 and quote 3 give "Quote 03-3.pdf" with a
                        // total of 1000 + 250 + 930 = 2180, formatted invariantly as 2,180.00.
                        return ($"Quote {customerIndex + 1:00}-{quote}.pdf", (X?)new ByteBufferSource(() => CreatePdf($"Quote {customerIndex + 1:00}-{quote}", customer, "Valid for 30 days.", $"Total: EUR {(1000 + customerIndex * 125 + quote * 310).ToString("N2", System.Globalization.CultureInfo.InvariantCulture)}")));
                    });
            }

            return Array.Empty<(String Name, X? Generator)>();
        }

        private static IEnumerable<(String Name, X? Generator)> GetProjectEntries(String[] parts)
        {
            if (parts.Length == 1) {
                return ProjectNames.Select(name => (name, (X?)null));
            }

            // Only membership is checked here; the segment itself is then used as the project
            // name.
            if (Array.IndexOf(ProjectNames, parts[1]) < 0) {
                return Array.Empty<(String Name, X? Generator)>();
            }

            String project = parts[1];

            if (parts.Length == 2) {
                return new[] { ("Reports", (X?)null), ("Minutes", (X?)null) };
            }

            if (parts.Length == 3 && parts[2] == "Reports") {
                // Twenty weekly CSV files, "Week 01" to "Week 20", each rendered by
                // CreateWeekReport for this project.
                return Enumerable.Range(1, 20).Select(week => (Name: $"Week {week:00}.csv", Generator: (X?)new ByteBufferSource(() => ToUtf8(CreateWeekReport(project, week)))));
            }

            if (parts.Length == 3 && parts[2] == "Minutes") {
                return Enumerable.Range(1, 8).Select(
                    meetingNumber => {
                        int meeting = meetingNumber;

                        return ($"Meeting {meeting}.txt", (X?)new ByteBufferSource(() => ToUtf8($"Minutes of meeting {meeting} of {project}\r\n\r\nPresent: project team\r\nDecisions: plan approved, next meeting in two weeks.\r\n")));
                    });
            }

            return Array.Empty<(String Name, X? Generator)>();
        }

        private static IEnumerable<(String Name, X? Generator)> GetArchiveEntries(String[] parts)
        {
            if (parts.Length == 1) {
                // The five year folders are named by their digits in invariant culture.
                return Enumerable.Range(2019, 5).Select(yearNumber => (yearNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), (X?)null));
            }

            // The year must be digits only and within the five listed years; anything else gives
            // an empty result.
            if (!int.TryParse(parts[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int year) || year < 2019 || year > 2023) {
                return Array.Empty<(String Name, X? Generator)>();
            }

            if (parts.Length == 2) {
                // Month folders are zero-padded, "01" to "12".
                return Enumerable.Range(1, 12).Select(monthNumber => (monthNumber.ToString("00", System.Globalization.CultureInfo.InvariantCulture), (X?)null));
            }

            // The month segment is parsed rather than matched, so "3" and "03" both list the same
            // receipts, and the names use the padded month.
            if (parts.Length == 3 && int.TryParse(parts[2], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int month) && month is >= 1 and <= 12) {
                return Enumerable.Range(1, 15).Select(
                    receiptNumber => {
                        int receipt = receiptNumber;
                        String name = $"Receipt {year}{month:00}-{receipt:00}";

                        // For example, receipt 4 gives 4 * 13.5 = 54, plus the last two digits of
                        // the year.
                        return ($"{name}.txt", (X?)new ByteBufferSource(() => ToUtf8(name + "\r\nAmount: EUR " + (receipt * 13.5m + year % 100).ToString("N2", System.Globalization.CultureInfo.InvariantCulture) + "\r\n")));
                    });
            }

            return Array.Empty<(String Name, X? Generator)>();
        }

        /// <summary>
        /// The bytes have no byte order mark, because GetBytes does not emit the preamble.
        /// </summary>
        private static Byte[] ToUtf8(String text) =>
            Encoding.UTF8.GetBytes(text);

        private static String CreateWeekReport(String project, int week)
        {
            // Semicolon-separated CSV with CRLF line ends and a fixed header row.
            StringBuilder report = new StringBuilder("task;hours;status\r\n");

            for (int task = 1; task <= 12; task++) {
                // Hours are week * task modulo 40, so week 5, task 9 gives 45 % 40 = 5; every
                // third task is marked done and the rest open.
                report.Append(project).Append(" task ").Append(task.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';').Append((week * task % 40).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(task % 3 == 0 ? ";done" : ";open").Append("\r\n");
            }

            return report.ToString();
        }

        /// <summary>
        /// Builds a minimal single-page PDF document with one text line per supplied line, so the generated
        /// invoices open as real PDF files.
        /// </summary>
        public static Byte[] CreatePdf(params String[] lines)
        {
            // The content stream starts text at (72, 770) in 18-point F1 for the first line, near
            // the top of the 842-unit-high page.
            StringBuilder content = new StringBuilder("BT /F1 18 Tf 72 770 Td");

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
                // Backslashes are escaped first so the backslashes added before parentheses are
                // not doubled again; parentheses need escaping because they delimit PDF string
                // literals.
                String escaped = lines[lineIndex].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

                // After the first line the font drops to 12 point, and each later line moves 24
                // units below the previous one.
                content.Append(lineIndex == 0 ? $" ({escaped}) Tj /F1 12 Tf" : $" 0 -24 Td ({escaped}) Tj");
            }

            content.Append(" ET");

            String stream = content.ToString();

            // PDF object bodies (object number = index + 1), recording byte offsets for the xref table. Offsets
            // are counted in Latin-1 so they match the actual bytes.
            String[] objects = new[]
                    {
                        "<< /Type /Catalog /Pages 2 0 R >>",
                        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                        $"<< /Length {Latin1.GetByteCount(stream).ToString(System.Globalization.CultureInfo.InvariantCulture)} >>\nstream\n{stream}\nendstream",
                        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
                    };

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<Int32> offsets = new List<Int32>();

            for (int objectIndex = 0; objectIndex < objects.Length; objectIndex++) {
                // Each offset is taken before its object is appended, so it points at the start of
                // that object's "n 0 obj" line.
                offsets.Add(Latin1.GetByteCount(pdf.ToString()));
                pdf.Append((objectIndex + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(" 0 obj\n").Append(objects[objectIndex]).Append("\nendobj\n");
            }

            // startxref must point at the xref keyword, so this offset is taken before the table
            // is written.
            Int32 xrefOffset = Latin1.GetByteCount(pdf.ToString());

            // The table covers object 0, the free-list head with generation 65535, plus the five
            // objects; each entry is exactly 20 bytes including its trailing space and newline,
            // which the PDF format requires.
            pdf.Append("xref\n0 ").Append((objects.Length + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("\n0000000000 65535 f \n");

            foreach (Int32 offset in offsets) {
                pdf.Append(offset.ToString("0000000000", System.Globalization.CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }

            // /Size also counts object 0, matching the xref header, and /Root names the catalog as
            // object 1.
            pdf.Append("trailer\n<< /Size ").Append((objects.Length + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(" /Root 1 0 R >>\nstartxref\n").Append(xrefOffset.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("\n%%EOF\n");

            // Encoding with the same Latin-1 encoding used to count offsets keeps the xref and
            // /Length values equal to the real byte positions.
            return Latin1.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// Code page 28591 is ISO-8859-1, one byte per character, so byte counts equal character
        /// counts for the characters it covers.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
    }
}
