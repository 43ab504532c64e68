/*
 * A time marker for report graphs, with label, time and appearance properties that raise
 * PropertyChanged only on real changes. Setting Time also raises TimeChanged with the new value,
 * and RefreshTime re-raises the Time notification without changing the value. Custom serialization
 * stores only the label, the time with its UTC offset, and a non-default label position. The other
 * appearance settings fall back to their field defaults when a marker is loaded.
 */
using System;
using System.Windows.Media;
using System.Runtime.Serialization;

using MTCommon;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class TimeMarker : NotifyPropertyChangedBase, ISerializable
    {
        private string _label = string.Empty;
        private bool _displayTime;
        private bool _isVisible = true;
        private bool _allowDragging = true;
        private DateTime _time;
        private double _thickness = 2;
        private SolidColorBrush _brush = Brushes.Black;
        private bool _displayLabel = true;
        private Graph.GraphLineLabelPosition _labelPosition;

        public TimeMarker()
        { }

        public TimeMarker(SerializationInfo info, StreamingContext context)
        {
            // Entries are read by name and unknown names are skipped, so a stream that lacks an
            // entry leaves the field default in place. The time is applied only after the loop
            // because the offset entry may follow it.
            var time = new DateTime();
            TimeSpan? offset = null;
            foreach(var item in info)
            {
                switch(item.Name)
                {
                    case "Label":
                        Label = info.GetString(item.Name);
                        break;
                    case "Time":
                        time = info.GetDateTime(item.Name);
                        break;
                    case "LabelPosition":
                        LabelPosition = (Graph.GraphLineLabelPosition)info.GetValue(item.Name, typeof(Graph.GraphLineLabelPosition));
                        break;
                    case "TimeOffset2":
                        offset = (TimeSpan)info.GetValue(item.Name, typeof(TimeSpan));
                        break;
                }
            }
            // When an offset was stored, the time read from the stream is adjusted with it through
            // ToActualLocalTime. A stream without TimeOffset2 uses the time as read.
            if(offset != null)
            { time = time.ToActualLocalTime(offset.Value); }
            Time = time;
        }

        public string Label
        {
            get { return _label; }
            set
            {
                if(_label.Equals(value)) { return; }
                _label = value;
                OnPropertyChanged(nameof(Label));
            }
        }

        public Graph.GraphLineLabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set
            {
                if(_labelPosition.Equals(value)) { return; }
                _labelPosition = value;
                OnPropertyChanged(nameof(LabelPosition));
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if(_isVisible.Equals(value)) { return; }
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public bool AllowDragging
        {
            get { return _allowDragging; }
            set
            {
                if(_allowDragging.Equals(value)) { return; }
                _allowDragging = value;
                OnPropertyChanged(nameof(AllowDragging));
            }
        }

        public double Thickness
        {
            get { return _thickness; }
            set
            {
                if(_thickness.Equals(value)) { return; }
                _thickness = value;
                OnPropertyChanged(nameof(Thickness));
            }
        }

        public SolidColorBrush Brush
        {
            get { return _brush; }
            set
            {
                if(_brush.Equals(value)) { return; }
                _brush = value;
                OnPropertyChanged(nameof(Brush));
            }
        }

        public bool DisplayLabel
        {
            get { return _displayLabel; }
            set
            {
                if(_displayLabel.Equals(value)) { return; }
                _displayLabel = value;
                OnPropertyChanged(nameof(DisplayLabel));
            }
        }

        public bool DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if(_displayTime.Equals(value)) { return; }
                _displayTime = value;
                OnPropertyChanged(nameof(DisplayTime));
            }
        }

        private MarkerTimeChangedEventHandler _markerTimeChanged;
        public event MarkerTimeChangedEventHandler TimeChanged
        {
            add { _markerTimeChanged += value; }
            remove { _markerTimeChanged -= value; }
        }

        private void OnTimeChanged()
        {
            // The handler is copied to a local so that the null check and the call use the same
            // delegate list, even if a subscriber detaches in between.
            var handler = _markerTimeChanged;
            if(handler != null)
            { handler(this, new MarkerTimeChangedEventArgs(_time)); }
        }

        public DateTime Time
        {
            get { return _time; }
            set
            {
                // Times are compared in UTC, so assigning the same instant with a different
                // DateTimeKind neither stores the value nor raises events. TimeChanged fires
                // before PropertyChanged.
                if(_time.ToUniversalTime().Equals(value.ToUniversalTime())) { return; }
                _time = value;
                OnTimeChanged();
                OnPropertyChanged(nameof(Time));
            }
        }

        /// <summary>
        /// Raises the Time notification without a change, so bindings re-read and re-format the
        /// current value.
        /// </summary>
        public void RefreshTime()
        {
            OnPropertyChanged(nameof(Time));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Label", Label);
            info.AddValue("Time", Time);
            // LabelPosition is written only when it differs from the enum default. The reading
            // side leaves the default in place when the entry is missing, so both cases load the
            // same value.
            if(LabelPosition != default(Graph.GraphLineLabelPosition))
            { info.AddValue("LabelPosition", LabelPosition); }
            // The offset comes from a DateTimeOffset built on Time. It is zero for a UTC time and
            // the local zone's offset for a local or unspecified time.
            info.AddValue("TimeOffset2", new DateTimeOffset(Time).Offset);
        }
    }
}
