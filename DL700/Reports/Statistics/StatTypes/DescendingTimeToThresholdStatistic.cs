/*
 * A time-to-threshold statistic for falling data. It supplies its name, its name format and its
 * description from resources, and a sample counts as having reached the threshold once its value
 * is at or below it.
 */
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public sealed class DescendingTimeToThresholdStatistic : TimeToThresholdStatistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdDesName; }
    }

    protected override string FormattedNameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdDesNameFormat; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.TimeToThresholdDesDesc; }
    }

    /// <summary>
    /// The test is inclusive: with a threshold of 5, a value of exactly 5 already counts as
    /// reached.
    /// </summary>
    protected override bool IsThresholdReached(double value, double threshold)
    {
      return value <= threshold;
    }

    public override object Clone()
    {
      DescendingTimeToThresholdStatistic newStat = new DescendingTimeToThresholdStatistic();
      newStat.Threshold = Threshold;
      newStat.Unit = Unit;

      return newStat;
    }
  }
}
