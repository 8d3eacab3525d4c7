// Stand-in for NMatrix.Schematron's Validator (not served by any registry), written from its callers in 054 (the
// composition repository's conversion): the XML schemas added (AddSchema) validate the document read (Validate), which
// throws at the first error and otherwise returns the document to navigate. Schematron rules embedded in a schema's
// annotations are not evaluated; the schema's own structure and types are.
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

namespace NMatrix.Schematron
{
    public class Validator
    {
        private readonly XmlSchemaSet _schemas = new XmlSchemaSet();

        public void AddSchema(XmlReader schema)
        {
            _schemas.Add(null, schema);
        }

        public IXPathNavigable Validate(XmlReader reader)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = _schemas };
            settings.ValidationEventHandler += (sender, e) => { throw e.Exception; };

            using (var validating = XmlReader.Create(reader, settings))
            {
                return new XPathDocument(validating);
            }
        }
    }
}
