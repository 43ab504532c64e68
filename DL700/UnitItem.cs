/*
 * Describes one unit choice with a display colour, an optional scale range and a preferred index
 * into a list of candidate entries, and saves and restores it through custom binary serialization.
 * GetObjectData writes the type together with its description, so the serialization constructor
 * can find the type again by that description when the stored type reads as Undefined. Subitems is
 * not serialized; it must be assigned after construction or deserialization before DefaultColor or
 * GetUnit are used, because both read it. The property setters raise change notifications only
 * when the value actually changes.
 */
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using System.Windows;
using System.Globalization;
using VelleNix.Configuration;
using System.Runtime.Serialization;
using MTCommon.Extensions;

namespace LORRIRIA
{
    [System.Serializable]
    public class UnitItem : MTCommon.NotifyPropertyChangedBase, ISerializable
    {
        /// <summary>
        /// Fixed at construction or deserialization; there is no setter, so Name always follows it.
        /// </summary>
        private UnitType _type;
        private int _prefIndex;
        private SolidColorBrush _color;
        private bool _applyScale;
        private double _min;
        private double _max;

        /// <summary>
        /// Cached on first read of DefaultColor; being NonSerialized, it is rebuilt from Subitems
        /// after deserialization.
        /// </summary>
        [NonSerialized]
        private SolidColorBrush _defaultColor;

        public UnitItem(UnitType type)
        {
            _type = type;
        }

        /// <summary>
        /// Reads entries by name in any order and ignores unknown names, so fields missing from the
        /// stream keep their defaults (Min and Max 0, Color null).
        /// </summary>
        private UnitItem(SerializationInfo info, StreamingContext context)
        {
            string name = string.Empty;
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case "Type":
                        _type = (UnitType)info.GetValue(entry.Name, typeof(UnitType));
                        break;
                    case "PrefIndex":
                        PrefIndex = info.GetInt32(entry.Name);
                        break;
                    case "Name":
                        name = info.GetString(entry.Name);
                        break;
                    case "Color":
                        // The stored string is the WPF Color text produced in GetObjectData; the
                        // setter then freezes the new brush.
                        Color = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(info.GetString(entry.Name)));
                        break;
                    case "Min":
                        Min = info.GetDouble(entry.Name);
                        break;
                    case "Max":
                        Max = info.GetDouble(entry.Name);
                        break;
                    case "ApplyScale":
                        ApplyScale = info.GetBoolean(entry.Name);
                        break;
                    default: break;
                }
            }


            // Falls back to matching the stored description only when no usable type was read,
            // comparing against each available unit type's description while the UI culture is
            // temporarily en-US, then restoring the previous culture.
            if (_type == UnitType.Undefined && !string.IsNullOrWhiteSpace(name))
            {
                CultureInfo ci = CultureInfo.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                foreach (UnitType type in Unit.GetAvailableUnits().Keys)
                {
                    if (type.GetDescription().Equals(name))
                    {
                        _type = type;
                        break;
                    }
                }
                Thread.CurrentThread.CurrentUICulture = ci;
            }

        }

        #region Properties

        internal UnitType Type
        {
            get { return _type; }
        }
        public string Name
        {
            get { return _type.GetDescription(); }
        }
        public List<object> Subitems { get; set; }
        public int PrefIndex
        {
            get
            {
                return _prefIndex;
            }
            set
            {
                if (_prefIndex == value)
                {
                    return;
                }

                _prefIndex = value;
                OnPropertyChanged("PrefIndex");
            }
        }

        /// <summary>
        /// Lazily built from the first Unit in Subitems, with Temperature units taking the colour
        /// of the TemperatureC instance; FromRgb drops the source alpha, so the result is fully
        /// opaque. Without any Unit the value is black.
        /// </summary>
        public SolidColorBrush DefaultColor
        {
            get
            {
                if (_defaultColor == null)
                {
                    var unit = Subitems.FirstOrDefault(a => a is Unit) as Unit;
                    if (unit != null)
                    {
                        if (unit.Type == UnitType.Temperature)
                        {
                            var c = (TemperatureC.Instance as Unit).Color;
                            _defaultColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(c.R, c.G, c.B));
                        }
                        else
                        {
                            var c = unit.Color;
                            _defaultColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(c.R, c.G, c.B));
                        }
                    }
                    else
                        _defaultColor = Brushes.Black;

                    // Freezing makes the cached brush read-only, so every caller can share the
                    // same instance.
                    _defaultColor.Freeze();
                }

                return _defaultColor;
            }
        }
        public SolidColorBrush Color
        {
            get
            {
                return _color;
            }
            set
            {
                // Compares brush references, not colours: a new brush with the same colour still
                // replaces the old one and raises the notification.
                if (_color == value)
                {
                    return;
                }
                _color = value;
                // The assigned brush is frozen, so the caller can no longer modify a brush it has
                // handed over; Clone relies on this when it shares the same brush.
                _color.Freeze();
                
                OnPropertyChanged("Color");
            }
        }
        public bool ApplyScale
        {
            get
            {
                return _applyScale;
            }
            set
            {
                if (_applyScale == value)
                {
                    return;
                }
                _applyScale = value;
                OnPropertyChanged("ApplyScale");
            }
        }
        public double Min
        {
            get
            {
                return _min;
            }
            set
            {
                if (_min == value)
                {
                    return;
                }
                _min = value;
                OnPropertyChanged("Min");
            }
        }
        public double Max
        {
            get
            {
                return _max;
            }
            set
            {
                if (_max == value)
                {
                    return;
                }
                _max = value;
                OnPropertyChanged("Max");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// With exactly two subitems, index 1 is returned whatever PrefIndex holds; otherwise
        /// PrefIndex selects the entry, e.g. PrefIndex 2 in a list of four returns the third
        /// element. The result is null when the selected entry is not a Unit.
        /// </summary>
        internal Unit GetUnit()
        {
            var subItems = this.Subitems;
            Unit tempUnit;
            if (subItems.Count == 2)
            {
                tempUnit = subItems[1] as Unit;
            }
            else
            {
                tempUnit = subItems[this.PrefIndex] as Unit;
            }
            return tempUnit;
        }

        internal UnitItem Clone()
        {
            UnitItem u = new UnitItem(_type);
            u.PrefIndex = this.PrefIndex;
            // A new list holding the same element references, so adding or removing entries on the
            // clone leaves the original list unchanged.
            u.Subitems = new List<object>(this.Subitems);
            u.Color = this.Color;
            u.ApplyScale = this.ApplyScale;
            u.Min = this.Min;
            u.Max = this.Max;
            return u;
        }

        #endregion

        #region ISerializable

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Name is written next to Type so the serialization constructor can recover the type
            // from its description.
            info.AddValue("Name", Name);
            info.AddValue("Type", _type);
            info.AddValue("PrefIndex", PrefIndex);
            // Color must be non-null here; it is stored as text and parsed back with
            // ColorConverter.
            info.AddValue("Color", Color.Color.ToString());
            info.AddValue("Min", Min);
            info.AddValue("Max", Max);
            info.AddValue("ApplyScale", ApplyScale);
        }
        #endregion

    }
}
