/*
 * Holds one company's code, name, country, period naming and first turnover-tax period as plain
 * strings, each behind a get and set property over a private field. It carries no XML attributes
 * of its own, so any serializer maps it by its member names alone. Nothing here parses or checks a
 * value.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Companies
{
    /// <summary>
    /// Company.
    /// </summary>
    public class Company
    {
        
        private string codeField;
        
        private string nameField;
        
        private string countryField;
        
        private string periodNamingField;

        /// <summary>
        /// Kept as a string like the other fields, so whatever format the source text uses survives
        /// unchanged, and an absent value reads as null.
        /// </summary>
        private string firstPeriodTurnoverTaxField;
        
        public string Code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }
        
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }
        
        public string PeriodNaming
        {
            get
            {
                return this.periodNamingField;
            }
            set
            {
                this.periodNamingField = value;
            }
        }
        
        public string FirstPeriodTurnoverTax
        {
            get
            {
                return this.firstPeriodTurnoverTaxField;
            }
            set
            {
                this.firstPeriodTurnoverTaxField = value;
            }
        }
    }   
}
