/*
 * Totals the time the clipped dataset spends passing a caller-supplied test: each interval between
 * consecutive samples whose judged value passes adds its length to the result.
 */
using VelleNix.Units;
using LORRIRIA.Helper_Classes;
using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  public class DurationCalculator
  {
    private ClippedDatasetVM _set;

    public DurationCalculator(ClippedDatasetVM set)
    {
      _set = set;
    }

    public TimeSpan GetDuration(Func<double, bool> thresholdTest)
    {
      var result = new TimeSpan();
      for (int i = _set.StartIndex + 1; i < _set.EndIndex; i++)
      {
        int valuesIndex = i;
        // For Boolean units, the interval from sample i-1 to sample i is judged by the value at
        // i-1 rather than the value at i.
        if (_set.ViewState.ViewBaseUnit.Type == UnitType.Boolean)
          valuesIndex--;

        double value = _set.ViewState.Values[valuesIndex].Value;

        if (thresholdTest(value))
          result += _set.ViewState.Time[i].ToUniversalTime() - _set.ViewState.Time[i - 1].ToUniversalTime();
      }

      return result;
    }
  }
}
