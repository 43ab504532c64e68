/*
 * Drives the dialog that edits the default statistics list. The constructor loads the entries from
 * Preferences.DefaultStatistics.DeepCopy(), wraps each one in a StatisticVM through GetItemVM and
 * selects the first. Titles and headers come from resource classes, and a new item is a clone of
 * the chosen template. Each add or remove processed by the base class is also written to the audit
 * trail with the statistic's name.
 */
namespace LORRIRIA.Reports.Statistics
{
    using MTCommon;
    using MTCommon.Extensions;
    using ObdaLio.ViewModels;
    using LORRIRIA.Properties;
    using LORRIRIA.Reports.Statistics.StatTypes;
    using LORRIRIA.Security;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class DefaultStatisticsManagementVM : ItemManagementVM<Statistic>
    {
        public DefaultStatisticsManagementVM()
            : base(MTCommon.CommonEvents.AddExcelStatConfigureToolEvent, true)
        {
            ObservableCollection<Statistic> defaultStatItems = Preferences.DefaultStatistics.DeepCopy();
            // Flattens the Subitems of every entry in Preferences.Units, keeps only Unit instances
            // and drops duplicates under their default equality.
            this.Units = new ObservableCollection<VelleNix.Units.Unit>(Preferences.Units.SelectMany(a => a.Subitems.OfType<VelleNix.Units.Unit>()).Distinct());
            foreach (Statistic statItem in defaultStatItems)
            {
                ViewModelBase<Statistic> statVM = this.GetItemVM(statItem);
                this.Items.Add(statVM);
            }

            // FirstOrDefault leaves SelectedItem null when there are no default statistics.
            this.SelectedItem = this.Items.FirstOrDefault();
        }

        public override string DialogTitle
        {
            get { return OptionsRes.DefaultStatistics; }
        }

        public override string ItemListHeaderText
        {
            get { return StatisticsRes.CurrentStatistics; }
        }

        public override string PropertiesHeaderText
        {
            get { return Resources.Options; }
        }

        public override string SelectionDialogTitle
        {
            get { return Resources.AddStatistic; }
        }

        public override string NoneAddedText
        {
            get { return StatisticsRes.NoStatisticsAdded; }
        }

        public override string NoneSelectedText
        {
            get { return StatisticsRes.NoStatisticSelected; }
        }

        public ObservableCollection<VelleNix.Units.Unit> Units { get; private set; }

        protected override Statistic CreateNewItem(Statistic selectedItem)
        {
            // The as cast yields null rather than throwing if Clone returns something that is not
            // a Statistic.
            return selectedItem.Clone() as Statistic;
        }

        protected override ViewModelBase<Statistic> GetItemVM(Statistic item)
        {
            return new StatisticVM(item);
        }

        protected override void ProcessAddItem(LORRIRIA.Reports.Statistics.StatTypes.Statistic item)
        {
            // The audit entry is written only after the base add returns, so an exception in the
            // base skips the entry.
            base.ProcessAddItem(item);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DefaultStatisticAddedFormat, item.Name));
        }

        protected override void ProcessRemoveItem(LORRIRIA.Reports.Statistics.StatTypes.Statistic item)
        {
            // As with adding, the removal is audited only once the base removal has completed.
            base.ProcessRemoveItem(item);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DefaultStatisticRemovedFormat, item.Name));
        }
    }
}
