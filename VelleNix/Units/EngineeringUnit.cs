/*
 * Maps readings through user-defined linear units and serialises them. An EngineeringUnit holds
 * two scales, and its gain, offset and conversions are all worked out from their four ends. A
 * DerivedUnit shows an engineering unit's values in another unit by converting through that
 * engineering unit's application unit. A RateUnit turns a count per reading into a count per
 * period, using the reading interval passed as the last conversion argument. DerivedUnit and
 * RateUnit write an embedded engineering unit's fields into their own SerializationInfo, so the
 * key names of all three must stay distinct.
 */
namespace VelleNix.Units
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// A user defined unit: the reference unit's scale (<see cref="ReferenceUnitScale"/>) maps linearly onto the engineering scale
    /// (<see cref="EngineeringUnitScale"/>), e.g. 4..20 mA onto 0..100 psi. With an application unit the values are of that unit.
    /// </summary>
    [Serializable]
    public class EngineeringUnit : Unit, ISerializable
    {
        /// <summary>
        /// Backs IsReadOnly and is serialised. Only the constructor sets it.
        /// </summary>
        bool isReadOnly;

        /// <summary>The engineering unit standing for "no engineering unit" (identity over no reference).</summary>
        public static readonly EngineeringUnit Instance = new EngineeringUnit(true);

        /// <summary>
        /// Built over None.Instance with both scales 0..1. Its gain is 1 and its offset 0, so
        /// values pass through unchanged.
        /// </summary>
        public EngineeringUnit(bool isReadOnly) : this(None.Instance, isReadOnly)
        {
        }

        /// <summary>An identity engineering unit over the unit of <paramref name="referenceBase"/>.</summary>
        public EngineeringUnit(UnitBase referenceBase) : this(GetUnitFromBase(referenceBase) ?? None.Instance, true)
        {
        }

        /// <summary>
        /// Takes type, label and name from the reference unit. The 0..1 scales give gain
        /// (1-0)/(1-0) = 1 and offset 0.
        /// </summary>
        public EngineeringUnit(Unit referenceUnit, bool isReadOnly) : base(UnitBase.Engineering, referenceUnit.Type, referenceUnit.Label, referenceUnit.Name)
        {
            ReferenceUnit = referenceUnit;
            this.isReadOnly = isReadOnly;
            // Each unit gets its own Scale objects, because the Gain and Offset setters change the
            // scale ends in place.
            ReferenceUnitScale = new Scale(0, 1);
            EngineeringUnitScale = new Scale(0, 1);
        }

        /// <summary>An engineering unit whose values are of <paramref name="applicationUnit"/>.</summary>
        public EngineeringUnit(Unit referenceUnit, Unit applicationUnit) : this(referenceUnit, false)
        {
            // Set after the chained constructor has run, so label and name are overwritten to show
            // the application unit. This unit is not read-only.
            ApplicationUnit = applicationUnit;
            Label = applicationUnit.Label;
            Name = applicationUnit.Name;
        }

        /// <summary>
        /// The reference unit is rebuilt from its base, and a base with no unit gives
        /// None.Instance. An application base of Undefined, written by GetObjectData when there is
        /// no application unit, leaves ApplicationUnit null.
        /// </summary>
        public EngineeringUnit(SerializationInfo info, StreamingContext context) : this(GetUnitFromBase((UnitBase)info.GetValue("ReferenceBase", typeof(UnitBase))) ?? None.Instance, info.GetBoolean("IsReadOnly"))
        {
            var app = (UnitBase)info.GetValue("ApplicationBase", typeof(UnitBase));
            if (app != UnitBase.Undefined)
                ApplicationUnit = GetUnitFromBase(app);
            Label = info.GetString("Label");
            Name = info.GetString("Name");
            ReferenceUnitScale = new Scale(info.GetDouble("RefLow"), info.GetDouble("RefHigh"));
            EngineeringUnitScale = new Scale(info.GetDouble("EngLow"), info.GetDouble("EngHigh"));
        }

        /// <summary>
        /// The constructor above reads these keys back. DerivedUnit and RateUnit call this on their
        /// own info.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ReferenceBase", ReferenceUnit.Base);
            info.AddValue("ApplicationBase", ApplicationUnit?.Base ?? UnitBase.Undefined);
            info.AddValue("IsReadOnly", isReadOnly);
            info.AddValue("Label", Label);
            info.AddValue("Name", Name);
            info.AddValue("RefLow", ReferenceUnitScale.Low);
            info.AddValue("RefHigh", ReferenceUnitScale.High);
            info.AddValue("EngLow", EngineeringUnitScale.Low);
            info.AddValue("EngHigh", EngineeringUnitScale.High);
        }

        /// <summary>The unit the device measures in.</summary>
        public Unit ReferenceUnit { get; set; }

        /// <summary>The plain unit the engineering values are of, or null for a custom unit.</summary>
        public Unit ApplicationUnit { get; set; }

        public Scale ReferenceUnitScale { get; set; }

        public Scale EngineeringUnitScale { get; set; }

        /// <summary>
        /// Stored by the Base setter but only returned while ApplicationUnit is null.
        /// </summary>
        UnitBase engBase = UnitBase.Engineering;

        public override UnitBase Base { get => ApplicationUnit?.Base ?? engBase; set => engBase = value; }

        public override UnitType Type => ApplicationUnit?.Type ?? ReferenceUnit.Type;

        public override bool IsReadOnly => isReadOnly;

        /// <summary>
        /// Without an application unit, the unit converts only within its own type and lists only
        /// itself.
        /// </summary>
        public override IEnumerable<UnitType> ConversionTypes => ApplicationUnit?.ConversionTypes ?? new[] { Type };

        public override IEnumerable<Unit> AllConversions => ApplicationUnit?.AllConversions ?? new Unit[] { this };

        /// <summary>Engineering units per reference unit.</summary>
        public double DisplayGain
        {
            // Same as Gain: both getting and setting go through it.
            get => Gain;
            set => Gain = value;
        }

        /// <summary>Engineering units per reference unit.</summary>
        public double Gain
        {
            // For 4..20 mA onto 0..100 psi the gain is 100 / 16 = 6.25 psi per mA. Setting it
            // keeps EngineeringUnitScale.Low and moves High: a gain of 5 gives High = 0 + 5 * 16 =
            // 80.
            get => (EngineeringUnitScale.High - EngineeringUnitScale.Low) / (ReferenceUnitScale.High - ReferenceUnitScale.Low);
            set => EngineeringUnitScale.High = EngineeringUnitScale.Low + value * (ReferenceUnitScale.High - ReferenceUnitScale.Low);
        }

        /// <summary>The engineering value at reference value 0.</summary>
        public new double Offset
        {
            // With the example above, the offset is 0 - 4 * 6.25 = -25 psi at 0 mA. The setter
            // reads the gain first, because writing Low changes it. It then places both ends: an
            // offset of -20 gives Low 5 and High 105.
            get => EngineeringUnitScale.Low - ReferenceUnitScale.Low * DisplayGain;
            set
            {
                double gain = DisplayGain;
                EngineeringUnitScale.Low = value + ReferenceUnitScale.Low * gain;
                EngineeringUnitScale.High = value + ReferenceUnitScale.High * gain;
            }
        }

        /// <summary>Reference value into engineering value.</summary>
        /// <summary>The short name: the label.</summary>
        public string ShortDescription => Label;

        /// <summary>
        /// Maps a reference value onto the engineering scale, so 12 mA gives (12 - 4) * 6.25 + 0 =
        /// 50 psi. ToReferenceUnit undoes this step.
        /// </summary>
        public double FromReferenceUnit(double value) => (value - ReferenceUnitScale.Low) * DisplayGain + EngineeringUnitScale.Low;

        /// <summary>Engineering value into reference value.</summary>
        public double ToReferenceUnit(double value) => (value - EngineeringUnitScale.Low) / DisplayGain + ReferenceUnitScale.Low;

        /// <summary>
        /// The cases are tried in order. The same unit returns the value unchanged. A DerivedUnit
        /// built on this unit gets the value through the application unit. A plain unit of the
        /// application unit's types is converted directly, because the values are already of the
        /// application unit. Anything else goes back to a reference value and on through the
        /// reference unit.
        /// </summary>
        public override double Convert(double value, Unit to, params object[] args)
        {
            if (to == null || to.Equals(this))
                return value;
            if (to is DerivedUnit derived && derived.BaseUnit.Equals(this))
                return ApplicationUnit.Convert(value, derived.CopyFromUnit);
            if (ApplicationUnit != null && !(to is EngineeringUnit) && ApplicationUnit.ConversionTypes.Contains(to.Type))
                return ApplicationUnit.Convert(value, to, args);
            return ReferenceUnit.Convert(ToReferenceUnit(value), to, args);
        }

        /// <summary>
        /// The incoming value is brought into the reference unit first, then mapped onto the
        /// engineering scale.
        /// </summary>
        protected override double ConvertFrom(double value, Unit from, params object[] args) => FromReferenceUnit(from.Convert(value, ReferenceUnit, args));

        /// <summary>Keeps the mapping when the reference unit changes: the reference scale is carried into <paramref name="unit"/>.</summary>
        public void ConvertReferenceUnit(Unit unit)
        {
            // Both ends are converted with the old reference unit before it is replaced, so the
            // same physical points keep the same engineering values. For 4..20 mA carried into A,
            // the scale becomes 0.004..0.02 and the gain becomes 6250 psi per A.
            ReferenceUnitScale = new Scale(ReferenceUnit.Convert(ReferenceUnitScale.Low, unit), ReferenceUnit.Convert(ReferenceUnitScale.High, unit));
            ReferenceUnit = unit;
        }

        /// <summary>The plain units a reference of <paramref name="referenceType"/> can be mapped onto.</summary>
        public static IEnumerable<Unit> GetCompatibleUnits(UnitType referenceType) => AllUnits.Where(a => a.Type != referenceType && a.Type != UnitType.Undefined && !(a is ITemp));

        /// <summary>
        /// Equal when the reference unit, application unit, label and all four scale ends match.
        /// Name and read-only state are not compared.
        /// </summary>
        public override bool Equals(object obj) => obj is EngineeringUnit e && e.ReferenceUnit == ReferenceUnit && e.ApplicationUnit == ApplicationUnit && e.Label == Label
            && e.ReferenceUnitScale.Low == ReferenceUnitScale.Low && e.ReferenceUnitScale.High == ReferenceUnitScale.High
            && e.EngineeringUnitScale.Low == EngineeringUnitScale.Low && e.EngineeringUnitScale.High == EngineeringUnitScale.High;

        /// <summary>
        /// Uses only the label and the reference unit, so units that differ only in their scales
        /// share a hash.
        /// </summary>
        public override int GetHashCode() => (Label ?? string.Empty).GetHashCode() ^ ReferenceUnit.GetHashCode();
    }

    /// <summary>An engineering unit's values shown in another unit of its application unit's kind (e.g. an EU in psi shown in bar).</summary>
    [Serializable]
    public class DerivedUnit : Unit, ISerializable
    {
        /// <summary>
        /// Takes type, label, name and rounding from the unit the values are shown in.
        /// </summary>
        public DerivedUnit(Unit unit, EngineeringUnit engUnit) : base(UnitBase.Derived, unit.Type, unit.Label, unit.Name, roundDigits: unit.RoundDigits)
        {
            CopyFromUnit = unit;
            BaseUnit = engUnit;
        }

        /// <summary>
        /// The engineering unit is rebuilt from the same info, whose fields were written by
        /// BaseUnit.GetObjectData.
        /// </summary>
        public DerivedUnit(SerializationInfo info, StreamingContext context)
            : this(GetUnitFromBase((UnitBase)info.GetValue("UnitBase", typeof(UnitBase))), new EngineeringUnit(info, context))
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UnitBase", CopyFromUnit.Base);
            BaseUnit.GetObjectData(info, context);
        }

        /// <summary>The unit the values are shown in.</summary>
        public Unit CopyFromUnit { get; }

        /// <summary>The engineering unit the values come from.</summary>
        public EngineeringUnit BaseUnit { get; }

        /// <summary>
        /// Writes are ignored, so the label always follows CopyFromUnit.
        /// </summary>
        public override string Label { get => CopyFromUnit.Label; set { } }

        public override IEnumerable<UnitType> ConversionTypes => CopyFromUnit.ConversionTypes;

        /// <summary>
        /// A displayed value is first turned back into the application unit, which is the unit of
        /// the engineering values. The engineering unit then converts it onward, so for psi shown
        /// in bar, 1 bar becomes about 14.5 psi before conversion.
        /// </summary>
        public override double Convert(double value, Unit to, params object[] args) => BaseUnit.Convert(CopyFromUnit.Convert(value, BaseUnit.ApplicationUnit), to, args);

        protected override double ConvertFrom(double value, Unit from, params object[] args)
        {
            // Conversion is skipped when the value already comes from the engineering unit. The
            // application unit then carries it into the display unit.
            double eu = from.Equals(BaseUnit) ? value : from.Convert(value, BaseUnit, args);
            return BaseUnit.ApplicationUnit.Convert(eu, CopyFromUnit);
        }

        public override bool Equals(object obj) => obj is DerivedUnit d && d.CopyFromUnit == CopyFromUnit && d.BaseUnit.Equals(BaseUnit);

        public override int GetHashCode() => CopyFromUnit.GetHashCode() ^ BaseUnit.GetHashCode();
    }

    /// <summary>A count unit per time (pulses per minute ...): a reading's count over the reading interval (last argument, seconds).</summary>
    [Serializable]
    public class RateUnit : Unit, ISerializable
    {
        /// <summary>
        /// The label joins the counted unit's label and the period label, so "L" and "min" give
        /// "L/min". The unit rounds to 2 digits.
        /// </summary>
        public RateUnit(Unit unit, TimeSpan period, string periodLabel)
            : base(UnitBase.Rate, UnitType.Rate, unit.Label + "/" + periodLabel, unit.Name + " per " + periodLabel, roundDigits: 2)
        {
            RateReferenceUnit = unit;
            Period = period;
            PeriodLabel = periodLabel;
        }

        /// <summary>
        /// The IsEngineering flag chooses whether the counted unit is rebuilt as an engineering
        /// unit from the same info or from its base. The period is stored as ticks.
        /// </summary>
        public RateUnit(SerializationInfo info, StreamingContext context)
            : this(info.GetBoolean("IsEngineering") ? new EngineeringUnit(info, context) : GetUnitFromBase((UnitBase)info.GetValue("UnitBase", typeof(UnitBase))),
                   TimeSpan.FromTicks(info.GetInt64("Period")), info.GetString("PeriodLabel"))
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsEngineering", RateReferenceUnit is EngineeringUnit);
            if (RateReferenceUnit is EngineeringUnit eu)
                eu.GetObjectData(info, context);
            else
                info.AddValue("UnitBase", RateReferenceUnit.Base);
            info.AddValue("Period", Period.Ticks);
            info.AddValue("PeriodLabel", PeriodLabel);
        }

        /// <summary>The unit counted.</summary>
        public Unit RateReferenceUnit { get; }

        public TimeSpan Period { get; }

        public string PeriodLabel { get; }

        /// <summary>
        /// The clone shares the same counted unit object.
        /// </summary>
        public RateUnit Clone() => new RateUnit(RateReferenceUnit, Period, PeriodLabel);

        /// <summary>
        /// Takes the last argument that is a boxed double or int as the interval. Without one, the
        /// interval is 1 second.
        /// </summary>
        static double IntervalSeconds(object[] args)
        {
            var last = args?.LastOrDefault(a => a is double || a is int);
            return last == null ? 1 : System.Convert.ToDouble(last);
        }

        /// <summary>
        /// A count per reading becomes a count per period: 30 over a 60 s interval gives 30 / 60 *
        /// 60 = 30 per minute, or 1800 per hour.
        /// </summary>
        protected override double ConvertFrom(double value, Unit from, params object[] args) => from.Convert(value, RateReferenceUnit) / IntervalSeconds(args) * Period.TotalSeconds;

        /// <summary>
        /// The inverse of ConvertFrom: 1800 per hour over a 60 s interval gives 1800 / 3600 * 60 =
        /// 30 per reading. The reference unit then converts that count.
        /// </summary>
        public override double Convert(double value, Unit to, params object[] args) => RateReferenceUnit.Convert(value / Period.TotalSeconds * IntervalSeconds(args), to, args);

        /// <summary>The unit per second, minute and hour.</summary>
        public static IEnumerable<RateUnit> GetRateUnits(Unit unit) => new[]
        {
            new RateUnit(unit, TimeSpan.FromSeconds(1), "s"), new RateUnit(unit, TimeSpan.FromMinutes(1), "min"), new RateUnit(unit, TimeSpan.FromHours(1), "h")
        };

        /// <summary>
        /// The period label is not compared, so two rates with the same unit and period are equal
        /// whatever their labels.
        /// </summary>
        public override bool Equals(object obj) => obj is RateUnit r && Equals(r.RateReferenceUnit, RateReferenceUnit) && r.Period == Period;

        public override int GetHashCode() => RateReferenceUnit.GetHashCode() ^ Period.GetHashCode();
    }
}
