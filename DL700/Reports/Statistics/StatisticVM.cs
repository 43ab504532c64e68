/*
 * Wraps a Statistic in a view model whose ToString returns the wrapped statistic's Name.
 */
using ObdaLio.ViewModels;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports.Statistics
{
  public class StatisticVM : ViewModelBase<Statistic>
  {
    public StatisticVM(Statistic item) : base(item) { }

    public override string ToString()
    {
      return Item.Name;
    }
  }
}
