using System;
using System.Collections.ObjectModel;
using MTCommon;
using VelleNix.Units;

namespace LORRIRIA
{
    /// <summary>A cooling flag: marks where a temperature channel cooling down first reaches the threshold.</summary>
    [Serializable]
    public class CoolingFlag : NotifyPropertyChangedBase
    {
        private string _name;
        private double _threshold;

        public CoolingFlag(string name, double threshold)
        {
            _name = name;
            _threshold = threshold;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>The temperature, in the collection's unit.</summary>
        public double Threshold
        {
            get { return _threshold; }
            set
            {
                _threshold = value;
                // Raises the change on every set, even when the threshold is unchanged.
                OnPropertyChanged("Threshold");
            }
        }
    }

    /// <summary>A report's cooling flags (thresholds in descending order, in one temperature unit) and whether they are shown.</summary>
    [Serializable]
    public class CoolingFlagCollection : NotifyPropertyChangedBase
    {
        private bool _displayFlags = true;
        private Unit _unit;

        public CoolingFlagCollection()
            : this(TemperatureF.Instance)
        {
        }

        /// <summary>
        /// The parameterless constructor starts in Fahrenheit, while the Unit setter below accepts
        /// any unit, not only a temperature.
        /// </summary>
        public CoolingFlagCollection(Temperature unit)
        {
            _unit = unit;
            Flags = new ObservableCollection<CoolingFlag>();
        }

        /// <summary>
        /// Nothing in this class sorts the flags or checks their order.
        /// </summary>
        public ObservableCollection<CoolingFlag> Flags { get; private set; }

        public bool DisplayFlags
        {
            get { return _displayFlags; }
            set
            {
                _displayFlags = value;
                OnPropertyChanged("DisplayFlags");
            }
        }

        /// <summary>The unit of the thresholds.</summary>
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                // Existing thresholds keep their numbers when the unit changes; nothing here
                // converts them.
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }
    }
}
