/*
 * Serialization surrogates let a formatter persist unit objects from VelleNix.Units.
 * SurrogateSelector picks a surrogate for each requested type. EngineeringUnit, DerivedUnit and
 * RateUnit get surrogates that call each type's own GetObjectData and its (SerializationInfo,
 * StreamingContext) constructor. Any other Unit subclass falls back to whatever surrogate is
 * registered on the selector for Unit itself. UnitBaseSurrogate writes only a unit's Base, and on
 * reading it maps that base back to a unit instead of rebuilding fields.
 */
using System;
using System.Runtime.Serialization;
using VelleNix.Units;

namespace LORRIRIA.MTUnitHelpers
{
    sealed class UnitBaseSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            // Only the base is stored, so no other state on the unit survives; reading yields the
            // unit that the base maps to.
            info.AddValue("Base", ((Unit)obj).Base);
        }
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            var unitBase = (UnitBase)info.GetValue("Base", typeof(UnitBase));
            // An Undefined base comes back as None.Instance and is not passed to GetUnitFromBase.
            if (unitBase == UnitBase.Undefined)
                return None.Instance;
            else
                return Unit.GetUnitFromBase(unitBase);
        }
    }

    sealed class EngineeringUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            (obj as EngineeringUnit).GetObjectData(info, context);
        }
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The incoming obj is ignored; the formatter uses the returned instance, which is
            // fully built by the serialization constructor.
            return new EngineeringUnit(info, context);
        }
    }

    sealed class DerivedUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            (obj as DerivedUnit).GetObjectData(info, context);
        }
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new DerivedUnit(info, context);
        }
    }

    sealed class RateUnitSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            var unit = obj as RateUnit;

            unit.GetObjectData(info, context);
        }
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            return new RateUnit(info, context);
        }
    }

    class SurrogateSelector : System.Runtime.Serialization.SurrogateSelector
    {
        public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            if (type == typeof(EngineeringUnit))
            {
                selector = this;
                return new EngineeringUnitSurrogate();
            }

            if (type == typeof(DerivedUnit))
            {
                selector = this;
                return new DerivedUnitSurrogate();
            }

            if (type == typeof(RateUnit))
            {
                selector = this;
                return new RateUnitSurrogate();
            }

            // No dedicated surrogate matched, so the surrogates added to the base selector, and
            // any chained selectors, are tried for the exact type.
            var ret = base.GetSurrogate(type, context, out selector);
            if (ret == null)
            {
                if (type != typeof(EngineeringUnit) && type != typeof(DerivedUnit) && type != typeof(RateUnit))
                {
                    // A Unit subclass with no surrogate of its own borrows the one registered for
                    // Unit. IsSubclassOf is false for Unit itself, and the lookup above already
                    // covers that case.
                    if (type.IsSubclassOf(typeof(Unit)))
                        ret = base.GetSurrogate(typeof(Unit), context, out selector);
                }
            }

            return ret;
        }
    }
}
