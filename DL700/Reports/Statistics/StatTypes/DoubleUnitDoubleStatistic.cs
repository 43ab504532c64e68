/*
 * An abstract statistic that adds an UpperThreshold to the inherited Threshold. Changing it raises
 * property and calculation notifications, the formatted name shows both limits, and a unit change
 * converts it along with the base threshold.
 */
using System;
using System.Text;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public abstract class DoubleUnitDoubleStatistic : SingleUnitDoubleStatistic
  {
    private double _upperThreshold;
    public double UpperThreshold
    {
      get { return _upperThreshold; }
      set
      {
        if (value == _upperThreshold)
          return;

        _upperThreshold = value;
        OnPropertyChanged("UpperThreshold");
        OnCalculationChanged();
      }
    }

    protected override string GetFormattedName(string format)
    {
      // Format slots: {0} is the lower threshold, {1} the upper threshold and {2} the unit label.
      return string.Format(format, Threshold, UpperThreshold, Unit.GetLabelOrDefault());
    }

    protected override void CalculateThresholdValues(VelleNix.Units.Unit oldUnit, VelleNix.Units.Unit newUnit)
    {
      base.CalculateThresholdValues(oldUnit, newUnit);
      UpperThreshold = oldUnit.Convert(UpperThreshold, newUnit);
    }
  }
}
