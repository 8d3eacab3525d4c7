using Draritix.Basics;
using System.Text;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Item not found error view.
    /// </summary>
    public class ItemNotFoundViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNotFoundViewModel"/> class.
        /// </summary>
        public ItemNotFoundViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNotFoundViewModel"/> class.
        /// </summary>
        /// <param name="owner">Mandatory session execution context.</param>
        /// <param name="executionOptions">Optional further execution options.</param>
        /// <param name="languageCode">Code for the language to be used.</param>
        public ItemNotFoundViewModel(GlobalState owner, ExecutionOptions? executionOptions, string languageCode) : this()
        {
            // The owner and executionOptions parameters are not used here. Only the language code
            // is stored.
            LanguageCode = languageCode;
        }

        /// <summary>
        /// Taal code voor deze sessie.
        /// </summary>
        public string? LanguageCode { get; set; }

        /// <summary>
        /// Aanvraag kenmerk gebruikt bij ondersteuning.
        /// </summary>
        public string? RequestId { get; set; }

        /// <summary>
        /// Orgineel destijds veroorzakende foutcode.
        /// </summary>
        public string? OriginMessageCode { get; set; }

        /// <summary>
        /// Tekst met korte korte uitleg.
        /// </summary>
        public string? Header { get; set; }

        /// <summary>
        /// Bericht met aanvullende technische samenvatting.
        /// </summary>
        public string? Hint { get; set; }

        /// <summary>
        /// Geeft aan of het aanvraag kenmerk getoond wordt.
        /// </summary>
        public bool ShowRequestId
        {
            get
            {
                // The request id is shown only when one is present. Both null and empty count as
                // absent.
                return !string.IsNullOrEmpty(RequestId);
            }
        }

        /// <summary>
        /// Tekst om te starten opnieuw.
        /// </summary>
        public string? GoToStartPageText { get; set; }

        /// <summary>
        /// Tekst om naar supportpagina te gaan.
        /// </summary>
        public string? GoToSupportPageText { get; set; }

        /// <summary>
        /// Write a trace with the current model content.
        /// </summary>
        /// <param name="owner">Mandatory session execution context.</param>
        /// <param name="executionOptions">Optional further execution options.</param>
        public void LogToTrace(GlobalState owner, ExecutionOptions? executionOptions)
        {
            // The trace line is "Prepare Cloud item not found error: " followed by Header. Hint is
            // added after a ", " separator only when it is non-empty. A null Header adds nothing.
            var message = new StringBuilder(256);

            _ = message.Append(@"Prepare Cloud item not found error: ");
            _ = message.Append(Header);

            if (!string.IsNullOrEmpty(Hint))
            {
                _ = message.AppendSeparated(Hint, ", ");
            }

            // OriginMessageCode and RequestId are passed unchanged, so they may be null when they
            // were never set.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message.ToString(),
                OriginMessageCode,
                null,
                RequestId);
        }
    }
}
