/*
 * Serializes engineering units through their own GetObjectData and, on reading, returns the equal
 * instance already in Preferences.EngineeringUnits, if any.
 */
using System.Runtime.Serialization;

namespace LORRIRIA;

internal sealed class CloningSurrogate : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        (obj as VelleNix.Units.EngineeringUnit)?.GetObjectData(info, context);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        var eus = new VelleNix.Units.EngineeringUnit(info, context);

        if (!Preferences.EngineeringUnits.Contains(eus))
        {
            // A new unit is added to the shared list unless it is a rate unit; either way the new
            // instance is returned.
            if ((VelleNix.Units.Unit)eus is not VelleNix.Units.RateUnit)
            {
                Preferences.EngineeringUnits.Add(eus);
            }

            return eus;
        }

        return Preferences.EngineeringUnits[Preferences.EngineeringUnits.IndexOf(eus)];
    }
}
