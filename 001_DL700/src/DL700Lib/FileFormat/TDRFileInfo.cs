using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VelleNix;
using VelleNix.Device;
using VelleNix.FileFormat;

namespace LORRIRIA.Reports.DSViewStates
{
    public class ViewPointsChangedEventArgs : EventArgs
    {
        private IList<DBox> _addedPoints;
        private bool _pointsAdded;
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
