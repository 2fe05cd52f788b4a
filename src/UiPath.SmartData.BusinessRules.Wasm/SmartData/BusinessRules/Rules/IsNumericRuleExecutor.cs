namespace UiPath.SmartData.BusinessRules.Rules
{
    public class IsNumericRuleExecutor : RegexRuleExecutor
    {
        /// <summary>
        /// Anchored, so the whole value must be digits with an optional decimal part; "x1" fails.
        /// </summary>
        private static readonly string DefaultNumericFormatRegex = @"^\d+(\.\d+)?$";

        /// <summary>
        /// A null expression falls back to the default pattern; an empty one matches everything.
        /// </summary>
        public IsNumericRuleExecutor(string numericFormatRegex) : base(numericFormatRegex ?? DefaultNumericFormatRegex)
        {

        }
    }
}
