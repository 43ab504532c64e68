/*
 * Value pair of an enabled switch and a number; the default is disabled with zero.
 */
namespace VelleNix
{
    internal struct CoolingFlag
    {
        public bool IsEnabled { get; set; }

        public double Value { get; set; }
    }
}
