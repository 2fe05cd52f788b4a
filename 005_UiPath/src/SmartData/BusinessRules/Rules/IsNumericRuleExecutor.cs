namespace UiPath.SmartData.BusinessRules.Rules
{
    public class IsNumericRuleExecutor : RegexRuleExecutor
    {
        /// <summary>
        /// Unanchored, so any value containing a digit matches, for example "x1".
        /// </summary>
        private static readonly string DefaultNumericFormatRegex = @"\d+(\.\d+)?";

        /// <summary>
        /// A null expression falls back to the default pattern; an empty one matches everything.
        /// </summary>
        public IsNumericRuleExecutor(string numericFormatRegex) : base(numericFormatRegex ?? DefaultNumericFormatRegex)
        {

        }
    }
}
