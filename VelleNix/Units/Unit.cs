namespace VelleNix.Units
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelleNix.Channels;

    /// <summary>
    /// A unit of measure. Plain units are singletons (<c>TemperatureC.Instance</c>) that convert linearly into
    /// the reference unit of their <see cref="Type"/>: reference = value * Scale + Offset.
    /// </summary>
    [Serializable]
    public abstract class Unit
    {
        protected Unit(UnitBase unitBase, UnitType type, string label, string name, double scale = 1, double offset = 0, int roundDigits = 2)
        {
            Base = unitBase;
            Type = type;
            Label = label;
            Name = name;
            ReferenceGain = scale;
            ReferenceOffset = offset;
            RoundDigits = roundDigits;
        }

        public virtual UnitBase Base { get; set; }

        public virtual UnitType Type { get; set; }

        public virtual string Label { get; set; }

        public virtual string Name { get; set; }

        public virtual string Description { get => Name; set => Name = value; }

        /// <summary>Gain of this unit against the reference unit of its type.</summary>
        protected double ReferenceGain;

        /// <summary>Offset of this unit against the reference unit of its type.</summary>
        protected double ReferenceOffset;

        public virtual int RoundDigits { get; set; }

        /// <summary>The colour a graph draws values of this unit's type in.</summary>
        public System.Drawing.Color Color
        {
            get
            {
                switch (Type)
                {
                    case UnitType.AbsolutePressure: return System.Drawing.Color.FromArgb(0xad, 0xa3, 0x85);
                    case UnitType.CO2: return System.Drawing.Color.FromArgb(0x3d, 0x03, 0x29);
                    case UnitType.Current: return System.Drawing.Color.FromArgb(0xbf, 0xab, 0x00);
                    case UnitType.Humidity: return System.Drawing.Color.FromArgb(0x19, 0x88, 0xc9);
                    case UnitType.Pulses: return System.Drawing.Color.FromArgb(0xe0, 0x7e, 0x27);
                    case UnitType.Temperature: return System.Drawing.Color.FromArgb(0xd7, 0x63, 0x63);
                    case UnitType.Temperature2:
                    case UnitType.TemperatureResistance: return System.Drawing.Color.FromArgb(0xa8, 0x3e, 0x51);
                    case UnitType.Voltage: return System.Drawing.Color.FromArgb(0xe3, 0x9b, 0x3f);
                    default: return System.Drawing.Color.DimGray;
                }
            }
        }

        /// <summary>Plain units cannot be edited; engineering units can.</summary>
        public virtual bool IsReadOnly => true;

        /// <summary>The unit types this unit can be converted into.</summary>
        public virtual IEnumerable<UnitType> ConversionTypes => new[] { Type };

        /// <summary>Every plain unit this unit converts into, itself included.</summary>
        public virtual IEnumerable<Unit> AllConversions => AllUnits.Where(a => ConversionTypes.Contains(a.Type));

        /// <summary>Converts a value of this unit into the reference unit of its type.</summary>
        protected internal virtual double ToReference(double value, params object[] args) => value * ReferenceGain + ReferenceOffset;

        /// <summary>Converts a value of the reference unit of this type into this unit.</summary>
        protected internal virtual double FromReference(double value, params object[] args) => (value - ReferenceOffset) / ReferenceGain;

        /// <summary>
        /// Converts <paramref name="value"/> from this unit into <paramref name="to"/>. Units of different types
        /// convert through <see cref="ConvertType"/> (gauge and absolute pressure, thermocouple voltage and temperature).
        /// </summary>
        public virtual double Convert(double value, Unit to, params object[] args)
        {
            if (to == null || ReferenceEquals(to, this))
                return value;
            if (to is DerivedUnit || to is EngineeringUnit || to is RateUnit)
                return to.ConvertFrom(value, this, args);
            double reference = ToReference(value, args);
            if (to.Type != Type)
                reference = ConvertType(reference, to, args);
            return to.FromReference(reference, args);
        }

        /// <summary>Converts a value of <paramref name="from"/> into this unit (units that wrap another unit override it).</summary>
        protected virtual double ConvertFrom(double value, Unit from, params object[] args) => FromReference(from.ToReference(value, args), args);

        /// <summary>Converts a reference value of this type into the reference unit of <paramref name="to"/>'s type.</summary>
        protected virtual double ConvertType(double reference, Unit to, object[] args)
        {
            if (Type == UnitType.AbsolutePressure && to.Type == UnitType.GaugePressure)
                return reference - StandardAtmosphere;
            if (Type == UnitType.GaugePressure && to.Type == UnitType.AbsolutePressure)
                return reference + StandardAtmosphere;
            throw new InvalidOperationException(string.Format("Cannot convert {0} into {1}", Label, to.Label));
        }

        /// <summary>One standard atmosphere in pascals.</summary>
        internal const double StandardAtmosphere = 101325.0;

        /// <summary>How much one step of this unit is in <paramref name="to"/> (used to carry a channel's resolution over).</summary>
        public virtual double GetRelativeGain(Unit to, params object[] args) => Math.Abs(Convert(1, to, args) - Convert(0, to, args));

        /// <summary>The extra arguments a conversion from a channel's unit needs (its calibration, reference channel ...).</summary>
        public virtual IEnumerable<object> GetChannelUnitConversionArguments(Unit to, Channel channel) => Enumerable.Empty<object>();

        /// <summary>This unit applied to the engineering unit's scale.</summary>
        public DerivedUnit GetDerivedUnit(EngineeringUnit engUnit) => new DerivedUnit(this, engUnit);

        /// <summary>True if values of both units can be shown on one axis.</summary>
        public bool RelatedTo(Unit other) => other != null && (ConversionTypes.Contains(other.Type) || other.ConversionTypes.Contains(Type));

        public override string ToString() => Label;

        static List<Unit> allUnits;

        /// <summary>Every plain unit singleton.</summary>
        public static IEnumerable<Unit> AllUnits => allUnits ??= new List<Unit>
        {
            TemperatureC.Instance, TemperatureF.Instance, TemperatureK.Instance, TemperatureR.Instance,
            HumidityRH.Instance, PSIA.Instance, BarsA.Instance, MillibarsA.Instance, PascalsA.Instance, KiloPascalsA.Instance, MegaPascalsA.Instance,
            AtmospheresA.Instance, InchesHg.Instance, MillimetersHg.Instance,
            PSIG.Instance, BarsG.Instance, PascalsG.Instance, KiloPascalsG.Instance, MegaPascalsG.Instance, AtmospheresG.Instance,
            PPM.Instance, Amperes.Instance, Milliamperes.Instance, Volts.Instance, Millivolts.Instance, TCMillivolts.Instance,
            Pulse.Instance, State.Instance, GForce.Instance, PH.Instance, PhMillivolts.Instance, FeetSea.Instance, MetersSea.Instance,
            Lethality.Instance, PasteurizationUnits.Instance, Percent.Instance, Ohms.Instance, RSSI.Instance, DBM.Instance,
        };

        /// <summary>The singleton of a unit base; null when no plain unit has that base.</summary>
        public static Unit GetUnitFromBase(UnitBase unitBase)
        {
            if (unitBase == UnitBase.Undefined)
                return None.Instance;
            return AllUnits.FirstOrDefault(a => a.Base == unitBase);
        }

        public static IEnumerable<Unit> GetUnitsByType(UnitType type) => AllUnits.Where(a => a.Type == type);

        /// <summary>The plain units grouped by type, as the unit preferences list them.</summary>
        public static Dictionary<UnitType, List<Unit>> GetAvailableUnits() => AllUnits.Where(a => a.Type != UnitType.Undefined).GroupBy(a => a.Type).ToDictionary(a => a.Key, a => a.ToList());
    }

    /// <summary>The low and high points of a scale (engineering units, calibration).</summary>
    [Serializable]
    public class Scale : System.ComponentModel.INotifyPropertyChanged
    {
        double low, high;

        public Scale()
        {
        }

        public Scale(double low, double high)
        {
            this.low = low;
            this.high = high;
        }

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public double Low
        {
            get => low;
            set { low = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Low")); }
        }

        public double High
        {
            get => high;
            set { high = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("High")); }
        }
    }
}
