/*
 * Builds the dialog for editing pressure coefficients and its supporting pieces. The dialog keeps
 * a running count of validation errors raised by its bindings and enables the save button only
 * while that count is zero. The converter shows bound values as text and parses edited text back
 * to a double, returning DependencyProperty.UnsetValue when there is nothing usable. The view
 * model holds eleven coefficient entries numbered 1 to 11 and an OK command that closes its view
 * service with a true result.
 */
using LORRIRIA.Helper_Classes;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    public partial class PressureCoefficientsDialog
    {
        /// <summary>
        /// Net number of validation errors the bindings currently report; zero means every field is
        /// valid.
        /// </summary>
        private int errorCount;

        public PressureCoefficientsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each Added raises the count and each Removed lowers it, so the button state depends on
        /// every Added being matched by a Removed. Any other action leaves the count unchanged.
        /// </summary>
        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            switch (e.Action)
            {
                case ValidationErrorEventAction.Added:
                    errorCount++;
                    break;
                case ValidationErrorEventAction.Removed:
                    errorCount--;
                    break;
            }

            // Disable OK button if there are any errors
            btnSave.IsEnabled = errorCount == 0;
        }
    }

    public sealed class PressureCoefficientStringConverter : IValueConverter
    {
        private static readonly PressureCoefficientStringConverter instance = new PressureCoefficientStringConverter();
        public static PressureCoefficientStringConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// A null value stays null rather than becoming an empty string; anything else is formatted
        /// with its own ToString and the culture argument is not used.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            double result;
            // Parsing uses the current thread culture, not the culture argument, so whether "1,5"
            // or "1.5" parses depends on the machine settings. Unparseable text returns
            // UnsetValue, which signals that the converter produced no value.
            if (!double.TryParse(value.ToString(), out result))
            {
                return DependencyProperty.UnsetValue;
            }
            return result;
        }
    }

    public class PressureCoefficientsVM : ViewModelViewServiceBase
    {
        private readonly ObdaLio.Helpers.RelayCommand _okCommand;
        /// <summary>
        /// Fixed at eleven entries; the constructor fills every slot.
        /// </summary>
        private readonly CoefficientValueVM[] _coefficients = new CoefficientValueVM[11];

        public PressureCoefficientsVM(ViewService service)
            : base(service)
        {
            _okCommand = new ObdaLio.Helpers.RelayCommand(_ =>
                {
                    ViewService.Close(true);
                });

            for (int i = 0; i < _coefficients.Length; i++)
            {
                // Numbers are one-based, so slots 0 to 10 hold entries numbered 1 to 11.
                _coefficients[i] = new CoefficientValueVM(i + 1);
            }
        }

        public CoefficientValueVM[] Coefficients
        {
            get { return this._coefficients; }
        }

        public ObdaLio.Helpers.RelayCommand OkCommand
        {
            get { return this._okCommand; }
        }
    }
}
