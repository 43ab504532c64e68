/*
 * Adds up every rise between consecutive values of the clipped dataset and formats the total;
 * falls are ignored, and an empty set gives the no-data text.
 */
using System;
using System.Linq;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public class CumulativeGainStatistic : Statistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.GainName; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.GainDesc; }
    }

    public override object GetResult(ClippedDatasetVM set, bool appendUnit)
    {
      if (set.Values.Count == 0)
        return LORRIRIA.Properties.StatisticsRes.NoDataFormat;

      // Starting from the first value makes the first step's difference zero; for example, values
      // 1, 4, 2, 5 give rises of 3 and 3, a total of 6.
      double last = set.Values[0].Value;
      double gain = 0;

      foreach (double value in set.Values.Select(a => a.Value))
      {
        var diff = value - last;
        if (diff > 0)
          gain += diff;

        last = value;
      }

      return FormatDouble(set.ViewState, gain, appendUnit);
    }
  }
}
