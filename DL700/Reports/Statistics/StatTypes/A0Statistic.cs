/*
 * A sterilization statistic that takes its name and description from resources. Clone copies Tmin,
 * Tref, Z and trefSeconds into a new instance and then raises its calculation-changed
 * notification.
 */
using LORRIRIA.Helper_Classes;
using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
  [Serializable]
  public class A0Statistic : SterilizationStatistic
  {
    protected override string NameResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.A0; }
    }

    protected override string DescriptionResource
    {
      get { return LORRIRIA.Properties.StatisticsRes.A0Description; }
    }


    public override object Clone()
    {
      var a0 = new A0Statistic();
      a0.Tmin = Tmin;
      a0.Tref = Tref;
      a0.Z = Z;
      a0.trefSeconds = trefSeconds;

      a0.OnCalculationChanged();

      return a0;
    }
  }
}
