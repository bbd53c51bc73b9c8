/*
 * Exercises the load-calculation engine directly, with no host window. It covers wood pole keys of
 * the form standard,length,class,species checked against their tables, the default setting depth
 * under each standards body, a load case carried through a schema file and back, and a full
 * Calculate run on a sample pole from LcData, both unguyed and guyed.
 */
using System;
using System.Linq;
using LoadCalc;
using Xunit;
using Helper = LoadCalcEngine.LoadCalcEngine.WoodPoleKeyHelperAdvanced;
using Calculator = LoadCalcEngine.LoadCalcEngine.Calculator;

public class LoadCalcEngineTests
{
    [Fact]
    public void WoodPoleKeyIsCheckedAgainstTheSpeciesAndLengthClassTables()
    {
        var h = new Helper();
        // The key reads back unchanged after parsing, and the table values fill cDimensions and
        // cWoodPole.
        h.ParseWoodPoleKey("ANSI,40,3,SOUTHERN PINE", true);
        Assert.Equal(new[] { 40.0, 36.0, 23.0, 8000.0 }, new[] { h.cDimensions.cLengthFt, h.cDimensions.cCircumAt6FtMarkIn, h.cDimensions.cCircumAtTipIn, h.cWoodPole.MOR });
        Assert.Equal("ANSI,40,3,SOUTHERN PINE", h.GetWoodPoleKey());
        // A species code such as WRC is accepted under CSA and resolved to the full species name.
        h.ParseWoodPoleKey("CSA,45,2,WRC", true);
        Assert.Equal("WESTERN RED CEDAR", h.cWoodPole.Name);
        // OTHER passes as a species under both standards.
        h.ParseWoodPoleKey("ANSI,40,3,OTHER", true);
        h.ParseWoodPoleKey("CSA,40,3,OTHER", true);
        // 020 reacts to these message parts
        Assert.Contains("valid species", Assert.Throws<ArgumentException>(() => h.ParseWoodPoleKey("ANSI,40,3,BAMBOO", true)).Message.ToLower());
        Assert.Contains("valid species", Assert.Throws<ArgumentException>(() => h.ParseWoodPoleKey("CSA,40,3,BAMBOO", true)).Message.ToLower());
        // Class 9 at 40 ft is not in the length and class table, so it fails with a different
        // message from an unknown species.
        Assert.Contains("length and class", Assert.Throws<ArgumentException>(() => h.ParseWoodPoleKey("ANSI,40,9,SOUTHERN PINE", true)).Message.ToLower());
        // A key with only three fields throws even without the second argument.
        Assert.Throws<ArgumentException>(() => h.ParseWoodPoleKey("ANSI,40,3"));
    }

    [Theory]
    [InlineData(OCalcLE_Engine.LoadCase.STANDARDS_BODY.GO_95, 78.0)]
    [InlineData(OCalcLE_Engine.LoadCase.STANDARDS_BODY.NESC, 84.0)]
    public void DefaultSettingDepthFollowsTheStandardsBody(OCalcLE_Engine.LoadCase.STANDARDS_BODY pBody, double pDepthIn)
    {
        var schema = LcData.Schema(new OCalcLE_Engine.LoadCase { StandardsBody = pBody });
        var a = new Analysis { EnvironmentKey = "Heavy", PoleKey = "ANSI,50,2,SOUTHERN PINE" };
        Assert.Equal(pDepthIn, Helper.GetDefaultSettingDepthIn(a, schema), 6);
        // The key gives a 50 ft, 600 in pole, so the length above ground is 600 minus the depth:
        // 516 in under NESC and 522 under GO 95.
        Assert.Equal(600 - pDepthIn, Helper.GetDefaultLengthAglIn(a, schema), 6);
        // A wood pole of the schema's own is found by its key, not parsed as a standard one.
        schema.WoodPoles.Add(new WoodPole { Name = "Custom 50", Path = "own", TotalLenFt = 50 });
        // GetKeyPath gives the key of the schema's own pole. Its depth still follows the standards
        // body.
        a.PoleKey = schema.WoodPoles.Single(p => p.Name == "Custom 50").GetKeyPath();
        Assert.Equal(pDepthIn, Helper.GetDefaultSettingDepthIn(a, schema), 6);
    }

    [Fact]
    public void LoadCaseSettingsSurviveTheSchemaFile()
    {
        var env = new OCalcLE_Engine.LoadCase
        {
            WindSpeedMPH = 90, StandardsBody = OCalcLE_Engine.LoadCase.STANDARDS_BODY.ANSI_C92_7000, WindDistrict = OCalcLE_Engine.LoadCase.DISTRICT.Heavy,
            WindCalculation = OCalcLE_Engine.LoadCase.WIND_CALCULATION.ELCI, ConstructionGrade = OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.GradeC,
            WindRuleToApply = OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.Combined, SoilClass = OCalcLE_Engine.LoadCase.SOIL_CLASS.Class_6,
            WireUnguyedTangentLoadFactor = 2.5, WireGuyedAngleOrJunctionTensionLF = 2.2, WireGuyedDeadendLoadFactor = 3.0, AtCrossing = true, ApplyFSR_Per_ANSI = true,
        };
        // The load case goes into a schema, out to XML and back in, and is then fetched under the
        // name Heavy.
        var lc = LcData.Load<Schema>(LcData.Xml(LcData.Schema(env))).LoadCases.Get("Heavy");
        var back = new OCalcLE_Engine.LoadCase();
        LoadCalcEngine.LoadCalcEngine.LoadCaseDataExchange.RestoreLoadCase(back, lc.AnalysisEnvironment);
        // Every property except Name is compared as text, so any setting that does not survive the
        // round trip fails here.
        foreach (var p in typeof(OCalcLE_Engine.LoadCase).GetProperties().Where(p => p.Name != "Name"))
            Assert.Equal(p.GetValue(env).ToString(), p.GetValue(back).ToString());
    }

    [Fact]
    public void CalculateGivesUtilizationWorstAngleGuyStatusAndReport()
    {
        var schema = LcData.Load<Schema>(LcData.Xml(LcData.Schema()));
        var a = LcData.Pole();
        // With the guys cleared, the pole stands unguyed, which the guyed run below is compared
        // against.
        a.Guys.Clear();
        var calc = new Calculator(a, schema.LoadCases.Get("Heavy"));
        var cal = calc.Calculate(schema, Calculator.CALCULATION_MODE.NORMAL, true);

        // r is the radius for a 36 in circumference, about 5.73 in. Then 8000 times pi r cubed
        // over 4, divided by 12, gives about 98,480.
        double r = 36 / (2 * Math.PI);
        Assert.Equal(8000 / 12.0 * Math.PI * r * r * r / 4, cal.cMomentCapacity, 6);
        Assert.Equal(cal.cMomentApplied / cal.cMomentCapacity, a.GroundlineCapacityUtilization, 9);
        Assert.InRange(a.GroundlineCapacityUtilization, 0.05, 5);
        Assert.Equal(cal.cWorstWindAngleDegrees, a.WorstWindAngleDegrees);
        Assert.Equal("Pole not guyed", a.GuyStatus);
        Assert.Equal(0.012, ((OCalcLE_Engine.SpanLoadSource)cal.cLoadSources[0]).WeightLbsPerIn);
        Assert.Contains("|  Results", calc.cDetails);
        Assert.Contains("Moment Capacity :  " + cal.cMomentCapacity, calc.cDetails);

        // A guy opposite the span takes part of the load
        var g = LcData.Pole();
        new Calculator(g, schema.LoadCases.Get("Heavy")).Calculate(schema, Calculator.CALCULATION_MODE.NORMAL);
        Assert.Equal("Guys present", g.GuyStatus);
        Assert.True(g.GroundlineCapacityUtilization < a.GroundlineCapacityUtilization);

        a.PoleKey = "ANSI,40,3,BAMBOO";
        // Assert.Throws matches the exact type, so an unknown species at Calculate must surface as
        // a plain Exception, not an ArgumentException.
        Assert.Throws<Exception>(() => new Calculator(a, schema.LoadCases.Get("Heavy")).Calculate(schema, Calculator.CALCULATION_MODE.NORMAL));
    }
}
