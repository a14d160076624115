using Xunit;

namespace apitankmain.Tests
{
    public class RuleTests
    {
        static API650Tank Tank(double Ht, double Dt, int siteClass, double Z)
        {
            return new API650Tank(Ht, Dt, 1.2, 6, 0, 1.3, 1.25, 250, 410, 0, 1, siteClass, Z, 0, UnitType.SI, 6);
        }

        [Theory]
        [InlineData(12, 30, 3, 0.32, "J = 1.778; \r\n   tank must be anchored")]
        [InlineData(10, 30, 1, 0.1, "J = 0.343; \r\n   tank is self anchored")]
        public void DesignReport_TellsWhetherTheTankMustBeAnchored(double Ht, double Dt, int siteClass, double Z, string anchorage)
        {
            Assert.Contains(anchorage, Tank(Ht, Dt, siteClass, Z).DesignReport);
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
            Assert.Equal(shown, new MyDouble(value, from).toUnit(to).ToString());
        }
    }
}
