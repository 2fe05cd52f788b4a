/*
 * Exposes two methods to JavaScript that share one static taxonomy. SetTaxonomy parses and stores
 * it. ValidateBusinessRules runs the rules of the fields defined for the result's document type
 * and returns the rule results as JSON, or an empty array until a taxonomy is set.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.JavaScript;
using UiPath.DocumentProcessing.Contracts;
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Results;
using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Rules;

public partial class BusinessRulesValidator
{
    private static DocumentTaxonomy _taxonomy;
    [JSExport]
    internal static string ValidateBusinessRules(string extractionResult)
    {
        var result = SerializationHelper.Deserialize<ExtractionResult>(extractionResult);
        if (_taxonomy is null) return "[]";
        // GetFields throws on a null or empty document type id and returns an empty array for an
        // id the taxonomy does not list.
        var fields = _taxonomy.GetFields(result.ResultsDocument.DocumentTypeId);
        var dataContext = new ExtractionResultDataContext(_taxonomy, result);
        var results = new RulesExecutor(fields).Evaluate(dataContext).ToArray();
        return SerializationHelper.Serialize(results);
    }

    [JSExport]
    internal static void SetTaxonomy(string taxonomy)
    {
        _taxonomy = SerializationHelper.Deserialize<DocumentTaxonomy>(taxonomy);
    }
}
