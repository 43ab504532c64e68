using System;
using System.Runtime.Serialization;
using VelleNix.Units;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Falls back to the surrogate registered for Unit when no surrogate is registered for a plain unit derived from Unit
    /// (units that serialize themselves, e.g. engineering units, keep their own data).
    /// </summary>
    sealed class UnitSurrogateSelector : SurrogateSelector
    {
        public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            var surrogate = base.GetSurrogate(type, context, out selector);
            // Only plain subclasses fall back. A surrogate registered for the exact type wins, and
            // a unit that implements ISerializable writes its own data.
            if (surrogate == null && type.IsSubclassOf(typeof(Unit)) && !typeof(ISerializable).IsAssignableFrom(type))
                surrogate = base.GetSurrogate(typeof(Unit), context, out selector);
            return surrogate;
        }
    }

    /// <summary>
    /// Writes a plain unit as its base and reads it back as the one instance of that unit.
    /// </summary>
    sealed class UnitSerializationHelper : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            // Only the base is written, so any other state held by the unit object is not kept.
            info.AddValue("Base", ((Unit)obj).Base);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The returned object takes the place of obj in the deserialized graph, so the
            // instance the formatter created is discarded.
            return Unit.GetUnitFromBase((UnitBase)info.GetValue("Base", typeof(UnitBase)));
        }
    }
}
