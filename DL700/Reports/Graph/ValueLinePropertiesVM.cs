/*
 * Manages an MTGraph report's value lines in a line-management dialog, taking its titles and texts
 * from resources. The base class receives the report and an "Item.DisplayLabel" path, and items
 * come from the report's ValueLines. Each line is wrapped in a view model chosen by its runtime
 * type. Adding or removing a line changes Report.ValueLines and writes an audit trail entry naming
 * the line and the report title.
 */
using System.Collections.Generic;
using VelleNix;
using VelleNix.Units;
using ObdaLio.ViewModels;
using LORRIRIA.Database;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.Graph
{
    public sealed class ValueLinePropertiesVM : ReportItemManagementVM<ValueLine, MTGraph>
    {
        public ValueLinePropertiesVM(MTGraph report) : base(report, "Item.DisplayLabel") { }

        public override string DialogTitle
        {
            get { return string.Format(LineManagementRes.ManageLinesTitleFormat, Report != null ? Report.Title : string.Empty); }
        }

        public override string ItemListHeaderText
        {
            get { return Resources.ValueLines; }
        }

        public override string PropertiesHeaderText
        {
            get { return LineManagementRes.LineProperties; }
        }

        public override string SelectionDialogTitle
        {
            get { return Resources.AddValueLine; }
        }

        public override string NoneAddedText
        {
            get { return LineManagementRes.NoLinesAdded; }
        }

        public override string NoneSelectedText
        {
            get { return LineManagementRes.NoLineSelected; }
        }
        
        /// <summary>
        /// Returns null, not an empty sequence, when no report is set.
        /// </summary>
        protected override IEnumerable<ValueLine> GetCurrentReportItems()
        {
            if (Report != null)
                return Report.ValueLines;

            return null;
        }

        protected override ViewModelBase<ValueLine> GetItemVM(ValueLine item)
        {
            if (item is FixedValueLine)
                return new FixedValueLineVM(item as FixedValueLine);

            if (item is MeanKineticTemperatureValueLine)
                return new MKTChannelSelectValueLineVM(item as MeanKineticTemperatureValueLine, Report.Providers);

            if (item is MultiChannelCalculatedValueLine)
                return new MultiChannelSelectValueLineVM(item as MultiChannelCalculatedValueLine, Report.Providers);

            // Any line that is not fixed, MKT or multi-channel is cast to
            // SingleChannelCalculatedValueLine with as, so an unrelated type arrives as null.
            return new SingleChannelSelectValueLineVM(item as SingleChannelCalculatedValueLine, Report.Providers);
        }

        protected override void ProcessAddItem(ValueLine item)
        {
            if (item != null)
            {
                // The list is changed before the audit entry is written; a null item produces
                // neither.
                Report.ValueLines.Add(item);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedValueLineToReportFormat, item.Name, Report.Title));
            }
        }

        protected override void ProcessRemoveItem(ValueLine item)
        {
            if (item != null)
            {
                Report.ValueLines.Remove(item);
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedValueLineFromReportFormat, item.Name, Report.Title));
            }
        }
    }
}
