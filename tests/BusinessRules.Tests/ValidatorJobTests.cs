/*
 * Runs the shipped example taxonomy and extraction result through the validator and checks every
 * result in order. Each result is flattened to one line so that field order, row indices, validity
 * and broken rule names are compared in a single assertion.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace BusinessRules.Tests;

public class ValidatorJobTests
{
    /// <summary>
    /// Job 9 on the shipped example: SetTaxonomy, then ValidateBusinessRules answers a result per
    /// field with rules, table columns once per body row.
    /// </summary>
    [Fact]
    public void SetTaxonomyThenValidate_AnswersTheRuleSetResultsOfTheDocumentType()
    {
        BusinessRulesValidator.SetTaxonomy(File.ReadAllText("examples/taxonomy.json"));

        // The taxonomy set on the line above is used by this call, so the two calls must run in
        // this order.
        var answer = JsonDocument.Parse(BusinessRulesValidator.ValidateBusinessRules(File.ReadAllText("examples/extraction-result.json"))).RootElement;

        // A result becomes "TableFieldId/FieldId#RowIndex=IsValid:broken names". A null table id
        // or row index prints as nothing, so "/Currency#=False:Known currency" is a plain field
        // and "Items/Amount#1" is the second body row of the Items table.
        var results = answer.EnumerateArray().Select(r =>
            $"{r.GetProperty("TableFieldId").GetString()}/{r.GetProperty("FieldId").GetString()}#{r.GetProperty("RowIndex")}={r.GetProperty("IsValid").GetBoolean()}:" +
            string.Join(",", r.GetProperty("BrokenRules").EnumerateArray().Select(b => b.GetProperty("Name").GetString())));
        Assert.Equal(new[]
        {
            "/InvoiceNumber#=True:", "/Currency#=False:Known currency", "/Vendor#=True:Limited", "/VendorEmail#=True:",
            "/InvoiceDate#=True:", "/PostCode#=False:Five digits", "/Total#=True:",
            "Items/Description#0=True:", "Items/Description#1=False:Item code",
            "Items/Amount#0=True:", "Items/Amount#1=False:Quantity times price",
        }, results);
        Assert.Equal("Must", answer[0].GetProperty("Criticality").GetString());
        // The first field's first value result carries the extracted text, nested as Value.Value.
        Assert.Equal("INV-1042", answer[0].GetProperty("FieldValueResults")[0].GetProperty("Value").GetProperty("Value").GetString());
    }
}
