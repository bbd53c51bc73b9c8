/*
 * Tests the load engine's utilization calculator on one pole carrying a single span, with or
 * without one down guy. The Pole helper builds each calculator from a load case. One test checks
 * that the maximum resisting wind does not change with the guyed-deadend load factor. The other
 * checks that guy relief depends only on the angle between the span and the guy.
 */
using System;
using OCalcLE_Engine;
using Xunit;

public class OCalcLEEngineTests
{
    static UtilizationCalculator Pole(double pSpanDeg, double pGuyDeg, LoadCase pLc)
    {
        var c = new UtilizationCalculator { cPole = new Pole(), cLoadCase = pLc };
        // One span at 360 in (30 ft) pulling 1500 lb; its angle is the only thing the tests vary.
        c.cLoadSources.Add(new SpanLoadSource(c.cPole) { SpanAngleInDegrees = pSpanDeg, HeightFromGroundlineInInches = 360, TensionInLbs = 1500, WeightLbsPerIn = 0.05 });
        // Passing NaN as the guy angle leaves the pole unguyed.
        if (!double.IsNaN(pGuyDeg))
        {
            var gg = new GuyGroup();
            gg.Guys.Add(new GuyGroup.Guy { Type = GuyGroup.Guy.GuyType.DOWN, HeightIn = 360, LeadLengthIn = 240, LeadAngleDegrees = pGuyDeg, AllowedTension = 10000 });
            c.cGuyGroups.Add(gg);
        }
        return c;
    }

    [Fact]
    public void MaxResistingWindIsTakenWithEveryLoadFactorAtOne()
    {
        double[] speeds = new double[2];
        for (int i = 0; i < 2; i++)
        {
            var lc = new LoadCase { StructureType = LoadCase.STRUCTURE_TYPE.GuyedDeadend, WireGuyedDeadendLoadFactor = 1 + i, WindSpeedMPH = 60 };
            var c = Pole(0, double.NaN, lc);
            // The utilization run comes first; the moment returned next is compared with the
            // cMomentApplied it leaves behind.
            c.GetMaxGroundlineCapacityUtilization();
            c.CalculateMaxWind(out double moment, out speeds[i], out double psf, out double psi);
            Assert.Equal(c.cMomentApplied, moment);
            // Pressure follows 0.00256 V²: 100 mph gives 25.6 psf, and dividing by 144 gives about
            // 0.178 psi.
            Assert.Equal(0.00256 * speeds[i] * speeds[i], psf, 9);
            Assert.Equal(psf / 144, psi, 12);
            // The load factor is not changed by the run. Factors 1 and 2 must give the same speed.
            Assert.Equal(1 + i, lc.WireGuyedDeadendLoadFactor);
        }
        Assert.InRange(speeds[0], 20, 500);
        Assert.Equal(speeds[0], speeds[1], 9);
    }

    [Fact]
    public void GuyReliefDoesNotDependOnWhereNorthIs()
    {
        double first = double.NaN;
        for (int rot = 0; rot < 360; rot += 30)
        {
            // Span and guy turn together in 30° steps around the full circle, always 160° apart.
            double u = Pole(rot, rot + 160, new LoadCase()).GetMaxGroundlineCapacityUtilization();
            if (double.IsNaN(first)) first = u;
            Assert.Equal(first, u, 6);
        }
        // The guy must lower utilization below that of the same pole with no guy.
        Assert.True(first < Pole(0, double.NaN, new LoadCase()).GetMaxGroundlineCapacityUtilization());
    }
}
