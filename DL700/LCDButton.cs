/*
 * Each LCD button has its own single-bit value, from 0x1 to 0x80.
 */
using System.Windows;

namespace LORRIRIA
{
    public enum LCDButton
    {
        F1 = 0x20,
        F2 = 0x10,
        F3 = 0x1,
        F4 = 0x2,
        Up = 0x40,
        Down = 0x80,
        OK = 0x8,
        Escape = 0x4
    }

}
