/*
 * Carries business-rule telemetry for one field: its type, its criticality, the logical operator
 * joining its rules, and arrays of rule names and rule types.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class BusinessRulesMetrics
    {
        public BusinessRulesMetrics(string fieldType, string criticality, string logicalOperator, string[] rulesName, string[] rulesType)
        {
            FieldType = fieldType;
            Criticality = criticality;
            LogicalOperator = logicalOperator;
            RulesName = rulesName;
            RulesType = rulesType;
        }
        /// <summary>
        /// Field Type Value
        /// </summary>
        public string FieldType { get; set; }
        public string Criticality { get; set; }
        public string LogicalOperator { get; set; }
        /// <summary>
        /// Both arrays keep the caller's references, and nothing checks that they are non-null or
        /// the same length.
        /// </summary>
        public string[] RulesName { get; set; }
        public string[] RulesType { get; set; }
    }
}
