namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Basics;

    /// <summary>
    /// Utility class for splitting up human text in various bits.
    /// </summary>
    public static class HumanTextConversionUtility
    {
        #region Public methods.

        /// <summary>
        /// Splits a person name in elements, related to name, initials, initials for the beginning of names, legal form.
        /// </summary>
        /// <param name="owner">Owner of the background activity.</param>
        /// <param name="executionOptions">Options to use throughout the execution.</param>
        /// <param name="countryCode">Country for which the text is written.</param>
        /// <param name="languageCode">Language in which the text is written.</param>
        /// <param name="personNameInfo">Destination (return) value.</param>
        /// <returns>Returns success.</returns>
        /// <exception cref="ValidationException">If country or language is not supported.</exception>
        public static bool SplitPersonNameInElements(GlobalState owner, ExecutionOptions executionOptions, string countryCode, string languageCode, PersonNameInfo personNameInfo)
        {
            // An empty or null country defaults to "nl", so callers that pass nothing get the
            // Dutch parser rather than an exception.
            if (String.IsNullOrEmpty(countryCode))
            {
                countryCode = "nl";
            }

            if (String.IsNullOrEmpty(languageCode))
            {
                languageCode = "nl";
            }

            // Only the pair "nl"/"nl" is supported; comparison is ordinal and case-sensitive, so
            // "NL" is rejected as an unsupported country.
            if (countryCode == "nl")
            {
                if (languageCode == "nl")
                {
                    return
                        SplitDutchPersonNameInElements(personNameInfo);
                }

                // Country is known but language is not: the message carries the language code,
                // while the one below carries the country code.
                throw
                    new ValidationException(owner, executionOptions, "itgenhuy001", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_huy001_user_message_par1"), languageCode));
            }

            throw
                new ValidationException(owner, executionOptions, "itgenhuy002", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_huy002_user_message_par1"), countryCode));
        }

        /// <summary>
        /// Splits an organisation name in elements, related to the organisation name, legal form.
        /// </summary>
        /// <param name="owner">Owner of the background activity.</param>
        /// <param name="executionOptions">Options to use throughout the execution.</param>
        /// <param name="countryCode">Country for which the text is written.</param>
        /// <param name="languageCode">Language in which the text is written.</param>
        /// <param name="organisationNameInfo">Destination (return) value.</param>
        /// <returns>Returns success.</returns>
        /// <exception cref="ValidationException">If country or language is not supported.</exception>
        public static bool SplitOrganisationNameInElements(GlobalState owner, ExecutionOptions executionOptions, string countryCode, string languageCode, OrganisationNameInfo organisationNameInfo)
        {
            // Same defaulting and dispatch rules as for person names; the error codes differ so
            // callers can tell which split failed.
            if (String.IsNullOrEmpty(countryCode))
            {
                countryCode = "nl";
            }

            if (String.IsNullOrEmpty(languageCode))
            {
                languageCode = "nl";
            }

            if (countryCode == "nl")
            {
                if (languageCode == "nl")
                {
                    return
                        SplitDutchOrganisationNameInElements(organisationNameInfo);
                }

                throw
                    new ValidationException(owner, executionOptions, "itgenhuy003", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_huy003_user_message_par1"), languageCode));
            }

            throw
                new ValidationException(owner, executionOptions, "itgenhuy004", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_huy004_user_message_par1"), countryCode));
        }

        #endregion Public methods.

        #region Private methods.

        /// <summary>
        /// Splits a Dutch person name in elements, related to name, initials, initials for the beginning of names, legal form.
        /// </summary>
        /// <param name="personNameInfo">Destination (return) value.</param>
        /// <returns>Returns success.</returns>
        private static bool SplitDutchPersonNameInElements(PersonNameInfo personNameInfo)
        {
            // Empty input clears every output field, including ones an earlier call may have
            // filled, and still counts as success.
            if (String.IsNullOrEmpty(personNameInfo.FullName))
            {
                personNameInfo.Initials = null;
                personNameInfo.PrefixTitle = null;
                personNameInfo.FirstName = null;
                personNameInfo.MiddleName = null;
                personNameInfo.LastName = null;
                personNameInfo.PostfixTitle = null;
                personNameInfo.EmailAddress = null;
                personNameInfo.Gender = null;

                return true;
            }

            // The parser never extracts an e-mail address, so any stale value is always cleared.
            personNameInfo.EmailAddress = null;

            // Order matters: salutation first, then prefix title, then postfix title, each cut
            // from the already shortened remainder. For "De heer dr. Jan Jansen MSc" this leaves
            // "Jan Jansen".
            String remainder = personNameInfo.FullName.Trim();
            String textGenderRelated;
            // The salutation match is a plain prefix test with no word boundary, so "mevrouwen"
            // would also match "mevrouw".
            String gender = ExtractGender(remainder, out textGenderRelated);
            personNameInfo.Gender = gender;

            if (!String.IsNullOrEmpty(textGenderRelated))
            {
                // Trim after cutting so the next prefix test starts at the next word, not at a
                // space.
                remainder = remainder.Substring(textGenderRelated.Length).Trim();
            }

            // Prefix titles also match without a word boundary; "dr.mult." is listed before "dr."
            // so the longer title wins, since the first match in array order is taken.
            String prefixTitle = SplitOffPrefixTitle(remainder);
            personNameInfo.PrefixTitle = prefixTitle;

            if (!String.IsNullOrEmpty(prefixTitle))
            {
                remainder = remainder.Substring(prefixTitle.Length).Trim();
            }

            String postfixTitle = SplitOffPostfixTitle(remainder);
            personNameInfo.PostfixTitle = postfixTitle;

            if (!String.IsNullOrEmpty(postfixTitle))
            {
                // The postfix title is cut from the end; its finder already guarantees whitespace
                // before it, so the name never loses a partial word.
                remainder =
                    remainder.Substring(0, remainder.Length - postfixTitle.Length).Trim();
            }

            // Splitting with RemoveEmptyEntries turns runs of whitespace into single separators.
            String[] remainderParts = remainder.Split(Basics.ExtensionMethods.WhiteSpacesArray, StringSplitOptions.RemoveEmptyEntries);

            // A name made only of salutation and titles leaves no parts; the name fields are
            // cleared but the gender and titles found so far stay set.
            if (remainderParts.Length == 0)
            {
                personNameInfo.Initials = null;
                personNameInfo.FirstName = null;
                personNameInfo.MiddleName = null;
                personNameInfo.LastName = null;

                return true;
            }

            // Any dot in the first word marks it as initials, e.g. "J.P." or "J."; otherwise the
            // whole word is taken as the first name.
            Int32 positionStart = 0;

            // First part contains initials or the complete first name:
            if (remainderParts[positionStart].Contains('.'))
            {
                personNameInfo.Initials = remainderParts[positionStart];
                personNameInfo.FirstName = null;
            }
            else
            {
                personNameInfo.Initials  = null;
                personNameInfo.FirstName = remainderParts[positionStart];
            }
            positionStart++;

            personNameInfo.MiddleName = null;

            // Middle part with propositions:
            if (remainderParts.Length - positionStart > 1)
            {
                StringBuilder lowercaseName = new StringBuilder(32);

                Boolean doContinue  = true;
                while (doContinue)
                {
                    String part = remainderParts[positionStart];

                    // The HashSet uses the default ordinal comparer, so "Van" with a capital is
                    // not a particle and begins the last name.
                    if (dutchLowercaseNameParts.Contains(part))
                    {
                        lowercaseName.AppendSeparated(part, " ");
                        positionStart++;

                        if (remainderParts.Length - positionStart <= 1)
                        {
                            doContinue = false;
                        }
                    }
                    else
                    {
                        doContinue = false;
                    }
                }

                personNameInfo.MiddleName =
                    lowercaseName.Length == 0 ? null : lowercaseName.ToString();
            }

            // With the guard above this is only reached when the first word was the single part,
            // e.g. "Jan" gives a first name and no last name.
            if (remainderParts.Length - positionStart == 0)
            {
                personNameInfo.LastName = null;
            }
            else
            {
                // All remaining parts joined by single spaces form the last name, so "Jan Jansen
                // Smit" gives the last name "Jansen Smit".
                StringBuilder lastName = new StringBuilder(remainderParts.Length * 2);

                for (Int32 positionRemainder = positionStart; positionRemainder < remainderParts.Length; positionRemainder++)
                {
                    lastName.AppendSeparated(remainderParts[positionRemainder], " ");
                }

                personNameInfo.LastName = lastName.ToString();
            }

            // A salutation takes priority; the first-name lookup is only a fallback, and initials
            // never give a gender.
            if (personNameInfo.Gender == null)
            {
                personNameInfo.Gender = DetermineGenderInFirstName(personNameInfo.FirstName);
            }

            return true;
        }

        /// <summary>
        /// Determine the gender using a first name.
        /// </summary>
        /// <param name="text">Name for which the gender is required.</param>
        /// <returns>'M': male, 'F': female, 'X': unknown, otherwise null.</returns>
        private static String DetermineGenderInFirstName(String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return null;
            }

            // Lookups are exact and case-sensitive; male is tested first, so a name in several
            // sets resolves to "M".
            if (nlMaleFirstNames.Contains(text))
            {
                return "M";
            }
            if (nlFemaleFirstNames.Contains(text))
            {
                return "F";
            }
            // This set is empty, so "X" is currently never returned.
            if (unknownPersonFirstNames.Contains(text))
            {
                return "X";
            }

            return null;
        }

        /// <summary>
        /// Extracts distinct genders from a full text.
        /// </summary>
        /// <param name="fullName">Text to check for genders.</param>
        /// <param name="textGenderRelated">The matching piece of text containing the gender, otherwise null.</param>
        /// <returns>'M', 'F', or null.</returns>
        private static String ExtractGender(String fullName, out String textGenderRelated)
        {
            // Dictionary enumeration order decides which key wins when several match; none of the
            // keys shown is a prefix of another, so the outcome does not depend on that order
            // here.
            foreach (KeyValuePair<string, string> entry in NLGenderFromSalutation)
            {
                String key   = entry.Key;
                String value = entry.Value;

                // StartsWith without a comparison argument uses the current culture.
                if (fullName.StartsWith(key))
                {
                    textGenderRelated = key;
                    return value;
                }
            }

            textGenderRelated = null;
            return null;
        }

        /// <summary>
        /// Splits off title in the beginning of a text.
        /// </summary>
        /// <param name="text">Text to split.</param>
        /// <returns>The title off, otherwise null.</returns>
        private static String SplitOffPrefixTitle(String text)
        {
            foreach (String entry in NLSalutationPrefixTitles)
            {
                if (text.StartsWith(entry))
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits off title in the end of a text.
        /// </summary>
        /// <param name="text">Text to split.</param>
        /// <returns>The title off, otherwise null.</returns>
        private static String SplitOffPostfixTitle(String text)
        {
            foreach (String entry in NLSalutationPostfixTitles)
            {
                // The title must be strictly shorter than the text so the character before it
                // exists to test for whitespace, e.g. "Jan Jansen MA" matches "MA" but "MA" alone
                // does not.
                if (text.Length > entry.Length)
                {
                    if (text.EndsWith(entry, StringComparison.Ordinal))
                    {
                        // Must be whitespace in-between.
                        if (Char.IsWhiteSpace(text[text.Length - entry.Length - 1]))
                        {
                            return entry;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Splits a Dutch organisation name in elements, related to the organisation name, legal form.
        /// </summary>
        /// <param name="organisationNameInfo">Destination (return) value.</param>
        /// <returns>Returns success.</returns>
        private static bool SplitDutchOrganisationNameInElements(OrganisationNameInfo organisationNameInfo)
        {
            // Empty input clears both fields and counts as success.
            if (String.IsNullOrEmpty(organisationNameInfo.FullName))
            {
                organisationNameInfo.LegalForm = null;
                organisationNameInfo.Name  = null;

                return true;
            }

            // Unlike person names the input is not trimmed first, so trailing whitespace stops a
            // legal-form match.
            String remainder = organisationNameInfo.FullName;
            String matchingEndText;
            // Example: "Jansen Bouw B.V." gives legal form "besloten vennootschap" and name
            // "Jansen Bouw".
            String legalForm = ExtractDutchLegalForm(remainder, out matchingEndText);
            organisationNameInfo.LegalForm = legalForm;

            if (!String.IsNullOrEmpty(matchingEndText))
            {
                remainder =
                    remainder.Substring(0, remainder.Length - matchingEndText.Length).Trim();
            }

            // Without a matching legal form the whole untrimmed text becomes the name.
            organisationNameInfo.Name = remainder;

            return true;
        }

        /// <summary>
        /// Extracts a Dutch legal form from a full text.
        /// </summary>
        /// <param name="text">Text to check for legal forms.</param>
        /// <param name="matchingEndText">The matching piece of text containing the legal form, otherwise null.</param>
        /// <returns>The normalized legal form or null.</returns>
        private static String ExtractDutchLegalForm(String text, out String matchingEndText)
        {
            // The first matching key in dictionary enumeration order wins; the abbreviation "ba"
            // could therefore also match inside an ending that itself is listed.
            foreach (KeyValuePair<string, string> entry in DutchLegalFormsEnds)
            {
                matchingEndText = entry.Key;
                String value = entry.Value;

                if (text.EndsWith(matchingEndText, StringComparison.Ordinal))
                {
                    // The match must be the whole text or follow a non-letter, non-digit
                    // character, so "Zeeuwse bv" matches but "Abv" does not. A text that is only
                    // "BV" gives an empty name.
                    if (text.Length == matchingEndText.Length || !Char.IsLetterOrDigit(text[text.Length - matchingEndText.Length - 1]))
                    {
                        return value;
                    }
                }
            }

            matchingEndText = null;
            return null;
        }

        /// <summary>
        /// Parts of lastnames which are written in lowercase, e.g. <b>van der</b>.
        /// </summary>
        private static HashSet<String> dutchLowercaseNameParts =
            new HashSet<String>
                {
                    "der", "aan", "af", "bij", "de", "den", "het", "in", "onder", "op", "over", "'s",
                    "'t", "'t", "te", "ten", "ter", "tot", "uijt", "uit", "van", "vanden", "ver", "voor"
                };

        /// <summary>
        /// Salulations which are gender related.
        /// </summary>
        private static Dictionary<String, String> NLGenderFromSalutation =
            new Dictionary<String, String>
                {
                    { "dhr.", "M" }, { "de heer", "M" }, { "De heer", "M" },
                    { "mevrouw", "F" }, { "Mevrouw", "F" }, { "mw.", "F" }
                };

        /// <summary>
        /// Salutations which could precede a Dutch full name, such as '<b>dr.</b>'. Ordered for correct parsing.
        /// </summary>
        private static String[] NLSalutationPrefixTitles =
            new[]
                {
                    "dr.mult.", "dr.", "bc.", "doctor", "drs.", "ing.", "ir.", "mr."
                };

        /// <summary>
        /// Salutations which could succeed a Dutch full name, such as '<b>MA</b>'.
        /// </summary>
        private static String[] NLSalutationPostfixTitles =
            new[]
                {
                    "Bachelor of Arts", "Ad", "BA", "Bachelor of Business Administration", "Bachelor of Nursing", "Bachelor of Science", "Bachelor of Social Work", "BSc", "MA", "Master of Arts", "Master of Science", "MSc"
                };

        /// <summary>
        /// List with first names commonly associated with people of the male gender.
        /// </summary>
        private static HashSet<String> nlMaleFirstNames =
            new HashSet<String>
                {
                    "Ad", "Adam", "Artjan", "Bas", "Ben", "Bram", "Brian", "Chris", "Daan",
                    "Danny", "Dick", "Edwin", "Eric", "Floris", "Frank", "Harmjan", "Hein", "Henk", "Hilco", "Jaco",
                    "John", "Julian", "Lars", "Luuk", "Maarten", "Maikel", "Marcel", "Marco", "Marcus", "Martijn",
                    "Mathijs", "Max", "Michael", "Milan", "Niels", "Pablo", "Pascal", "Patrick", "Paul", "Peter",
                    "Ralf", "Richard", "Rob", "Robert", "Rolf", "Ruben", "Rudi", "Sem", "Thijs",
                    "Thomas", "Tom", "Wim"
            };

        /// <summary>
        /// List with first names commonly associated with people of the female gender.
        /// </summary>
        private static HashSet<String> nlFemaleFirstNames =
            new HashSet<String>
                {
                    "Annemarie", "Anna", "Annemije", "Emma", "Eva", "Fleur", "Helen", "Herriëtte", "Joke", "Julia",
                    "Katja", "Kirsten", "Laura", "Lisa", "Liv", "Lotte", "Lynn", "Maaike", "Marieke", "Mirjam",
                    "Sophie", "Stéphanie", "Suzanne", "Tess"
            };

        /// <summary>
        /// List with first names commonly associated with people of an unknown gender.
        /// </summary>
        private static HashSet<String> unknownPersonFirstNames =
            new HashSet<String>
                {
                };

        /// <summary>
        /// Dutch organisation legal forms.
        /// </summary>
        private static Dictionary<String, String> DutchLegalFormsEnds =
            new Dictionary<String, String>
                {
                    { "eenmanszaak", "eenmanszaak" }, { "Eenmanszaak", "eenmanszaak" }, { "ez", "eenmanszaak" }, { "EZ", "eenmanszaak" },
                    { "vennootschap onder firma", "vennootschap onder firma" }, { "Vennootschap onder firma", "vennootschap onder firma" }, { "vof", "vennootschap onder firma" }, { "VOF", "vennootschap onder firma" }, { "V.O.F.", "vennootschap onder firma" },
                    { "commanditaire vennootschap", "commanditaire vennootschap" }, { "Commanditaire vennootschap", "commanditaire vennootschap" }, { "cv", "commanditaire vennootschap" }, { "CV", "commanditaire vennootschap" }, { "C.V.", "commanditaire vennootschap" },
                    { "maatschap", "maatschap" }, { "Maatschap", "maatschap" },  { "mts", "maatschap" }, { "MTS", "maatschap" }, 
                    { "besloten vennootschap", "besloten vennootschap" }, { "Besloten vennootschap", "besloten vennootschap" }, { "bv", "besloten vennootschap" }, { "BV", "besloten vennootschap" }, { "B.V.", "besloten vennootschap" },
                    { "naamloze vennootschap", "naamloze vennootschap" }, { "Naamloze vennootschap", "naamloze vennootschap" }, { "nv", "naamloze vennootschap" }, { "NV", "naamloze vennootschap" }, { "N.V.", "naamloze vennootschap" },
                    { "stichting", "stichting" }, { "Stichting", "stichting" },
                    { "vereniging", "vereniging" }, { "Vereniging", "vereniging" },
                    { "coöperatie en Onderlinge waarborgmaatschappij", "coöperatie en onderlinge waarborgmaatschappij" }, { "Coöperatie en onderlinge waarborgmaatschappij", "coöperatie en onderlinge waarborgmaatschappij" }, { "cooperatie en onderlinge waarborgmaatschappij", "coöperatie en onderlinge waarborgmaatschappij" }, { "Cooperatie en onderlinge waarborgmaatschappij", "coöperatie en onderlinge waarborgmaatschappij" },
                    { "coöperatie met beperkte aansprakelijkheid", "coöperatie met beperkte aansprakelijkheid" }, { "Coöperatie met beperkte aansprakelijkheid", "coöperatie met beperkte aansprakelijkheid" }, { "cooperatie met beperkte aansprakelijkheid", "coöperatie met beperkte aansprakelijkheid" }, { "Cooperatie met beperkte aansprakelijkheid", "coöperatie met beperkte aansprakelijkheid" }, { "ba", "coöperatie met beperkte aansprakelijkheid" }, { "BA", "coöperatie met beperkte aansprakelijkheid" },
                    { "coöperatie met uitgesloten aansprakelijkheid", "coöperatie met uitgesloten aansprakelijkheid" }, { "Coöperatie met uitgesloten aansprakelijkheid", "coöperatie met uitgesloten aansprakelijkheid" }, { "cooperatie met uitgesloten aansprakelijkheid", "coöperatie met uitgesloten aansprakelijkheid" }, { "Cooperatie met uitgesloten aansprakelijkheid", "coöperatie met uitgesloten aansprakelijkheid" }, { "ua", "coöperatie met uitgesloten aansprakelijkheid" }, { "UA", "coöperatie met uitgesloten aansprakelijkheid" },
                    { "coöperatie met wettelijke aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "coöperatie met wettelijke  aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "Coöperatie met wettelijke aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "Coöperatie met wettelijke  aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "cooperatie met wettelijke aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "cooperatie met wettelijke  aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "Cooperatie met wettelijke aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "Cooperatie met wettelijke  aansprakelijkheid", "coöperatie met wettelijke aansprakelijkheid" }, { "wa", "coöperatie met wettelijke aansprakelijkheid" }, { "WA", "coöperatie met wettelijke aansprakelijkheid" },
                    { "onderlinge waarborgmaatschappij", "onderlinge waarborgmaatschappij" }, { "Onderlinge waarborgmaatschappij", "onderlinge waarborgmaatschappij" },
                    { "kerkgenootschap", "kerkgenootschap" }, { "Kerkgenootschap", "kerkgenootschap" }
                };

        #endregion Private methods.
    }
}
