/*
 * A time-to-threshold statistic for rising data. It supplies its name, its name format and its
 * description from resources, and a sample counts as having reached the threshold once its value
 * is at or above it.
 */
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
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdAscName; }
    }

    protected override string FormattedNameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdAscNameFormat; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdAscDesc; }
    }

    /// <summary>
    /// The test is inclusive: with a threshold of 50, a value of exactly 50 already counts as
    /// reached.
    /// </summary>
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
