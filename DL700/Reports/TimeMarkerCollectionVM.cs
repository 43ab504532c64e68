/*
 * Edits one report's time marker collection and exposes add and remove commands for a view to bind
 * to. Adding places a marker one minute after the latest existing one, or at the report's start
 * time when the collection is empty. The new marker copies the collection's display settings, is
 * logged to the audit trail and becomes the selection. Removing deletes the selected marker and
 * selects a neighbour. Removal is enabled only while more than one marker remains, so this view
 * model never removes the last marker.
 */
using ObdaLio.Helpers;
using ObdaLio.ViewModels;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Graph;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Summary description for TimeMarkerCollectionVM.
    /// </summary>
    public class TimeMarkerCollectionVM : ViewModelBase<TimeMarkerCollection>
    {
        private readonly RelayCommand _addLineCommand;
        private readonly RelayCommand _removeLineCommand;

        private readonly MTReport _report;

        /// <summary>
        /// Only these two label positions are offered, each mapped to a localized display string.
        /// </summary>
        private readonly Dictionary<GraphLineLabelPosition, string> _positionDisplayOptions = new Dictionary<GraphLineLabelPosition, string> 
        { 
            { GraphLineLabelPosition.TopLeft,       Resources.Left }, 
            { GraphLineLabelPosition.BottomRight,   Resources.Right } 
        };

        /// <summary>
        /// DoAdd and DoRemove set this selection, and CanRemove reads it.
        /// </summary>
        private TimeMarker _selectedItem;

        public TimeMarkerCollectionVM(TimeMarkerCollection item, MTReport report)
            : base(item)
        {
            _report = report;

            _addLineCommand = new RelayCommand(DoAdd);
            _removeLineCommand = new RelayCommand(DoRemove, CanRemove);

            // An empty collection is seeded with one marker at the report start time, which also
            // selects it and writes an audit entry.
            if (item.Markers.Count == 0)
            {
                DoAdd(null);
            }
        }

        /// <summary>
        /// Gets the label position display options.
        /// </summary>
        public Dictionary<GraphLineLabelPosition, string> PositionDisplayOptions
        {
            get { return _positionDisplayOptions; }
        }

        /// <summary>
        /// Gets the AddLineCommand
        /// </summary>
        public RelayCommand AddLineCommand
        {
            get { return _addLineCommand; }
        }

        /// <summary>
        /// Gets the RemoveLineCommand
        /// </summary>
        public RelayCommand RemoveLineCommand
        {
            get { return _removeLineCommand; }
        }

        /// <summary>
        /// Gets and sets the currently selected time marker
        /// </summary>
        public TimeMarker SelectedItem
        {
            get { return _selectedItem; }

            set
            {
                // No equality check here, so assigning the same marker still raises the
                // notification.
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Gets the report this is being configured on behalf of.
        /// </summary>
        public MTReport Report
        {
            get { return _report; }
        }

        /// <summary>
        /// Adds the new line.
        /// </summary>
        private void DoAdd(object obj)
        {
            TimeMarker newItem = new TimeMarker();

            if (base.Item.Markers.Count == 0)
            {
                newItem.Time = _report.StartTime;
            }
            else
            {
                //just add a minute to the last line
                TimeMarker latest = base.Item.Markers.OrderBy(a => a.Time.ToUniversalTime()).LastOrDefault();
                // Markers are ordered by their UTC value so times of different kinds compare on
                // one basis. The minute is added in UTC and then converted back, so a latest
                // marker at 10:30 local yields a new marker at 10:31 local.
                newItem.Time = latest.Time.ToUniversalTime().AddMinutes(1).ToLocalTime();
            }
            // The new marker takes the collection's current display flags; later changes to the
            // collection do not reach markers that already exist.
            newItem.DisplayLabel = base.Item.DisplayLabel;
            newItem.DisplayTime = base.Item.DisplayTime;

            base.Item.Markers.Add(newItem);

            // The audit entry is written after the add and before the selection moves to the new
            // marker.
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedTimeMarkerToCollectionFormat, base.Item.Name, Report.Title));
            SelectedItem = newItem;
        }

        private bool CanRemove(object obj)
        {
            // Needs both a selection and at least two markers, so the final marker cannot be
            // removed through this command.
            if (SelectedItem != null)
                return base.Item.Markers.Count > 1;
            return false;
        }

        /// <summary>
        /// Removes the selected line.
        /// </summary>
        private void DoRemove(object obj)
        {
            if (SelectedItem != null)
            {
                TimeMarker removed = SelectedItem;
                // The index is captured before removal so the marker that shifts into that slot
                // can be selected afterwards.
                int index = base.Item.Markers.IndexOf(removed);
                base.Item.Markers.Remove(removed);
                // The entry records the removed marker's label, which stays readable because the
                // marker object is still held.
                Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedTimeMarkerFromCollectionFormat, removed.Label, base.Item.Name, Report.Title));
                // Example: removing index 2 of three markers leaves two, so index 2 is out of
                // range and the new last marker (index 1) is selected. Removing index 0 selects
                // whichever marker moved into slot 0. An index of -1 (marker not found) also falls
                // back to the last marker.
                if (index > base.Item.Markers.Count - 1 || index < 0 || base.Item.Markers.Count == 0)
                    SelectedItem = base.Item.Markers.LastOrDefault();
                else
                    SelectedItem = base.Item.Markers[index];
            }
        }
    }
}
