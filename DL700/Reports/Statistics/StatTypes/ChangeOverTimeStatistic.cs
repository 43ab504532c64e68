/*
 * Computes a rate of change over the clipped dataset, expressed per chosen TimeDuration, either
 * from the first and last sample or from a least-squares line. Changing LineFitMethod or
 * TimeDuration marks the calculation as changed, which switches Name from the resource name to a
 * per-duration format; Clone copies both settings and forces that switch.
 */
using VelleNix.Units;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public class ChangeOverTimeStatistic : Statistic
  {
    private LineFitMethod _LineFitMethod;
    public LineFitMethod LineFitMethod
    {
      get { return _LineFitMethod; }
      set
      {
        if (value == _LineFitMethod)
          return;

        _LineFitMethod = value;
        OnPropertyChanged("LineFitMethod");
        OnCalculationChanged();
      }
    }

    private Duration _TimeDuration = Duration.Second;
    public Duration TimeDuration
    {
      get { return _TimeDuration; }
      set
      {
        if (value == _TimeDuration)
          return;

        _TimeDuration = value;
        OnPropertyChanged("TimeDuration");
        OnCalculationChanged();
      }
    }

    public ChangeOverTimeStatistic()
    {
    }

    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.ChangeOverTimeName; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.ChangeOverTimeStatDescription; }
    }

    /// <summary>
    /// Set once any calculation setting changes and never cleared, so from then on Name keeps the
    /// per-duration format.
    /// </summary>
    private bool calcChanged;
    protected override void OnCalculationChanged()
    {
      calcChanged = true;
      OnPropertyChanged("Name");
      base.OnCalculationChanged();
    }

    public override string Name
    {
      get
      {
        if (calcChanged)
          return string.Format(LORRIRIA.Properties.StatisticsRes.ChangePerNameFormat, TimeDuration.GetDescription());
        return base.Name;
      }
    }

    public override object GetResult(ClippedDatasetVM set, bool appendUnit)
    {
      if (set.Values.Count < 2)
        return LORRIRIA.Properties.StatisticsRes.NoDataFormat;

      switch (LineFitMethod)
      {
        case LineFitMethod.Absolute:
          // EndIndex is exclusive, so EndIndex - 1 is the last sample in the clip.
          double deltaY = (set.ViewState.Values[set.EndIndex - 1].Value - set.ViewState.Values[set.StartIndex].Value);
          double deltaTime = DurationStatistic.GetDuration(set).TotalSeconds;
          // Both branches treat (int)TimeDuration as seconds per unit: a rise of 10 over 600 s
          // with a value of 60 gives 10 / (600 / 60) = 1.
          deltaTime /= (int)TimeDuration;

          return FormatHighPrecisionDouble(set.ViewState, deltaY / deltaTime, appendUnit);
        default:
          double m, c;
          // The fit's slope is in value per second and is scaled up to the chosen duration; the
          // intercept c is not used.
          LeastSquaresFitLinear(set.ViewState.Time, set.Values, set.StartIndex, out m, out c);
          return FormatHighPrecisionDouble(set.ViewState, m * (int)TimeDuration, appendUnit);
      }
    }

    public override object Clone()
    {
      ChangeOverTimeStatistic newStat = new ChangeOverTimeStatistic();
      newStat.LineFitMethod = LineFitMethod;
      newStat.TimeDuration = TimeDuration;

      // The setters skip equal values, so copying settings that match the defaults would not set
      // calcChanged; this call sets it explicitly.
      newStat.OnCalculationChanged();

      return newStat;
    }

    /// <summary>
    /// Least squares fitting line to the data
    /// </summary>
    /// <param name="x">sample time values</param>
    /// <param name="y">sample temperature values</param>
    /// <param name="xOffset">Starting value in the set</param>
    /// <param name="m">Leading coefficient of a straight line</param>
    /// <param name="c">Linear coefficient of a straight line</param>
    public static void LeastSquaresFitLinear(IList<DateTime> x, IList<DBox> y,
        int xOffset, out double m, out double c)
    {
      double xSum = 0.0, ySum = 0.0;
      double xySum = 0.0, xxSum = 0.0;

      for (int i = 0; i < y.Count; i++)
      {
        // Times are measured in seconds from x[0], the first sample of the whole series, while x[i
        // + xOffset] pairs the clipped value y[i] with its own time.
        DateTime zero = x[0].ToUniversalTime();
        double xAdjust = (x[i + xOffset].ToUniversalTime() - zero).TotalSeconds;
        double yAdjust = y[i].Value;
        xSum += xAdjust;
        ySum += yAdjust;
        xySum += xAdjust * yAdjust;
        xxSum += xAdjust * xAdjust;
      }
      double div = ((y.Count) * xxSum - Math.Pow(xSum, 2));
      // The denominator is zero when all times are equal or there are no values; both coefficients
      // are then reported as 0.
      if (div == 0)
      {
        c = 0;
        m = 0;
        return;
      }
      // Example: the points (0,1), (1,3) and (2,5) give n=3, xSum=3, ySum=9, xySum=13, xxSum=5 and
      // div=6, so c=1 and m=2.
      c = (xxSum * ySum - xSum * xySum) / div;
      m = ((y.Count) * xySum - xSum * ySum) / div;
    }
  }
}
