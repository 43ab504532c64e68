using System;
using System.Runtime.Serialization;
using VelleNix.Units;


namespace VelleNix
{
    /// <summary>
    /// Used for Custom Serialization and Deserialization.
    /// This surrogate selector falls back to the surrogate registered for Device
    /// when no surrogate is registered for a type derived from Device.
    /// </summary>
    sealed class DeviceSurrogateSelector : SurrogateSelector
    {
        /// <summary>
        /// Gets the Surrogate for a specific type.
        /// </summary>
        /// <param name="type">Type to get the Surrogate for.</param>
        /// <param name="context">StreamingContext that indicates the source or destination of the serialization stream.</param>
        /// <param name="selector">When this method returns, contains a reference to the ISurrogateSelector where the search for a suitable surrogate began.</param>
        /// <returns>ISerializableSurrogate with Serialization and Deserialization logic.</returns>
        public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
        {
            // An exact registration for the type wins over the Device fallback.
            var surrogate = base.GetSurrogate(type, context, out selector);

            if(surrogate == null)
            {
                // IsSubclassOf excludes Device itself, which the first lookup already covered. The
                // fallback applies only to derived types, and only when nothing was found for the
                // exact type.
                if (type.IsSubclassOf(typeof(Device)))
                    surrogate = base.GetSurrogate(typeof(Device), context, out selector);
            }

            return surrogate;
        }
    }
}
