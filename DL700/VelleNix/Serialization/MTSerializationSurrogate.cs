namespace VelleNix.Serialization
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security;
    using VelleNix.Units;

    /// <summary>
    /// Surrogate for the DerivedUnit class.
    /// </summary>
    sealed class DerivedUnitSurrogate : ISerializationSurrogate
    {
        /// <summary>
        /// Process-wide cache keyed first by engineering unit, then by source unit. Entries are
        /// never removed, so each distinct pair lives for the life of the process.
        /// </summary>
        private static Dictionary<EngineeringUnit, Dictionary<Unit, DerivedUnit>> mDerivedUnitsByEngineeringUnit = new Dictionary<EngineeringUnit, Dictionary<Unit, DerivedUnit>>();

        /// <summary>
        /// Gets the cached derived unit for the given unit and engineering unit, creating it if needed.
        /// </summary>
        /// <param name="unit">The unit the derived unit is copied from.</param>
        /// <param name="engUnit">The engineering unit the derived unit is based on.</param>
        /// <returns>The derived unit, or null if either argument is null.</returns>
        public static DerivedUnit GetDerivedUnit(Unit unit, EngineeringUnit engUnit)
        {
            // Nulls are not cached, since Dictionary keys cannot be null; callers get null back.
            if (unit == null || engUnit == null)
                return null;

            Dictionary<Unit, DerivedUnit> units;
            // On a miss TryGetValue leaves units null, which triggers creation of the inner map.
            mDerivedUnitsByEngineeringUnit.TryGetValue(engUnit, out units);
            if (units == null)
            {
                units = new Dictionary<Unit, DerivedUnit>();
                mDerivedUnitsByEngineeringUnit.Add(engUnit, units);
            }

            DerivedUnit result;
            units.TryGetValue(unit, out result);
            // Equal pairs always map to one DerivedUnit instance, so every deserialized copy of a
            // pair shares the same object.
            if (result == null)
            {
                result = new DerivedUnit(unit, engUnit);
                units.Add(unit, result);
            }

            return result;
        }

        /// <summary>
        /// Populates a System.Runtime.Serialization.SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="obj">object to serialize.</param>
        /// <param name="info">SerializationInfo to populate with data.</param>
        /// <param name="context">Context.</param>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            // Precondition: obj must be a DerivedUnit. Any other type leaves device null and the
            // next line throws.
            var device = obj as DerivedUnit;
            // These key names must match the ones read in SetObjectData.
            info.AddValue("EngineeringUnit", device.BaseUnit);
            info.AddValue("Unit", device.CopyFromUnit);
        }

        /// <summary>
        /// Populates a System.Runtime.Serialization.SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="obj">object to populate.</param>
        /// <param name="info">SerializationInfo to populate with data.</param>
        /// <param name="context">The destination context of the serialized stream associated with the object.</param>
        /// <param name="selector">The surrogate selector where the serialization process begin.</param>
        /// <returns>The cached derived unit.</returns>
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            Unit copyFromUnit = info.GetValue("Unit", typeof(Unit)) as Unit;
            EngineeringUnit baseUnit = info.GetValue("EngineeringUnit", typeof(EngineeringUnit)) as EngineeringUnit;

            // Returns the cached instance instead of filling obj, so identical pairs deserialize
            // to one shared object. A null or mistyped stored value yields null.
            return GetDerivedUnit(copyFromUnit, baseUnit);
        }
    }
}
