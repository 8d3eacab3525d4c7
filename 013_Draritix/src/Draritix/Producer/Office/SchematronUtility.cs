/*
 * Validates XML text against a Schematron schema and repeats until it passes. Each failure is
 * reported, and the user is then asked for corrected XML. A Yes answer retries validation with the
 * edited text; any other answer ends with a ValidationException. The returned string is the XML
 * that finally passed, so it can differ from the caller's input.
 */
using System;
using System.IO;
using System.Xml;
using Draritix.Basics;
using Draritix.Producer.Data;
using Schematron;
namespace Draritix.Producer.Office {
    public static class SchematronUtility {
        public static string ValidateXmlAgainstSchematronXsd(
            GlobalState                           owner,
            ExecutionOptions                      executionOptions,
            long                                  workbookVersion,
            string                                xsdDefinitionContents,
            string                                xmlContents) {
            bool isValid = false;
            // Receives the user's edited XML through the ref argument of each prompt.
            string nextXmlContents = null;
            while(!isValid) {
                try {
                    ValidateAgainstSchematron(
                            xsdDefinitionContents
                        ,   xmlContents);
                    isValid = true; // E.g. no exceptions.
                } catch(Exception exception) {
                    ApplicationErrorHelper.HandleUnexpectedException(
                            owner
                        ,   executionOptions
                        ,   null
                        ,   exception);
                    // Only a Yes answer retries; any other answer stops with an error that names
                    // the workbook version.
                    if(GenericUIHelper.AskCorrectXml(owner, executionOptions, null, exception, xmlContents, ref nextXmlContents, "itgenube400")==QuestionResult.Yes) {
                        xmlContents = nextXmlContents;
                    } else {
                        throw new ValidationException(
                                owner
                            ,   executionOptions
                            ,   "itgenube053"
                            ,   StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_could_not_validate_database_for_version, workbookVersion));
                    }
                }
            }
            // This may be the user-corrected text rather than the original argument.
            return xmlContents;
        }
        /// <summary>
        /// As called, xsdDateString holds the schema text and urlToValidate holds the XML contents,
        /// and both are read from in-memory strings.
        /// </summary>
        private static void ValidateAgainstSchematron(
          string xsdDateString,
          string urlToValidate) {
            XmlReader reader = XmlReader.Create(new StringReader(xsdDateString));
            Validator validator = new Validator();
            validator.AddSchema(reader);

            XmlReader readerTwo = XmlReader.Create(new StringReader(urlToValidate));

            // The caller treats any exception thrown here as a failed validation.
            validator.Validate(readerTwo);
        }
    }
}
