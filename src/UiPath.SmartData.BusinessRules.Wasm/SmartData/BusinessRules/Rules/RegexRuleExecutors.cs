/*
 * Holds two value checks. The date check accepts whatever DateTime.TryParse can read under the
 * current culture. The email check first converts the domain to its ASCII form and then tests a
 * simple address shape. Both fail when the field has no value.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class IsDateExecutor : IRuleExecutor
    {
        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            return DateTime.TryParse(value, out DateTime _);
        }
    }

    public class EmailRuleExecutor : IRuleExecutor
    {
        public static readonly EmailRuleExecutor Instance = new EmailRuleExecutor();
        /// <summary>
        /// Matches from the first @ to the end, capturing the @ and the domain separately.
        /// </summary>
        private static Regex NormalizeRegex = new Regex("(@)(.+)$", RegexOptions.Compiled);
        /// <summary>
        /// Requires exactly one @, no whitespace, a non-empty local part, and a domain with a dot
        /// that has text on both sides.
        /// </summary>
        private static Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public EmailRuleExecutor()
        {
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            return IsValidEmail(value);
        }

        static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                // Normalize the domain
                email = NormalizeRegex.Replace(email, match =>
                {
                    // A domain with non-ASCII letters becomes its xn-- ASCII form, so the shape
                    // check sees only ASCII; an invalid domain throws ArgumentException, which
                    // fails the check.
                    var idn = new IdnMapping();

                    // Pull out and process domain name (throws ArgumentException on invalid)
                    var domainName = idn.GetAscii(match.Groups[2].Value);

                    return match.Groups[1].Value + domainName;
                });
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }

            try
            {
                return EmailRegex.IsMatch(email);
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
