/*
 * Fills the destination Word document with a processed copy of the source. The constructor turns
 * the untyped source and destination objects into Word documents and fetches the destination's
 * model cache. Process runs the base step, clears the destination body, sends the source body's
 * XML through ProcessAsXml and inserts the result. It then walks every section of the destination
 * and rewrites its six header and footer ranges the same way. Progress is reported as it goes,
 * from 1 up to 100.
 */
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Resources;
using Draritix.Producer.Data;
using Draritix.Producer.Composition;
using System.Windows.Forms;

namespace Draritix.Producer.Composition.Word
{
    /// <summary>
    /// Performs the actual work of parsing and adapting the messages.
    /// </summary>
    public class ParserHelper : ParserHelperBase
    {
        /// <summary>
        /// Content controls in Word which might hold parameters or intensions.
        /// </summary>
        private static readonly string[] _contentControlTitles =
            {
                "Draritix Producer"
            };

        /// <summary>
        /// Set once in the constructor; Process reads from SourceDocument and writes into
        /// DestinationDocument.
        /// </summary>
        private Document SourceDocument { get; set; }
        private Document DestinationDocument { get; set; }

        /// <summary>
        /// Initialize using the provided parameters.
        /// </summary>
        /// <param name="parameters">Parameters to be used while processing the actions.</param>
        /// <param name="source">Source document.</param>
        /// <param name="destination">Destination document.</param>
        public ParserHelper(Dictionary<string, object> parameters
            , object source, object destination)
            : base(parameters, source, destination, _contentControlTitles)
        {
            SourceDocument = ApplicationUtility.Current.GetDocumentAsWordDocument(source);
            DestinationDocument = ApplicationUtility.Current.GetDocumentAsWordDocument(destination);

            // These asserts only fire in debug builds; in a release build a null document would
            // throw a NullReferenceException once Process uses it.
            System.Diagnostics.Debug.Assert(SourceDocument != null);
            System.Diagnostics.Debug.Assert(DestinationDocument != null);

            // Use a local cache.
            DestinationModelCache = Utility.Current.GetModelCache(DestinationDocument);

            System.Diagnostics.Debug.Assert(DestinationModelCache != null);
        }


        /// <summary>
        /// Perform the process operation with potential transaction and subsequent commit or rollback.
        /// </summary>
        public override void Process()
        {
            // The base step runs before any Word content is touched.
            base.Process();

            System.Diagnostics.Debug.Assert(SourceDocument.Content != null);
            System.Diagnostics.Debug.Assert(DestinationDocument.Content != null);

            // Clearing first makes the InsertXML below replace the destination body instead of
            // adding to it.
            DestinationDocument.Content.Text = string.Empty;

            ReportProgress(1
                , DataContext.Current.Translations.fenladex_processing_main_document); // doc_Open

            // Parse all headers and footers, see also http://stackoverflow.com/questions/8326865/how-to-copy-and-paste-the-word-document-header-and-footer-to-word-document-using
            Range docMainRangeToChange = DestinationDocument.Content;

            // Work on the actual content of the Word document and replace inline strings.
            string xmlToImport = ProcessAsXml(SourceDocument.Content.get_XML(false));

            // Insert into destination document.
            docMainRangeToChange.InsertXML(xmlToImport);

            ReportProgress(2
                , DataContext.Current.Translations.fenladex_processing_headers_and_footers);

            // The counter runs across all sections, so the percentage covers the whole document.
            // sectionsProcessed is zero-based and gets +1 in the "section n of m" message.
            int countHeadersFootersProcessed = 0;
            int sectionsProcessed = 0;

            foreach(Microsoft.Office.Interop.Word.Section section in DestinationDocument.Sections)
            {

            // Each section gives six ranges: even-page, first-page and primary, first for headers
            // and then for footers.
            HeaderFooter[] headerFooters = new HeaderFooter[]
                            {
                        section.Headers[WdHeaderFooterIndex.wdHeaderFooterEvenPages],
                                section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage],
                        section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary],
                        section.Footers[WdHeaderFooterIndex.wdHeaderFooterEvenPages],
                        section.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage],
                        section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary]
                    };

                // Multiplying before dividing keeps integer division from truncating to zero. With
                // 2 sections there are 12 ranges; after 3 of them the value is 10 + 270 / 12 = 32.
                ReportProgress(10 + 90 * countHeadersFootersProcessed / (DestinationDocument.Sections.Count * headerFooters.Length)
                    , string.Format(DataContext.Current.Translations.fenladex_processing_subelement_in_main_element
                        , DataContext.Current.Translations.fenladex_processing_headers_and_footers, sectionsProcessed + 1, DestinationDocument.Sections.Count));

                foreach (HeaderFooter headerFooter in headerFooters)
                {
                    // The XML must be read before the range is cleared, or nothing would be left
                    // to process.
                    string inputText = headerFooter.Range.get_XML(false);

                    headerFooter.Range.Text = string.Empty;

                    // Insert into destination document.
                    headerFooter.Range.InsertXML(ProcessAsXml(inputText));

                    countHeadersFootersProcessed++;

                    // Once every range is done the count equals sections × 6, so this step reaches
                    // exactly 100.
                    ReportProgress(10 + 90 * countHeadersFootersProcessed / (DestinationDocument.Sections.Count * headerFooters.Length)
                        , string.Format(DataContext.Current.Translations.fenladex_processing_subelement_in_main_element
                            , DataContext.Current.Translations.fenladex_processing_headers_and_footers, sectionsProcessed + 1, DestinationDocument.Sections.Count)); // doc_Processing_Header_Footer
                }

                // Only the message's section number uses this counter; the percentage relies on
                // countHeadersFootersProcessed.
                sectionsProcessed++;
                }

            // Reported even when the document has no sections, in which case the header and footer
            // loop never runs.
            ReportProgress(100
                , DataContext.Current.Translations.fenladex_done_processing); // doc_Processed
        }
    }
}
