/*
 * Event arguments for a change to view points. The parameterless form carries no points and leaves
 * PointsAdded false, while the list form stores the added points and sets PointsAdded to true.
 * Both properties have private setters, so they are fixed after construction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VelleNix;
using static VelleNix.Device;

namespace LORRIRIA.Reports.DSViewStates
{
    public class ViewPointsChangedEventArgs : EventArgs
    {
        private IList<DBox> _addedPoints;
        private bool _pointsAdded;

        public ViewPointsChangedEventArgs() { }

        public ViewPointsChangedEventArgs(IList<DBox> addedPoints)
        {
            AddedPoints = addedPoints;
            PointsAdded = true;
        }

        public IList<DBox> AddedPoints
        {
            get { return _addedPoints; }
            private set { _addedPoints = value; }
        }

        public bool PointsAdded
        {
            get { return _pointsAdded; }
            private set { _pointsAdded = value; }
        }
    }
}
