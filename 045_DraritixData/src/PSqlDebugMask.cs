using System;
using System.Text.RegularExpressions;

namespace Draritix.Data
{
    /// <summary>
    /// Recognises personal data and secrets and masks them out of what is shown: in the panes, in the
    /// export, on the socket.
    /// </summary>
    public static class PSqlDebugMask
    {
        private static readonly Regex SecretNamePattern =
            new Regex(
                "pass(word|wd)?|pwd|secret|token|api_?key|apikey|credential|bearer|authori[sz]ation|cookie|private_?key|client_?secret|signature|wachtwoord",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// name counts only as a whole segment between start, end, underscore or dot, so a word
        /// like filename does not match; the other words match anywhere in the name.
        /// </summary>
        private static readonly Regex PersonalNamePattern =
            new Regex(
                "(^|[_.])(full_?)?name($|[_.])|naam|first_?name|last_?name|surname|voornaam|achternaam|initials|initialen|e_?mail|mail_?address|phone|telephone|telefoon|mobile|mobiel|fax|iban|bic|bank_?account|rekening|address|adres|street|straat|house_?number|huisnummer|postal|post_?code|zip|city|woonplaats|plaats|ip_?address|bsn|ssn|citizen|sofi|birth|geboorte|description|omschrijving|contact",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex EmailPattern =
            new Regex(
                "[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,}",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex IbanPattern = new Regex(
            "\\b[A-Z]{2}\\d{2}\\s?[A-Z0-9]{4}(\\s?[A-Z0-9]{2,4}){2,7}\\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex PhonePattern =
            new Regex(
                "(\\+|00)\\d{1,3}[\\s-]?\\(?\\d{1,4}\\)?([\\s-]?\\d{2,4}){2,4}|\\b0\\d{1,3}[\\s-]?\\d{6,8}\\b",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex Ipv4Pattern = new Regex(
            "\\b(\\d{1,3}\\.){3}\\d{1,3}\\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex Ipv6Pattern = new Regex(
            "\\b([0-9A-F]{1,4}:){3,7}[0-9A-F]{1,4}\\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// No IgnoreCase here, so the two letters must be upper case, as in 1234 AB.
        /// </summary>
        private static readonly Regex PostalCodePattern = new Regex(
            "\\b\\d{4}\\s?[A-Z]{2}\\b",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex NineDigitPattern =
            new Regex(
                "\\b\\d{9}\\b",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// The Bearer or Basic form is anchored at the start, so it matches only a value that
        /// begins with it; the eyJ form needs two dots, as a signed token has.
        /// </summary>
        private static readonly Regex CredentialPattern = new Regex(
            "^(Bearer|Basic)\\s+\\S+|eyJ[A-Za-z0-9_-]+\\.[A-Za-z0-9_-]+\\.|-----BEGIN [A-Z ]*PRIVATE KEY-----",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// <c>true</c> when the name says the value is a password or a token.
        /// </summary>
        /// <param name="name">Name</param>
        public static bool IsSecretName(string name)
        {
            // Null or empty is never a secret name, so a value with no name is judged by its shape
            // alone.
            return !string.IsNullOrEmpty(name) && SecretNamePattern.IsMatch(name);
        }

        /// <summary>
        /// <c>true</c> when the name says the value is personal data.
        /// </summary>
        /// <param name="name">Name</param>
        public static bool IsPersonalName(string name)
        {
            return !string.IsNullOrEmpty(name) && PersonalNamePattern.IsMatch(name);
        }

        /// <summary>
        /// <c>true</c> when the text itself looks like an e-mail address, an IBAN, a phone number, an IP
        /// address, a postal code, a citizen service number or a credential.
        /// </summary>
        /// <param name="text">Text</param>
        public static bool HasSensitiveShape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            return CredentialPattern.IsMatch(text) || EmailPattern.IsMatch(text) || IbanPattern.IsMatch(text)
                || PhonePattern.IsMatch(text) || Ipv4Pattern.IsMatch(text) || Ipv6Pattern.IsMatch(text)
                || PostalCodePattern.IsMatch(text) || HasCitizenNumber(text);
        }

        private static bool HasCitizenNumber(string text)
        {
            // A run of nine digits counts only when it passes the weighted mod-11 check below.
            foreach (Match match in NineDigitPattern.Matches(text))
            {
                string digits = match.Value;
                int sum = 0;
                for (int position = 0; position < 8; position++)
                {
                    // Weights run 9 down to 2 over the first eight digits; the ninth digit is
                    // subtracted below.
                    sum += (9 - position) * (digits[position] - '0');
                }
                sum -= (digits[8] - '0');
                // A sum of zero is rejected, so 000000000 does not count. Example: 111222333 gives
                // 9+8+7+12+10+8+9+6 = 69, minus 3 is 66, which is 11 times 6.
                if (sum > 0 && sum % 11 == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The mask for one captured value. Secrets are masked always; personal data only when re-masking
        /// is on. A null, or the text null, is returned unchanged.
        /// </summary>
        /// <param name="name">The variable name, empty when there is none</param>
        /// <param name="text">The captured text, the way the assignment pane shows it</param>
        /// <param name="maskPersonalData">Whether personal data is masked, not only secrets</param>
        /// <param name="masked">Whether something was masked</param>
        public static string Mask(string name, string text, bool maskPersonalData, out bool masked)
        {
            masked = false;

            // The literal text null is how a null value is shown, so it is never masked.
            if (text == null || text == "null")
            {
                return text;
            }

            // Shown string values carry single quotes; the patterns test the text inside them.
            string content = text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'' ? text.Substring(1, text.Length - 2) : text;

            // Secrets are checked before the personal data flag, so a secret is masked even when
            // maskPersonalData is false.
            if (IsSecretName(name) || CredentialPattern.IsMatch(content))
            {
                masked = true;
                return Describe(text, "secret");
            }

            if (maskPersonalData && (IsPersonalName(name) || HasSensitiveShape(content)))
            {
                masked = true;
                return Describe(text, null);
            }

            return text;
        }

        /// <summary>
        /// The same masking on a sentence instead of a single value: every token inside the text that looks
        /// like personal data or a secret is replaced, and so is the value of every field whose name says it
        /// is secret or personal.
        /// </summary>
        /// <param name="text">Text</param>
        public static string MaskText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Credentials are replaced first, so the later patterns only see the mask in their
            // place.
            string result = CredentialPattern.Replace(text, delegate(Match match) { return Describe(match.Value, "secret"); });

            // Order matters: an IBAN or phone number already replaced cannot be matched again by
            // the IPv4 or postal code patterns.
            foreach (Regex pattern in new[] { EmailPattern, IbanPattern, PhonePattern, Ipv4Pattern, Ipv6Pattern, PostalCodePattern })
            {
                result = pattern.Replace(
                    result,
                    delegate(Match match) { return Describe(match.Value, null); });
            }

            // A name followed by an equals sign names a field, so the value after it is masked too when the
            // name says that field is secret or personal; the name and the sign stay in place.
            result = Regex.Replace(
                result,
                "(?<key>(?:^|[?&;\\s])\\s*[A-Za-z_][A-Za-z0-9_.-]*)=(?<value>[^&#\\s]*)",
                delegate(Match match)
                {
                    string name = match.Groups["key"].Value.TrimStart('?', '&', ';', ' ', '\t', '\r', '\n');
                    return IsSecretName(name) || IsPersonalName(name)
                            ? match.Groups["key"].Value + "=" + Describe(match.Groups["value"].Value, null)
                            : match.Value;
                },
                RegexOptions.CultureInvariant);

            return result;
        }

        private static string Describe(string value, string what)
        {
            // The quotes are not counted, so 'abcd' is described as 4 characters.
            string content = value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\''
                ? value.Substring(1, value.Length - 2)
                : value;

            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "[masked{0}: {1} characters]",
                what == null ? string.Empty : " " + what,
                content.Length);
        }
    }
}
