using System;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>A channel cannot be added to or calculated by a math channel.</summary>
    [Serializable]
    public class MathChannelException : Exception
    {
        /// <summary>
        /// Only a message is kept, with no inner exception.
        /// </summary>
        public MathChannelException(string message) : base(message) { }
    }
}
