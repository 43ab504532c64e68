using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public sealed class AscendingTimeToThresholdStatistic : TimeToThresholdStatistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.AscendingTimeToSetpoint; }
    }

    protected override string FormattedNameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.AscendingTimeToSetpointFormat; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.AscTimeToSetpointDescription; }
    }

    protected override bool IsThresholdReached(double value, double threshold)
    {
      return value >= threshold;
    }

    public override object Clone()
    {
      AscendingTimeToThresholdStatistic newStat = new AscendingTimeToThresholdStatistic();
      newStat.Threshold = Threshold;
      newStat.Unit = Unit;

      return newStat;
    }
  }
}
