/*
 * Holds a company's identifying and address details as private strings, each behind a get/set
 * method pair. The setters for ID, number and name reject null or empty input by throwing
 * DraritixSystemException, each with its own code and the shared static state. The other setters
 * store whatever they receive. No field is set at construction, so any getter returns null until
 * its setter has been called.
 */
namespace Draritix.Data.Providers {
    using global::Draritix.Basics;
    
    /// <summary>
    /// A company's details.
    /// </summary>
    internal class Company {
        /// <summary>
        /// Static, so every instance shares it; it is passed first to each exception the setters
        /// below throw.
        /// </summary>
        private static readonly GlobalState globalState = GlobalState.ForAuto("Company", "_owner");
        
        private const ExecutionOptions noExecutionOptions = null;
        
        /// <summary>
        /// Stays null on a new instance until SetId succeeds.
        /// </summary>
        private string id;
        
        private string number;
        
        private string name;
        
        private string leiCode;
        
        private string legalForm;
        
        private string addressLine1;
        
        private string addressPostalCode;
        
        private string addressCity;
        
        private string addressCountryCode;
        
        /// <summary>
        /// Gets the company ID.
        /// </summary>
        public string GetId() {
            return id;
        }
        
        /// <summary>
        /// Sets the company ID.
        /// </summary>
        public void SetId(string value) {
            // IsNullOrEmpty rejects null and "" but lets whitespace such as " " through. On
            // rejection the exception leaves the previously stored ID unchanged.
            if (string.IsNullOrEmpty(value)) {
                throw new DraritixSystemException(globalState, code: "itgennnl069", defaultMessage: "Missing company ID.");
            }
            id = value;
        }
        
        /// <summary>
        /// Gets the company number.
        /// </summary>
        public string GetNumber() {
            return number;
        }
        
        /// <summary>
        /// Sets the company number.
        /// </summary>
        public void SetNumber(string value) {
            // Same rule as SetId, with a distinct code, so callers can tell which field was
            // missing.
            if (string.IsNullOrEmpty(value)) {
                throw new DraritixSystemException(globalState, code: "itgennnl070", defaultMessage: "Missing company number.");
            }
            number = value;
        }
        
        /// <summary>
        /// Gets the company name.
        /// </summary>
        public string GetName() {
            return name;
        }
        
        /// <summary>
        /// Sets the company name.
        /// </summary>
        public void SetName(string value) {
            // Same check again, with its own code; a failed call keeps the old name.
            if (string.IsNullOrEmpty(value)) {
                throw new DraritixSystemException(globalState, code: "itgennnl071", defaultMessage: "Missing company name.");
            }
            name = value;
        }
        
        public string GetLeiCode() {
            return leiCode;
        }
        
        /// <summary>
        /// Nothing is checked here: null or "" is stored, which clears any earlier value. The same
        /// holds for every setter below.
        /// </summary>
        public void SetLeiCode(string value) {
            leiCode = value;
        }
        
        public string GetLegalForm() {
            return legalForm;
        }
        
        public void SetLegalForm(string value) {
            legalForm = value;
        }
        
        public string GetAddressLine1() {
            return addressLine1;
        }
        
        public void SetAddressLine1(string value) {
            addressLine1 = value;
        }
        
        public string GetAddressPostalCode() {
            return addressPostalCode;
        }
        
        public void SetAddressPostalCode(string value) {
            addressPostalCode = value;
        }
        
        public string GetAddressCity() {
            return addressCity;
        }
        
        public void SetAddressCity(string value) {
            addressCity = value;
        }
        
        public string GetAddressCountryCode() {
            return addressCountryCode;
        }
        
        public void SetAddressCountryCode(string value) {
            addressCountryCode = value;
        }
    }
}
