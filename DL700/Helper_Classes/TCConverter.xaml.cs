/*
 * Converts lists of thermocouple millivolt readings into Celsius temperatures through a window and
 * its view model. The view model offers every ThermocoupleTypes value for selection, holds two
 * multi-line text inputs (millivolts and ambient values) and a text output, and raises
 * PropertyChanged when any of them changes. ConvertCommand runs Convert, which parses both inputs
 * line by line, pairs the lines by position and writes one converted temperature per line into
 * OutVals.
 */
using System;
using System.Linq;
using VelleNix.Units;
using System.Windows;
using VelleNix.Configuration;
using ObdaLio.Helpers;
using System.Collections.ObjectModel;
using System.Text;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{
    public partial class TCConverterHelper:Window
    {
        public TCConverterHelper()
        {
            InitializeComponent();
        }
    }
    public class TCConverterVM:NotifyPropertyChangedBase
    {
        public TCConverterVM()
        {
            // The choices come from Enum.GetValues, so a value added to ThermocoupleTypes shows up
            // here without further changes.
            TCTypes = new Collection<ThermocoupleTypes>(Enum.GetValues(typeof(ThermocoupleTypes)).Cast<ThermocoupleTypes>().ToList());
            // The command parameter is ignored; Convert reads only the view model's own
            // properties.
            ConvertCommand = new RelayCommand(Convert);
        }

        #region SelectedTCType

        private ThermocoupleTypes _SelectedTCType;
        private const string PropNameSelectedTCType = "SelectedTCType";
        /// <summary>
        /// Sets and gets the SelectedTCType property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ThermocoupleTypes SelectedTCType
        {
            get { return _SelectedTCType; }
            set 
            {
                // The early return keeps PropertyChanged from firing when the same type is
                // assigned again.
                if (_SelectedTCType == value) return;

                _SelectedTCType = value;

                OnPropertyChanged("SelectedTCType");
            }
        }

        #endregion //SelectedTCType

        #region TCTypes

        private Collection<ThermocoupleTypes> _TCTypes;
        private const string PropNameTCTypes = "TCTypes";
        /// <summary>
        /// Sets and gets the TCTypes property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Collection<ThermocoupleTypes> TCTypes
        {
            get { return _TCTypes; }
            set
            { 
                // This is a reference comparison, so a new collection with the same items still
                // replaces the old one and raises PropertyChanged.
                if (_TCTypes == value) return; 
                
                _TCTypes = value;
                
                OnPropertyChanged("TCTypes");
            }
        }

        #endregion //TCTypes

        #region MVVals

        private string _MVVals;
        private const string PropNameMVVals = "MVVals";
        /// <summary>
        /// Sets and gets the MVVals property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string MVVals
        {
            get { return _MVVals; }
            set 
            {
                // String equality compares content, so assigning identical text raises no event.
                if (_MVVals == value) return;

                _MVVals = value;

                OnPropertyChanged("MVVals");
            }
        }

        #endregion //MVVals

        #region AmbientVals

        private string _AmbientVals;
        private const string PropNameAmbientVals = "AmbientVals";
        /// <summary>
        /// Sets and gets the AmbientVals property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string AmbientVals
        {
            get { return _AmbientVals; }
            set 
            {
                if (_AmbientVals == value) return;

                _AmbientVals = value;

                OnPropertyChanged("AmbientVals");
            }
        }

        #endregion //AmbientVals

        #region OutVals

        private string _OutVals;
        private const string PropNameOutVals = "OutVals";
        /// <summary>
        /// Sets and gets the OutVals property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string OutVals
        {
            get { return _OutVals; }
            set 
            {
                if (_OutVals == value) return;

                _OutVals = value;

                OnPropertyChanged("OutVals");
            }
        }

        #endregion //OutVals
        #region ConvertCommand

        private RelayCommand _ConvertCommand;
        public RelayCommand ConvertCommand
        {
            get { return _ConvertCommand; }
            private set { _ConvertCommand = value; }
        }
        #endregion


        private void Convert(object val)
        {
            try
            {
                // Splitting on both '\n' and '\r' with RemoveEmptyEntries handles either line
                // ending and drops blank lines. For example, "20\r\n\r\n21" gives two values. If
                // the text is null or a line is not a number, an exception is thrown and handled
                // below.
                var ambients = AmbientVals.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(a => double.Parse(a)).ToArray();
                var mvs = MVVals.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(a => double.Parse(a)).ToArray();
                // Values are paired by index. For example, three millivolt lines with two ambient
                // lines show a message and leave OutVals unchanged.
                if (ambients.Length != mvs.Length)
                {
                    MessageBox.Show("die");
                    return;
                }
                Unit from = TCMillivolts.Instance;
                Unit to = TemperatureC.Instance;
                StringBuilder sb = new StringBuilder();
                for(int i = 0;i<ambients.Length;i++)
                {
                    // Each millivolt value is converted to TemperatureC for the selected type,
                    // with the matching ambient value and TemperatureC.Instance passed as extra
                    // arguments. Every result line ends with "\r\n".
                    sb.AppendFormat("{0}\r\n", from.Convert(mvs[i], to, SelectedTCType, ambients[i],TemperatureC.Instance));
                }
                // OutVals is assigned only after every pair converts, so a failure partway through
                // keeps the previous output.
                OutVals = sb.ToString();
            }
            catch (Exception ex)
            {
                // Any parse or conversion error is shown to the user instead of escaping the
                // command.
                MessageBox.Show(ex.Message);
            }
            
        }
    }
}
