using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// One of the PR140's linearisation coefficients as edited in the <see cref="PressureCoefficientsDialog"/>.
    /// </summary>
    public class CoefficientValueVM : NotifyPropertyChangedBase
    {
        private double value;

        public CoefficientValueVM(int number)
        {
            Number = number;
        }

        /// <summary>The coefficient's number, counted from 1.</summary>
        public int Number { get; private set; }

        public double Value
        {
            get { return value; }
            // Raises the change on every set, even when the value is unchanged.
            set { this.value = value; OnPropertyChanged("Value"); }
        }
    }
}
