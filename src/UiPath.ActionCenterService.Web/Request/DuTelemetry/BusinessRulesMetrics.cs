/*
 * Holds the business rule setup of one field for telemetry: field type, criticality, the operator
 * joining its rules, and the rule names and types.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class BusinessRulesMetrics
    {
        public string FieldType { get; set; }
        public string Criticality { get; set; }
        public string LogicalOperator { get; set; }
        public string[] RulesName { get; set; }
        public string[] RulesType { get; set; }

        /// <summary>
        /// Every value is stored as passed, with no checks, so null arrays stay null.
        /// </summary>
        public BusinessRulesMetrics(string fieldType, string criticality, string logicalOperator,string[] rulesName, string[] rulesType)
        {
            FieldType = fieldType;
            Criticality = criticality;
            LogicalOperator = logicalOperator;
            RulesName = rulesName;
            RulesType = rulesType;
        }
    }
}
