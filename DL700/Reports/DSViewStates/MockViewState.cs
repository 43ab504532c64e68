/*
 * Supplies a view state whose readings come from a text file the user picks. On construction it
 * asks for a file and parses each line into a value and a timestamp. It exposes these as the base
 * class's values and as Time, in matching order. Status is a lazily built view over the _state
 * map, with its length taken from the value count. Alarms start empty, and ValidateUnit accepts
 * every unit.
 */
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Alarms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Wizards;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Specialized Mocking View State that reads from a CSV file.
    /// </summary>
    sealed class MockViewState : LORRIRIA.Reports.DSViewStates.ViewStateBase
    {
        private List<DateTime> _timeList = new List<DateTime>();

        private Dictionary<int, ReadingStatus> _state = new Dictionary<int, ReadingStatus>();

 
        private IList<AlarmTypes> _alarms = new List<AlarmTypes>();

        public MockViewState()
        {
            OpenFileDialog openStateFile = new OpenFileDialog();

            // ShowDialog returns a nullable bool, so only an explicit true loads data. On cancel
            // the time list stays empty and the values are left as the base class set them.
            if (openStateFile.ShowDialog() == true)
            {
                // Each line is a value and a date
                var lines = File.ReadAllLines(openStateFile.FileName);
                List<DateTime> tempTimes = new List<DateTime>();
                List<DBox> tempValues = new List<DBox>();

                foreach (var line in lines)
                {
                    // Column 0 is the value and column 1 the timestamp. A line with fewer than two
                    // fields throws here. Both parses use the current culture, so a decimal comma
                    // in the value would itself split the line.
                    var split = line.Split(',');
                    tempTimes.Add(DateTime.Parse(split[1]));
                    tempValues.Add(new DBox(Double.Parse(split[0])));
                }

                // Values and times are built side by side, so index i of the values matches
                // Time[i].
                _values = new ObservableCollection<DBox>(tempValues);
                _timeList = tempTimes;
            }
            // F0 formats the values with no decimal places.
            ValueStringFormat = "F0";
        }

        public override IList<DateTime> Time
        {
            get
            {
                return _timeList;
            }
        }

        IList<ReadingStatus> _statusProxy;
        public override IList<ReadingStatus> Status
        {
            get
            {
                if (_statusProxy == null)
                {
                    // Created on first access and then reused. The callback makes the proxy's
                    // length follow the value count, not the number of entries in _state.
                    _statusProxy = new IteratorHelper<ReadingStatus>(_state, GetSetLength);
                }
                return _statusProxy;
            }
        }
        

        public override IList<AlarmTypes> Alarms 
        {
            get
            {
                return _alarms;
            }
        }

        /// <summary>
        /// Needed in the case that the subclass implementation doesn't use _timeValues 
        /// (in which case the base class cannot make a good judgement as to the set length)
        /// </summary>
        private int GetSetLength()
        {
            return _values.Count;
        }

        protected override void PrepareValues()
        {
        }

        protected override void OnUnitChanged()
        {
        }

        public override string ChannelHeaderText
        {
            get
            {
                return LORRIRIA.Properties.Resources.ChannelHeaderCSV;
            }
        }

        protected override void GetAnnotations()
        {
           
        }

        protected override Boolean ValidateUnit(VelleNix.Units.Unit unit)
        {
            return true;
        }
    }
    
}
