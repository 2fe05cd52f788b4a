/*
 * Builds small taxonomies and extraction results as inline JSON through string helpers, runs them
 * through SetTaxonomy and then ValidateBusinessRules, and reduces each returned result to validity
 * plus broken rule names. The taxonomy given to one static call is what the next call validates
 * against, and every test resets it. That is why the assembly attribute turns off parallel test
 * runs. The last tests leave the validator to check, through the serializers, how extraction JSON
 * and box and polygon XML are read under a comma-decimal culture.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Serialization;
using UiPath.DocumentProcessing.Contracts;
using UiPath.DocumentProcessing.Contracts.Results;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusinessRules.Tests;

/// <summary>
/// The rules job 9 rests on, through the validator's two methods.
/// </summary>
public class ValidatorRulesTests
{
    /// <summary>
    /// Wraps the field definitions in a single document type "doc" and the data points in a results
    /// document of that same type. Tables default to an empty array, which means the table is
    /// missing.
    /// </summary>
    private static JsonElement[] Validate(string fields, string dataPoints, string tables = "[]")
    {
        BusinessRulesValidator.SetTaxonomy($"{{\"DocumentTypes\":[{{\"DocumentTypeId\":\"doc\",\"Fields\":[{fields}]}}]}}");
        var answer = BusinessRulesValidator.ValidateBusinessRules($"{{\"ResultsDocument\":{{\"DocumentTypeId\":\"doc\",\"Fields\":[{dataPoints}],\"Tables\":{tables}}}}}");
        return JsonDocument.Parse(answer).RootElement.EnumerateArray().ToArray();
    }

    /// <summary>
    /// Every rule's LOGICAL placeholder becomes the given operator, so all rules of a field share
    /// one operator. The bool is lowercased to form a JSON literal.
    /// </summary>
    private static string Field(string id, string rules, string logical = "AND", bool multi = false, string type = "Text") =>
        $"{{\"FieldId\":\"{id}\",\"Type\":\"{type}\",\"IsMultiValue\":{multi.ToString().ToLower()},\"RuleSet\":{{\"Criticality\":\"Must\",\"Rules\":[{rules.Replace("LOGICAL", logical)}]}}}}";

    /// <summary>
    /// The extra text must begin with a comma, because it is appended after LogicalOperator.
    /// </summary>
    private static string Rule(string name, string type, string extra = "") =>
        $"{{\"Name\":\"{name}\",\"Type\":\"{type}\",\"LogicalOperator\":\"LOGICAL\"{extra}}}";

    /// <summary>
    /// Each value gets confidence 1.
    /// </summary>
    private static string Values(string id, params string[] values) =>
        $"{{\"FieldId\":\"{id}\",\"Values\":[{string.Join(",", values.Select(v => $"{{\"Value\":\"{v}\",\"Confidence\":1,\"OcrConfidence\":1}}"))}]}}";

    /// <summary>
    /// Gives e.g. "True:" for a clean result or "False:a,b" when rules a and b broke.
    /// </summary>
    private static string Summary(JsonElement result) =>
        $"{result.GetProperty("IsValid").GetBoolean()}:" + string.Join(",", result.GetProperty("BrokenRules").EnumerateArray().Select(r => r.GetProperty("Name").GetString()));

    /// <summary>
    /// Each case pairs one value the rule accepts with one it rejects. For example, FixedLength "4"
    /// passes "1234" and fails "123", and "usd" fails the list holding "USD".
    /// </summary>
    [Theory]
    [InlineData("Mandatory", "", "x", "")]
    [InlineData("PossibleValues", ",\"SetValues\":[\"USD\",\"EUR\"]", "EUR", "usd")]
    [InlineData("Regex", ",\"Expression\":\"^[A-Z]{3}$\"", "ABC", "ABCD")]
    [InlineData("StartsWith", ",\"Expression\":\"INV\"", "INV-1", "X-INV")]
    [InlineData("EndsWith", ",\"Expression\":\"Ltd\"", "Acme Ltd", "Ltd Acme")]
    [InlineData("FixedLength", ",\"Expression\":\"4\"", "1234", "123")]
    [InlineData("IsNumeric", "", "12.5", "12 apples")]
    [InlineData("IsDate", "", "2026-12-13", "not a date")]
    [InlineData("IsEmail", "", "ann@example.com", "ann@example")]
    [InlineData("Contains", ",\"Expression\":\"@\"", "a@b", "ab")]
    [InlineData("Expression", ",\"ComparisonOperator\":\"GreaterOrEqual\",\"Expression\":\"10\"", "10", "9.99")]
    public void EachRuleKind_PassesAndFails(string type, string extra, string passing, string failing)
    {
        var field = Field("F", Rule("rule", type, extra));

        Assert.Equal("True:", Summary(Validate(field, Values("F", passing)).Single()));
        Assert.Equal("False:rule", Summary(Validate(field, Values("F", failing)).Single()));
    }

    [Theory]
    [InlineData("AND", "False:long")]
    [InlineData("OR", "True:long")]
    public void LogicalOperator_AndNeedsEveryRuleOrNeedsOne(string logical, string expected)
    {
        // "ab" meets length 2 but not length 3, so AND fails while OR passes. In both cases "long"
        // is still reported as broken.
        var field = Field("F", Rule("short", "FixedLength", ",\"Expression\":\"2\"") + "," + Rule("long", "FixedLength", ",\"Expression\":\"3\""), logical);

        Assert.Equal(expected, Summary(Validate(field, Values("F", "ab")).Single()));
    }

    [Fact]
    public void Values_ASingleValueFieldChecksItsFirstValueAMultiValueFieldEachValue()
    {
        var rule = Rule("numeric", "Regex", ",\"Expression\":\"^\\\\d+$\"");
        // Both fields get "1" then "x". The single-value field checks only "1", so it gives one
        // value result and passes. The multi-value field checks both values and fails on "x".
        var results = Validate(Field("Single", rule) + "," + Field("Multi", rule, multi: true), Values("Single", "1", "x") + "," + Values("Multi", "1", "x"));

        Assert.Equal("True:", Summary(results[0]));
        Assert.Single(results[0].GetProperty("FieldValueResults").EnumerateArray());
        Assert.Equal("False:numeric", Summary(results[1]));
        Assert.Equal(new[] { true, false }, results[1].GetProperty("FieldValueResults").EnumerateArray().Select(v => v.GetProperty("IsValid").GetBoolean()));
    }

    [Fact]
    public void FieldWithoutValues_FailsWithEveryRuleBroken()
    {
        // Data arrives only for "Other", so F has no values. Both rules count as broken even under
        // OR.
        var field = Field("F", Rule("a", "Mandatory") + "," + Rule("b", "IsNumeric"), "OR");

        Assert.Equal("False:a,b", Summary(Validate(field, Values("Other", "1")).Single()));
    }

    /// <summary>
    /// Items table whose Amount column must equal Qty times Price. Price is a document field
    /// outside the table.
    /// </summary>
    private const string Table =
        "{\"FieldId\":\"Items\",\"Type\":\"Table\",\"Components\":[{\"FieldId\":\"Qty\",\"Type\":\"Number\"},{\"FieldId\":\"Amount\",\"Type\":\"Number\"," +
        "\"RuleSet\":{\"Criticality\":\"Must\",\"Rules\":[{\"Name\":\"qty times price\",\"Type\":\"Expression\",\"LogicalOperator\":\"AND\",\"ComparisonOperator\":\"Equals\",\"Expression\":\"Qty * Price\"}]}}]}";

    private static string Cell(int row, int column, string value) =>
        $"{{\"RowIndex\":{row},\"ColumnIndex\":{column},\"IsHeader\":false,\"Values\":[{{\"Value\":\"{value}\",\"Confidence\":1,\"OcrConfidence\":1}}]}}";

    /// <summary>
    /// Cells are listed out of order, so they must be placed by their indices. Row 0 holds Qty 2
    /// and Amount 10, and row 1 holds Qty 3 and Amount 7.
    /// </summary>
    private static readonly string Rows = "[{\"FieldId\":\"Items\",\"Values\":[{\"NumberOfRows\":2,\"Confidence\":1,\"OcrConfidence\":1," +
        "\"ColumnInfo\":[{\"FieldId\":\"Qty\",\"FieldType\":\"Number\"},{\"FieldId\":\"Amount\",\"FieldType\":\"Number\"}]," +
        $"\"Cells\":[{Cell(1, 1, "7")},{Cell(0, 0, "2")},{Cell(0, 1, "10")},{Cell(1, 0, "3")}]}}]}}]";

    [Fact]
    public void TableColumns_AreCheckedOncePerRowWithTheDocumentsFieldsOrOnceWhenTheTableIsMissing()
    {
        var fields = Table + "," + Field("Price", Rule("price", "IsNumeric"));

        // With Price 5, row 0 gives 2*5=10 and passes, while row 1 gives 3*5=15, not 7, and fails.
        var perRow = Validate(fields, Values("Price", "5"), Rows);
        // With no table data, the column gets one failing result instead of one per row.
        var missing = Validate(fields, Values("Price", "5"));

        // The table is declared before Price, so its row results come first.
        Assert.Equal(new[] { "Items/Amount#0=True:", "Items/Amount#1=False:qty times price", "/Price#=True:" },
            perRow.Select(r => $"{r.GetProperty("TableFieldId").GetString()}/{r.GetProperty("FieldId").GetString()}#{r.GetProperty("RowIndex")}={Summary(r)}"));
        Assert.Equal("False:qty times price", Summary(missing[0]));
        Assert.Equal(JsonValueKind.Null, missing[0].GetProperty("RowIndex").ValueKind);
    }

    /// <summary>
    /// agg_add sums the Amount column, 10+7=17. With Net 9, Tax 3 and Fee 1, (9-3-1)*2=10 matches,
    /// but 9-(3-1)=7 does not.
    /// </summary>
    [Theory]
    [InlineData("Items agg_add Amount", "17", "True:")]
    [InlineData("Items agg_add Amount", "20", "False:sum")]
    [InlineData("( Net - Tax - Fee ) * 2", "10", "True:")]
    [InlineData("Net - ( Tax - Fee )", "10", "False:sum")]
    public void Expressions_ComputeFieldsNumbersAndTableSumsWithPriorities(string expression, string total, string expected)
    {
        var fields = Table + "," + Field("Total", Rule("sum", "TableExpression", $",\"ComparisonOperator\":\"Equals\",\"Expression\":\"{expression}\""));
        var values = string.Join(",", Values("Total", total), Values("Net", "9"), Values("Tax", "3"), Values("Fee", "1"));

        // Net, Tax and Fee are declared without rule sets, and the last result is Total's.
        Assert.Equal(expected, Summary(Validate(fields + ",{\"FieldId\":\"Net\"},{\"FieldId\":\"Tax\"},{\"FieldId\":\"Fee\"}", values, Rows).Last()));
    }

    [Fact]
    public void ExtractionResultJson_ReadsEachObjectOnItsOwnAndAcceptsFractionalDerivedValues()
    {
        // The derived field's Value is a JSON number and the test expects it as the string "1.5".
        // The second cell has no Values, and table B has no FieldName.
        var result = SerializationHelper.Deserialize<ExtractionResult>("""
            {"ResultsDocument":{"Fields":[{"FieldId":"F","Values":[{"Value":"1.5",
              "DerivedFields":[{"FieldId":"Value","Value":1.5},{"Value":"2"}]}]}],
             "Tables":[{"FieldId":"A","FieldName":"Table A","Values":[{"NumberOfRows":2,"ColumnInfo":[{"FieldId":"C"}],"Cells":[{"RowIndex":0,"Values":[{"Value":"x"}]},{"RowIndex":1}]}]},{"FieldId":"B"}]}}
            """).ResultsDocument;

        var derived = result.Fields.Single().Values.Single().DerivedFields;
        Assert.Equal(new[] { ("Value", "1.5"), (null, "2") }, derived.Select(d => (d.FieldId, d.Value)));
        Assert.Null(result.Tables[0].Values.Single().Cells[1].Values);
        Assert.Null(result.Tables[1].FieldName);
    }

    [Fact]
    public void BoxAndPolygonXml_UseInvariantNumbersAndAPolygonStopsAtItsOwnEndTag()
    {
        var culture = CultureInfo.CurrentCulture;
        // In de-DE the decimal separator is a comma, so reading and writing "1.5" shows the number
        // handling ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var box = (Box)new XmlSerializer(typeof(Box)).Deserialize(new StringReader("<Box Top=\"1.5\" Left=\"2\" Width=\"3\" Height=\"4\" />"));
            var written = new StringWriter();
            new XmlSerializer(typeof(Box)).Serialize(written, box);
            Assert.Equal(1.5, box.Top);
            Assert.Contains("Top=\"1.5\"", written.ToString());

            // The reader is moved to the first Area. Deserializing with an Area root must stop at
            // that element's end tag, which keeps the second Area's X=9 out of the points.
            using var reader = XmlReader.Create(new StringReader("<Areas><Area><PointF X=\"0.5\" Y=\"0\" /></Area><Area><PointF X=\"9\" Y=\"9\" /></Area></Areas>"));
            reader.ReadToDescendant("Area");
            var polygon = (Polygon)new XmlSerializer(typeof(Polygon), new XmlRootAttribute("Area")).Deserialize(reader);
            Assert.Equal(new[] { 0.5f }, polygon.Points.Select(p => p.X));
        }
        finally
        {
            // The current culture is restored in finally so a failed assertion does not leave
            // de-DE for later tests on this thread.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void WithoutTaxonomy_TheAnswerIsEmptyButTheInputIsStillRead()
    {
        // JSON null clears the taxonomy.
        BusinessRulesValidator.SetTaxonomy("null");

        Assert.Equal("[]", BusinessRulesValidator.ValidateBusinessRules("{\"ResultsDocument\":{\"DocumentTypeId\":\"doc\"}}"));
        // Even with no taxonomy, malformed input still raises a JsonException or a subclass.
        Assert.ThrowsAny<JsonException>(() => BusinessRulesValidator.ValidateBusinessRules("{"));
    }
}
