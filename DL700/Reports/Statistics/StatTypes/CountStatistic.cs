/*
 * Reports how many values the clipped dataset holds, returned as an integer and not as a formatted
 * string, so an empty set yields 0 rather than the no-data text.
 */
using System;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public class CountStatistic : Statistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.PointCountName; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.PointCountDesc; }
    }

    public override object GetResult(ClippedDatasetVM set, bool appendUnit)
    {
      return set.Values.Count;
    }
  }
}
