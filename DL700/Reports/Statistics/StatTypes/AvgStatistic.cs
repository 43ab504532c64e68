/*
 * Reports the arithmetic mean of the clipped dataset's values, formatted through the dataset's
 * view state, or the no-data text when the set is empty.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public class AvgStatistic : Statistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.AverageName; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.AverageDesc; }
    }

    public override object GetResult(ClippedDatasetVM set, bool appendUnit)
    {
      // This guard is needed because LINQ Average throws on an empty sequence.
      if (set.Values.Count == 0)
        return LORRIRIA.Properties.StatisticsRes.NoDataFormat;

      return FormatDouble(set.ViewState, set.Values.Select(a => a.Value).Average(), appendUnit);
    }
  }
}
