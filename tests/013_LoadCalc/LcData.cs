/*
 * Schema and Pole build new objects on each call, so a test may change what it gets without
 * touching other tests. Pole's collected items use exactly the type and size keys of the Heavy
 * case's templates, so they validate against it. Xml and Load form the round-trip pair: a test
 * saves with Xml, restores with Load and saves again to compare the two texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using LoadCalc;

// Builds the LE data the tests for 013/014 use: a schema with one full load case and one SameAs
// case, and one collected pole.
static class LcData
{
    /// <summary>
    /// pEnv, when given, becomes Heavy's environment; otherwise a default engine load case is used,
    /// and Light always gets a default. The fixed Date keeps repeated saves identical, while
    /// SchemaID is new on each call, so only a schema and its own reload compare equal.
    /// </summary>
    public static Schema Schema(OCalcLE_Engine.LoadCase pEnv = null)
    {
        var s = new Schema { Name = "Test", Date = new DateTime(2020, 1, 2, 3, 4, 5), SchemaID = Guid.NewGuid(), cReferenceCatalog = "H4sIAAAA" };
        var lc = new LoadCase { Name = "Heavy", Aux = "env-guid" };
        // Fills the case's AnalysisEnvironment from the engine load case; values such as the
        // deadend load factor read in the round-trip test come from there, not from this method.
        LoadCalcEngine.LoadCalcEngine.LoadCaseDataExchange.SaveLoadCase(pEnv ?? new OCalcLE_Engine.LoadCase(), lc.AnalysisEnvironment);
        var spans = new LoadCase.SpanTemplateCollection { Name = "Power", CollectMidspan = true };
        spans.AvailableOwners.Add("Utility");
        spans.AvailableInsulators.Add("Pin");
        var t = new LoadCase.SpanTemplate { SizeKey = "1/0 ACSR", Description = "primary", WeightPerLinearInchLbs = 0.012, CrossSectionIn = 0.4, WindDragCoefficient = 1 };
        t.DefaultHeight.DistanceInFeet = 30;
        // Two tension rows, 1000 at 0 ft and 800 at 100 ft; the interpolation test reads 900 at 50
        // ft and 700 at 150 ft from them.
        t.TensionTable.Add(0, 1000);
        t.TensionTable.Add(100, 800);
        spans.Add(t);
        lc.AvaliableSpans.Add(spans);
        var drops = new LoadCase.SpanTemplateCollection { Name = "Service" };
        // The size key has a space; the template lookup test still finds it from a key written
        // without one.
        var d = new LoadCase.SpanTemplate { SizeKey = "2/0 Triplex", CrossSectionIn = 0.8 };
        d.TensionTable.Add(50, 300);
        drops.Add(d);
        lc.AvaliableDrops.Add(drops);
        var eq = new LoadCase.EquipmentTemplateCollection { Name = "Transformer" };
        eq.Add(new LoadCase.EquipmentTemplate { SizeKey = "25 kVA", WeightPerUnitLbs = 400, OffestDistanceIn = 12, WindAreaIn2 = 576, WindDragCoefficient = 1.6 });
        lc.AvailableEquipment.Add(eq);
        lc.AvailableGuys.Add(new LoadCase.GuyTemplate { Key = "EHS 3/8", Capacity = 15400 });
        var u = new LoadCase.UserDefinedRecordTemplate { Key = "Inspection" };
        // A list field with two items and a default; the round-trip test counts those items after
        // reloading.
        u.Fields.Add(new LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition { Name = "Condition", FieldType = LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition.TYPE.List, Default = "Good", ListItems = new List<string> { "Good", "Poor" } });
        u.Fields.Add(new LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition { Name = "Note", FieldType = LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition.TYPE.String });
        lc.AvailableUserDefinedRecords.Add(u);
        s.LoadCases.Add(lc);
        // Light has no templates of its own and names Heavy in SameAs; the round-trip test reaches
        // Heavy's user-defined record through it.
        var lc2 = new LoadCase { Name = "Light", SameAs = "Heavy" };
        LoadCalcEngine.LoadCalcEngine.LoadCaseDataExchange.SaveLoadCase(new OCalcLE_Engine.LoadCase(), lc2.AnalysisEnvironment);
        s.LoadCases.Add(lc2);
        s.WoodPoles.Add(new WoodPole { Name = "40-3 SP", Path = "std" });
        s.ManufacturedPoles.Add(new ManufacturedPole { Name = "Steel 45", Path = "mfg" });
        return s;
    }

    /// <summary>
    /// pUdrs false leaves out the user-defined record, so the saved analysis has no record block;
    /// everything else is the same either way.
    /// </summary>
    public static Analysis Pole(bool pUdrs = true)
    {
        var a = new Analysis { Name = "P1", PoleID = "1", EnvironmentKey = "Heavy", PoleKey = "ANSI,40,3,SOUTHERN PINE", LengthAboveGroundlineIn = 408, GroundlineCircumferenceIn = 36, Latitude = 45.5 };
        a.Bays.Add("B1", new DistanceBearingPair("B1", 150, 90));
        var sp = new CollectedSpan { SpanTypeKey = "Power", SpanSizeKey = "1/0 ACSR", Count = 3, Construction = CollectedSpan.ConstructionCode.CROSSARM, Orientation = CollectedSpan.OrientationCode.DIAGONAL };
        sp.HeightSpecification.DistanceInFeet = 32;
        // A 120 ft bay at bearing 0 with one control point; the validation test sets its length to
        // 0 to get the too-short error.
        var b = new DistanceBearingPair(120, 0) { MidspanHeight = new HeightSpecification { DistanceInFeet = 25 }, ControlPoints = new List<ControlPoint> { new ControlPoint { Name = "road", DistanceFt = 40 } } };
        sp.DistancesAndBearings.Add(b);
        a.Spans.Add(sp);
        var e = new CollectedEquipment { EquipmentTypeKey = "Transformer", EquipmentSizeKey = "25 kVA", Count = 1, BearingDeg = 90 };
        e.HeightSpecification.DistanceInFeet = 28;
        a.Equipment.Add(e);
        var g = new CollectedGuy { Type = CollectedGuy.GuyType.SIDEWALK, Key = "EHS 3/8" };
        g.HeightSpecification.Type = HeightSpecification.MeasurementType.TIP;
        g.HeightSpecification.DistanceInFeet = 4;
        g.DistanceAndBearing = new DistanceBearingPair(20, 180);
        a.Guys.Add(g);
        if (pUdrs)
        {
            var r = new CollectedUserDefinedRecord { Key = "Inspection" };
            r.Values.Add("Poor");
            a.UserDefinedRecords.Add(r);
        }
        return a;
    }

    /// <summary>
    /// The using block disposes the writer before the text is read, which flushes it; reading sb
    /// inside the block could return incomplete XML.
    /// </summary>
    public static string Xml(Serializer pItem)
    {
        var sb = new StringBuilder();
        using (var w = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true }))
            pItem.Save(new SerializationWriterXml(w));
        return sb.ToString();
    }

    /// <summary>
    /// The new() constraint lets T be created empty and then filled by Restore from the text.
    /// </summary>
    public static T Load<T>(string pXml) where T : Serializer, new()
    {
        var item = new T();
        item.Restore(new SerializationReaderXml(XmlReader.Create(new StringReader(pXml))));
        return item;
    }
}
