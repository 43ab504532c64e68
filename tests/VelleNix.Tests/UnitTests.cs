/*
 * Tests unit conversion: temperature scales, absolute versus gauge pressure, a rejected conversion
 * between kinds, thermocouple millivolts against a cold junction, linear engineering units and
 * pulse rates over a reading interval. The third argument to Assert.Equal is the number of decimal
 * places compared.
 */
using System;
using System.Linq;
using VelleNix.Configuration;
using VelleNix.Units;
using Xunit;

public class UnitTests
{
    [Fact]
    public void CelsiusToFahrenheitAndBack()
    {
        Assert.Equal(212, TemperatureC.Instance.Convert(100, TemperatureF.Instance), 9);
        Assert.Equal(100, TemperatureF.Instance.Convert(212, TemperatureC.Instance), 9);
        Assert.Equal(373.15, TemperatureC.Instance.Convert(100, TemperatureK.Instance), 9);
    }

    [Fact]
    public void PressureConvertsBetweenUnitsAndBetweenAbsoluteAndGauge()
    {
        Assert.Equal(14.5038, BarsA.Instance.Convert(1, PSIA.Instance), 4);
        // Gauge pressure is absolute minus 101325 Pa, so one standard atmosphere absolute reads
        // zero gauge.
        Assert.Equal(0, PascalsA.Instance.Convert(101325, PascalsG.Instance), 9);
        Assert.Equal(201.325, KiloPascalsG.Instance.Convert(100, KiloPascalsA.Instance), 9);
        Assert.Equal(0.02, Milliamperes.Instance.Convert(20, Amperes.Instance), 12);
    }

    [Fact]
    public void UnitsOfDifferentKindsDoNotConvert()
    {
        Assert.Throws<InvalidOperationException>(() => TemperatureC.Instance.Convert(1, Volts.Instance));
    }

    [Fact]
    public void ThermocoupleVoltageBecomesTemperatureAgainstTheColdJunction()
    {
        // NIST ITS-90 type K: 100 °C = 4.096 mV and 25 °C = 1.000 mV against 0 °C
        Assert.Equal(4.096, ThermocoupleInfo.GetThermocoupleInfo(ThermocoupleTypes.K).GetMillivolts(100), 3);
        // 3.096 mV measured with the cold junction at 25 °C, plus that junction's 1.000 mV, gives
        // 4.096 mV against 0 °C, which is 100 °C.
        double c = TCMillivolts.Instance.Convert(3.096, TemperatureC.Instance, ThermocoupleTypes.K, 25.0, TemperatureC.Instance);
        Assert.Equal(100, c, 1);
        // The reverse direction subtracts the cold junction's millivolts again.
        Assert.Equal(3.096, TemperatureC.Instance.Convert(c, TCMillivolts.Instance, ThermocoupleTypes.K, 25.0, TemperatureC.Instance), 6);
    }

    [Fact]
    public void EngineeringUnitMapsTheReferenceScaleOntoItsScale()
    {
        var eu = new EngineeringUnit(Milliamperes.Instance, PSIG.Instance)
        {
            ReferenceUnitScale = new Scale(4, 20),
            EngineeringUnitScale = new Scale(0, 100),
        };
        // 12 mA times the gain of 6.25, plus the offset of -25, gives 50.
        Assert.Equal(50, Milliamperes.Instance.Convert(12, eu), 9);
        // 100 on the engineering scale maps back to 20 mA, which is 0.02 A.
        Assert.Equal(0.02, eu.Convert(100, Amperes.Instance), 12);
        // Gain is (100 - 0) / (20 - 4) = 6.25, and offset is 0 - 6.25 × 4 = -25.
        Assert.Equal(6.25, eu.Gain, 9);
        Assert.Equal(-25, eu.Offset, 9);
        // the engineering values shown in bar gauge
        Assert.Equal(50 * 0.0689475729, Milliamperes.Instance.Convert(12, BarsG.Instance.GetDerivedUnit(eu)), 6);
    }

    [Fact]
    public void RateUnitTurnsCountsPerReadingIntoCountsPerPeriod()
    {
        // 30 pulses in a reading of 60 s: per second, minute, hour
        var rates = RateUnit.GetRateUnits(Pulse.Instance).Select(r => Pulse.Instance.Convert(30, r, 60.0));
        // 30 pulses in 60 s is 0.5 per second, 30 per minute and 1800 per hour.
        Assert.Equal(new[] { 0.5, 30, 1800 }, rates);
        // and from one rate to another at that interval
        Assert.Equal(0.5, RateUnit.GetRateUnits(Pulse.Instance).ElementAt(1).Convert(30, RateUnit.GetRateUnits(Pulse.Instance).First(), 60.0), 9);
    }
}
