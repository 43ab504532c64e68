/*
 * Plain settable data tying a numbered, named zone to a unit type and its cooling flags.
 */
namespace VelleNix
{
    using System.Collections.Generic;
    using VelleNix.Units;

    internal sealed class JobZoneOffsets
    {
        public int Number { get; set; }
        public string Name { get; set; }

        public UnitType UnitType { get; set; }

        /// <summary>
        /// Stays null until assigned; nothing here creates the list.
        /// </summary>
        public List<CoolingFlag> CoolingFlags { get; set; }
    }
}
