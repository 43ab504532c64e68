/*
 * Detects at call time whether code runs under Mono.
 */
using System;

namespace PRIRONOR.Cloud.Common
{
    public class Platform
    {
        public static bool IsMono
        {
            get
            {
                // Type.GetType returns null when the Mono.Runtime type is absent, giving false.
                return Type.GetType("Mono.Runtime") != null;
            }
        }
    }
}
