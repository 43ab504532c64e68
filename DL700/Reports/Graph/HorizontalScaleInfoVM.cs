/*
 * Wraps a HorizontalScaleInfo for binding. Reads and writes of Start and End pass straight through
 * to it, and the date-time format and the enabled flag are fixed when the object is constructed.
 */
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
	public sealed class HorizontalScaleInfoVM : NotifyPropertyChangedBase
	{
		private readonly HorizontalScaleInfo _scale;
		private readonly bool _isEnabled;
        private readonly string _dateTimeFormat;

		public HorizontalScaleInfoVM(HorizontalScaleInfo scale, bool enabled)
		{
            _dateTimeFormat = Helpers.GetDateTimeFormat();

			_scale = scale;
			_isEnabled = enabled;
		}

        public string DateTimeFormat
        {
            get
            {
                return _dateTimeFormat;
            }
        }

		public System.DateTime Start
		{
			get
			{
				return _scale.Start;
			}
			set
			{
				// The view model raises its own notification on every set, even for an unchanged
				// value. This is in addition to the one the model raises when the value differs.
				_scale.Start = value;
				OnPropertyChanged("Start");
			}
		}

		public System.DateTime End
		{
			get
			{
				return _scale.End;
			}
			set
			{
				_scale.End = value;
				OnPropertyChanged("End");
			}
		}

		public bool IsEnabled
		{
			get
			{
                return _isEnabled;
			}
		}
	}
}
