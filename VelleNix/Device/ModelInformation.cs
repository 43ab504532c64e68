/*
 * Holds a firmware revision as two integers and converts it both ways with System.Version, with
 * null staying null; a negative minor from a Version becomes 0.
 */
using System;

namespace VelleNix
{
    /// <summary>A firmware revision (major, minor).</summary>
    [Serializable]
    public sealed class ModelRevision
    {
        public ModelRevision(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public int Major { get; }

        public int Minor { get; }

        public static implicit operator Version(ModelRevision revision) => revision == null ? null : new Version(revision.Major, revision.Minor);

        public static implicit operator ModelRevision(Version version) => version == null ? null : new ModelRevision(version.Major, Math.Max(0, version.Minor));

        /// <summary>
        /// Pads the minor to two digits, so revision 2, 5 prints as "2.05".
        /// </summary>
        public override string ToString() => $"{Major}.{Minor:00}";
    }
}
