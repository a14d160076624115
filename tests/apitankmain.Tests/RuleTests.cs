/*
 * Checks the design rules on API650Tank and the unit conversions of MyDouble directly, with no
 * device: anchorage and Rwi, annulus thickness, site coefficients Fa and Fv, and the conversions
 * used in the Imperial report.
 */
using Xunit;

namespace apitankmain.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Only height, diameter, site class and Z vary. All other constructor arguments are fixed,
        /// in SI units.
        /// </summary>
        static API650Tank Tank(double Ht, double Dt, int siteClass, double Z)
        {
            return new API650Tank(Ht, Dt, 1.2, 6, 0, 1.3, 1.25, 250, 410, 0, 1, siteClass, Z, 0, UnitType.SI, 6);
        }

        // the seismic fields of a self-anchored tank are those of Rwi 3.5, also when thicker strakes end the need of anchors
        [Theory]
        [InlineData(12, 30, 3, 0.32, "Rwi = 4\r\n", "J = 1.799; \r\n   tank must be anchored")]
        [InlineData(10, 30, 1, 0.1, "Rwi = 3.5\r\n", "J = 0.345; \r\n   tank is self anchored")]
        [InlineData(5, 3, 0, 0.1, "Rwi = 3.5\r\n", "J = 1.324; \r\n   tank is self anchored")]
        public void DesignReport_TellsWhetherTheTankMustBeAnchored(double Ht, double Dt, int siteClass, double Z, string rwi, string anchorage)
        {
            // Class D (3) at Z 0.32 gives J 1.799 and anchors. The self-anchored rows reach J
            // 1.324, so the limit lies between these two values.
            string report = Tank(Ht, Dt, siteClass, Z).DesignReport;
            Assert.Contains(rwi, report);
            Assert.Contains(anchorage, report);
        }

        [Fact]
        public void DesignReport_SizesTheAnnulusByTheProductStressOnTheCorrodedShell()
        {
            // This tank is built with its own arguments, 20 by 60 with 345 and 485, and is
            // expected to need a 14mm annulus.
            var tank = new API650Tank(20, 60, 1.2, 6, 3, 1.3, 1.25, 345, 485, 0, 1, 0, 0.32, 0, UnitType.SI, 6);
            Assert.Contains("Bottom annulus, nominal thickness = 14mm\r\n", tank.DesignReport);
        }

        [Theory]
        [InlineData(0, 0.8, 0.8, 0.8)]
        [InlineData(1, 0.8, 1.0, 1.0)]
        [InlineData(3, 0.8, 1.18, 1.5)]
        [InlineData(2, 0.3, 1.2, 1.5)]
        [InlineData(4, 0.1, 2.5, 3.5)]
        [InlineData(4, 2.0, 0.9, 2.4)]
        public void SiteCoefficients_AreFixedForClassesAAndBAndInterpolatedForCToE(int siteClass, double Ss, double Fa, double Fv)
        {
            // Site classes run from 0 for A to 4 for E. A stays at 0.8 and B at 1.0 whatever Ss
            // is, while D at Ss 0.8 gives Fa 1.18, and E gives 2.5 and 3.5 at Ss 0.1 but 0.9 and
            // 2.4 at Ss 2.0.
            var tank = Tank(12, 30, siteClass, 0.32);
            Assert.Equal(Fa, tank.GetFa(Ss), 6);
            Assert.Equal(Fv, tank.GetFv(Ss), 6);
        }

        [Theory]
        [InlineData(25.4, Unit.mm, Unit.@in, "1in")]
        [InlineData(3.048, Unit.m, Unit.ft, "10ft")]
        [InlineData(4448.2216152605, Unit.N, Unit.kip, "1kip")]
        [InlineData(1355.8179483314, Unit.Nm, Unit.kipft, "1kipft")]
        [InlineData(68.94757293168, Unit.MPa, Unit.ksi, "10ksi")]
        [InlineData(145.939029372, Unit.N_per_m, Unit.lbf_per_ft, "10lbf/ft")]
        public void MyDouble_ConvertsToTheUnitsOfTheImperialReport(double value, Unit from, Unit to, string shown)
        {
            // ToString writes the rounded value followed by the unit with no space, for example
            // 3.048 m gives "10ft", and lbf_per_ft is written as "lbf/ft".
            Assert.Equal(shown, new MyDouble(value, from).toUnit(to).ToString());
        }

        [Theory]
        [InlineData(4448, Unit.N, Unit.lbf, 1000)]
        [InlineData(2, Unit.kPa_per_mm, Unit.kPa_per_mm, 2)]
        public void MyDouble_GivesTheValueInTheAskedUnit(double value, Unit from, Unit to, double expected)
        {
            // With precision 2 both numbers are compared after rounding to two decimals. Asking
            // for the unit the value already has returns it unchanged.
            Assert.Equal(expected, new MyDouble(value, from).dblUnit(to), 2);
        }
    }
}
