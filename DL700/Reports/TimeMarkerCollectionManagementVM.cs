/*
 * Adapts the report-item management dialog to time marker collections. It supplies the dialog
 * texts, reads the report's collections and wraps each in a TimeMarkerCollectionVM. It also adds
 * collections to the report or removes them, and writes each change to the audit trail.
 */
using System.Collections.Generic;
using ObdaLio.ViewModels;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Reports
{
    public sealed class TimeMarkerCollectionManagementVM : ReportItemManagementVM<TimeMarkerCollection, MTReport>
    {
        public TimeMarkerCollectionManagementVM(MTReport report) : base(report, "Item.Name") { }

        public override string DialogTitle
        {
            // With no report, the title is formatted with an empty string in place of the report
            // title.
            get { return string.Format(LineManagementRes.ManageTimeMarkersTitleFormat, Report != null ? Report.Title : string.Empty); }
        }

        public override string ItemListHeaderText
        {
            get { return LineManagementRes.TimeMarkers; }
        }

        public override string PropertiesHeaderText
        {
            get { return Resources.ViewProperties; }
        }

        public override string SelectionDialogTitle
        {
            get { return LineManagementRes.AddTimeMarker; }
        }

        public override string NoneAddedText
        {
            get { return LineManagementRes.NoTimeMarkersAdded; }
        }

        public override string NoneSelectedText
        {
            get { return LineManagementRes.NoMarkerSelected; }
        }

        protected override IEnumerable<TimeMarkerCollection> GetCurrentReportItems()
        {
            // Returns null rather than an empty sequence when no report is set.
            if(Report != null)
            { return Report.TimeMarkerCollections; }
            return null;
        }

        protected override ViewModelBase<TimeMarkerCollection> GetItemVM(TimeMarkerCollection item)
        { return new TimeMarkerCollectionVM(item, Report); }

        /// <summary>
        /// This method and ProcessRemoveItem use Report without a null check, so both require
        /// Report to be set. The audit entry is written after the collection has changed.
        /// </summary>
        protected override void ProcessAddItem(TimeMarkerCollection item)
        {
            Report.TimeMarkerCollections.Add(item);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedTimeMarkerCollectionToReportFormat, Report.Title));
        }

        protected override void ProcessRemoveItem(TimeMarkerCollection item)
        {
            Report.TimeMarkerCollections.Remove(item);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedTimeMarkerCollectionFromReportFormat, item.Name, Report.Title));
        }
    }
}
