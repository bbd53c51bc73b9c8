/*
 * Tests the load calculation data types on the objects LcData builds: XML and base64 round trips,
 * validation of collected items against a load case, span template lookup with tension
 * interpolation, and the guy adequacy verdict. Each round trip saves, restores and saves again,
 * then compares the texts, so any value the save writes but the restore drops shows up as a
 * difference.
 */
using System;
using LoadCalc;
using Xunit;

public class LoadCalcTests
{
    [Fact]
    public void SchemaSavesAndLoadsBackEqual()
    {
        string xml = LcData.Xml(LcData.Schema());
        var back = LcData.Load<Schema>(xml);
        Assert.Equal(xml, LcData.Xml(back));
        // Light holds no records itself, so the two list items come from Heavy through SameAs.
        Assert.Equal(2, back.LoadCases.Get("Light").AvailableUserDefinedRecords.Get("Inspection").Fields[0].ListItems.Count);
        // LcData never sets 1.65; it comes from the default engine load case written into Heavy.
        Assert.Equal("1.65", back.LoadCases.Get("Heavy").AnalysisEnvironment["WireGuyedDeadendLoadFactor"]);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)] // no UDRs block: the search must stop at </Analysis>
    public void AnalysisSavesAndLoadsBackEqual(bool pUdrs)
    {
        string xml = LcData.Xml(LcData.Pole(pUdrs));
        var back = LcData.Load<Analysis>(xml);
        Assert.Equal(xml, LcData.Xml(back));
        Assert.Equal(pUdrs ? 1 : 0, back.UserDefinedRecords.Count);

        // A second path: the restored analysis goes through a base64 string into a new analysis
        // and must still give the first XML.
        var w = new SerializationWriterBase64String();
        back.Save(w);
        var b64 = new Analysis();
        b64.Restore(new SerializationReaderBase64String(w.GetBase64String()));
        Assert.Equal(xml, LcData.Xml(b64));
    }

    [Fact]
    public void CollectedItemsAreValidatedAgainstTheLoadCase()
    {
        var lc = LcData.Schema().LoadCases.Get("Heavy");
        var a = LcData.Pole();
        a.Spans[0].TestValid(lc);
        a.Equipment[0].TestValid(lc);
        a.Guys[0].TestValid(lc);
        a.UserDefinedRecords[0].TestValid(lc);
        // A push brace passes with a key that no guy template has, while a default guy with an
        // unknown key fails below.
        new CollectedGuy { Type = CollectedGuy.GuyType.PUSHBRACE, Key = "none" }.TestValid(lc);

        Assert.Equal("SpanTypeKey invalid", Assert.Throws<Exception>(() => new CollectedSpan { SpanTypeKey = "X", SpanSizeKey = "1/0 ACSR", Count = 1 }.TestValid(lc)).Message);
        Assert.Equal("SpanSizeKey invalid", Assert.Throws<Exception>(() => new CollectedSpan { SpanTypeKey = "Service", SpanSizeKey = "X", Count = 1 }.TestValid(lc)).Message);
        // The size key is written without its space and no Count is set; the error names the
        // count.
        Assert.Equal("Span count invalid", Assert.Throws<Exception>(() => new CollectedSpan { SpanTypeKey = "Power", SpanSizeKey = "1/0ACSR" }.TestValid(lc)).Message);
        // Changes the shared pole's first bay, which was valid above, so only its length can cause
        // the error.
        a.Spans[0].DistancesAndBearings[0].DistanceFt = 0;
        Assert.Equal("SpanLength too short", Assert.Throws<Exception>(() => a.Spans[0].TestValid(lc)).Message);
        Assert.Equal("EquipmentSizeKey invalid", Assert.Throws<Exception>(() => new CollectedEquipment { EquipmentTypeKey = "Transformer", EquipmentSizeKey = "50 kVA", Count = 1 }.TestValid(lc)).Message);
        Assert.Equal("Invalid guy key : \"EHS 1/2\"", Assert.Throws<Exception>(() => new CollectedGuy { Key = "EHS 1/2" }.TestValid(lc)).Message);
        Assert.Equal("Invalid UDR key : \"Survey\"", Assert.Throws<Exception>(() => new CollectedUserDefinedRecord { Key = "Survey" }.TestValid(lc)).Message);
    }

    [Fact]
    public void SpanTemplateIsFoundAndItsTensionInterpolated()
    {
        var lc = LcData.Schema().LoadCases.Get("Heavy");
        var t = lc.GetSpanOrDropTemplate(new CollectedSpan { SpanTypeKey = "Power", SpanSizeKey = "1/0 ACSR" });
        // From the table 0→1000 and 100→800: below 0 ft the first value holds, 50 ft gives 900,
        // 150 ft continues the line to 700, and 600 ft gives 0.
        Assert.Equal(1000, t.GetTensionValueAtLengthInFeet(-10));
        Assert.Equal(900, t.GetTensionValueAtLengthInFeet(50), 6);
        Assert.Equal(700, t.GetTensionValueAtLengthInFeet(150), 6);
        Assert.Equal(0, t.GetTensionValueAtLengthInFeet(600));
        Assert.Equal("2/0 Triplex", lc.GetSpanOrDropTemplate(new CollectedSpan { SpanTypeKey = "Service", SpanSizeKey = "2/0Triplex" }).SizeKey);
        // An unknown type key throws ArgumentException, while a template with an empty tension
        // table throws a plain Exception.
        Assert.Throws<ArgumentException>(() => lc.GetSpanOrDropTemplate(new CollectedSpan { SpanTypeKey = "Comm", SpanSizeKey = "x" }));
        Assert.Throws<Exception>(() => new LoadCase.SpanTemplate().GetTensionValueAtLengthInFeet(10));
    }

    [Theory]
    [InlineData("Pole not guyed", 2.0, Analysis.GUY_ADEQUACY.NOT_APPLICABLE)]
    [InlineData("Guys present", 0.99, Analysis.GUY_ADEQUACY.GUYS_ADEQUATE)]
    [InlineData("Guys present", 1.0, Analysis.GUY_ADEQUACY.GUYS_INADEQUATE)]
    public void GuyAdequacyVerdict(string pStatus, double pUtilization, Analysis.GUY_ADEQUACY pExpected)
    {
        // With guys present, 0.99 is adequate and exactly 1.0 is not; with no guys the verdict
        // ignores the utilization.
        var a = new Analysis { GuyStatus = pStatus, GroundlineCapacityUtilization = pUtilization };
        Assert.Equal(pExpected, a.GetGuysAdequacy());
    }
}
