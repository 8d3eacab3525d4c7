/*
 * Stores a unique identifier, a specification URL and a dictionary of header values, all set in
 * the constructor and replaceable through public setters.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerSource
    {
        private string uniqueIdentifier;
        private string specificationUrl;
        private Dictionary<string, object> headerValues;

        /// <summary>
        /// Nothing is validated here, so null is accepted. The header dictionary is kept by
        /// reference, so later changes made by the caller are visible through HeaderValues.
        /// </summary>
        public SwaggerSource(string uniqueIdentifier, string specificationUrl, Dictionary<string, object> headerValues)
        {
            this.UniqueIdentifier = uniqueIdentifier;
            this.SpecificationUrl = specificationUrl;
            this.HeaderValues     = headerValues;
        }

        public string UniqueIdentifier
        {
            get => uniqueIdentifier;
            set => uniqueIdentifier = value;
        }

        public string SpecificationUrl
        {
            get => specificationUrl;
            set => specificationUrl = value;
        }

        public Dictionary<string, object> HeaderValues
        {
            get => headerValues;
            set => headerValues = value;
        }
    }
}
