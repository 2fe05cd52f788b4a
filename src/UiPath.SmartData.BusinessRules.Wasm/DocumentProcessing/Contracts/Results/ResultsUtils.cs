/*
 * Shared confidence rule: a value passes if it equals the given sentinel or lies within 0 to 1
 * inclusive. Anything else throws, for example 1.5 or -0.2.
 */
using System;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    internal static class ResultsUtils
    {
        public static void CheckConfidence(float value, float defaultValue, string parameterName)
        {
            if (value != defaultValue
                && (value < 0f || value > 1f))
            {
                throw new ArgumentException($"{parameterName} must be between [0, 1] or {defaultValue}");
            }
        }
    }
}
