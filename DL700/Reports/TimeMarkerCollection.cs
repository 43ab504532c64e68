/*
 * Groups time markers under one name and a shared appearance: visibility, dragging, thickness,
 * brush, label display and time display. Every marker added to Markers is stamped with the
 * collection's current settings, and each appearance setter pushes its new value to all existing
 * markers. Serialization writes the settings, the color as a 32-bit integer and the markers as an
 * array. On load the markers are held aside and added only after deserialization completes, which
 * also stamps them with the loaded settings.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Collections.Generic;
using Microsoft.Research.DynamicDataDisplay;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;

using MTCommon;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    [Serializable]
    public sealed class TimeMarkerCollection : NotifyPropertyChangedBase, IComparable, IDisposable, ISerializable
    {
        private string _name = LineManagementRes.TimeMarkerCollectionDefaultText;
        /// <summary>
        /// Holds the deserialized marker array between the serialization constructor and
        /// OnDeserialized, and is null at all other times.
        /// </summary>
        private IEnumerable<TimeMarker> _tempMarkers;
        private bool _isVisible = true;
        private bool _allowDragging = true;
        private bool _displayTime;
        private double _thickness = 2;
        private SolidColorBrush _brush = Brushes.Black;
        private bool _displayLabel = true;
        private readonly ObservableCollection<TimeMarker> _markers = new ObservableCollection<TimeMarker>();

        public TimeMarkerCollection()
        {
            // The serialization constructor chains to this one, so markers added along either path
            // receive the collection's settings.
            Markers.CollectionChanged += Markers_CollectionChanged;
        }

        public TimeMarkerCollection(SerializationInfo info, StreamingContext context)
        : this()
        {
            // Entries are matched by name and unknown ones are ignored, so a missing entry keeps
            // the field initializer's value. The appearance setters here loop over an empty marker
            // list, because markers are only added in OnDeserialized.
            foreach(var item in info)
            {
                switch(item.Name)
                {
                    case "Name":
                        Name = info.GetString(item.Name);
                        break;
                    case "IsVisible":
                        IsVisible = info.GetBoolean(item.Name);
                        break;
                    case "AllowDragging":
                        AllowDragging = info.GetBoolean(item.Name);
                        break;
                    case "Thickness":
                        Thickness = info.GetDouble(item.Name);
                        break;
                    case "DisplayLabel":
                        DisplayLabel = info.GetBoolean(item.Name);
                        break;
                    case "DisplayTime":
                        DisplayTime = info.GetBoolean(item.Name);
                        break;
                    case "Markers":
                        _tempMarkers = (TimeMarker[])info.GetValue(item.Name, typeof(TimeMarker[]));
                        break;
                    case "RGB32":
                        // The brush is rebuilt through ColorHelper from the packed 32-bit color
                        // that GetObjectData writes.
                        Brush = new SolidColorBrush(ColorHelper.FromRgba32(info.GetInt32(item.Name)));
                        break;
                }
            }
        }

        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items are handled. A removed marker keeps the appearance it last had, and
            // a Reset notification carries no new items.
            if(e.NewItems != null)
            {
                foreach(TimeMarker m in e.NewItems)
                {
                    m.AllowDragging = AllowDragging;
                    m.Brush = Brush;
                    m.DisplayLabel = DisplayLabel;
                    m.DisplayTime = DisplayTime;
                    m.IsVisible = IsVisible;
                    m.Thickness = Thickness;
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if(_name.Equals(value)) { return; }
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // An unchanged value returns before the loop, so markers that were changed one by
                // one are not reset.
                if(_isVisible.Equals(value)) { return; }
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
                foreach(var m in _markers)
                { m.IsVisible = _isVisible; }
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
                foreach(var m in _markers)
                { m.AllowDragging = _allowDragging; }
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
                foreach(var m in _markers)
                { m.Thickness = _thickness; }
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
                foreach(var m in _markers)
                { m.Brush = _brush; }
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
                foreach(var m in _markers)
                { m.DisplayLabel = _displayLabel; }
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
                foreach(var m in _markers)
                { m.DisplayTime = _displayTime; }
            }
        }

        public ObservableCollection<TimeMarker> Markers
        {
            get { return _markers; }
        }

        public void RefreshTime()
        {
            foreach(var m in Markers)
            { m.RefreshTime(); }
        }

        /// <summary>
        /// Ordering is by Name with string.CompareTo, which is culture-sensitive. Null, or any
        /// object that is not a TimeMarkerCollection, returns -1, which places this instance first.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as TimeMarkerCollection;
            if(other == null) { return -1; }
            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// The markers are added here because objects referenced from the stream are not guaranteed
        /// to be fully deserialized inside the serialization constructor. Adding them raises
        /// CollectionChanged, so each marker takes the loaded appearance. Clearing _tempMarkers
        /// stops a second call from adding duplicates.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if(_tempMarkers != null)
            {
                foreach(var m in _tempMarkers)
                { Markers.Add(m); }
                _tempMarkers = null;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", Name);
            info.AddValue("IsVisible", IsVisible);
            info.AddValue("AllowDragging", AllowDragging);
            info.AddValue("Thickness", Thickness);
            // Only the brush color is stored, so other brush properties such as opacity are not
            // kept.
            info.AddValue("RGB32", ColorHelper.ToRgba32(Brush.Color));
            info.AddValue("DisplayLabel", DisplayLabel);
            info.AddValue("DisplayTime", DisplayTime);
            // Markers are written as an array, which matches the TimeMarker[] type read back in
            // the serialization constructor.
            info.AddValue("Markers", Markers.ToArray());
        }

        /// <summary>
        /// Only the collection-change handler is detached; markers already in the collection keep
        /// their settings.
        /// </summary>
        public void Dispose()
        {
            Markers.CollectionChanged -= Markers_CollectionChanged;
        }
    }
}
