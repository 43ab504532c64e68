/*
 * Enumerations for graph display and naming: the unit for shown distances, which device details go
 * into a graph name, how a graph gets named, and fill and symbol style lists.
 */
using System;

using MTCommon;

namespace LORRIRIA
{
    public enum DisplayDistanceUnit
    {
        [LocalizableDescription("Centimeters", typeof(Properties.Resources))]
        Centimeters = 0,

        [LocalizableDescription("Millimeters", typeof(Properties.Resources))]
        Millimeters = 1,

        [LocalizableDescription("Inches", typeof(Properties.Resources))]
        Inches = 2
    }

    /// <summary>
    /// Each member is a distinct bit, so parts can be combined; for example, Type | DownloadDate is
    /// 9.
    /// </summary>
    [Flags]
    internal enum GraphNamingInclude
    {
        Type = 1,

        Serial = 2,

        ID = 4,

        DownloadDate = 8
    }

    internal enum GraphNamingMethod
    {
        [LocalizableDescription("None", typeof(Properties.Resources))]
        None = 0,

        [LocalizableDescription("Prompt", typeof(Properties.Resources))]
        Prompt = 1,

        [LocalizableDescription("Automatic", typeof(Properties.Resources))]
        Automatic = 2
    }

    /// <summary>
    /// These members take implicit values from 0 upward in the order written, so reordering them
    /// changes their numbers.
    /// </summary>
    internal enum CSVFillStyle
    {
        None, Solid, Transparent, HorizontalLine, VerticalLine, UpwardDiagonal, DownwardDiagonal, Cross, DiagonalCross
    }

    internal enum CSVSymbolType
    {
        None, Plus, Cross, Circle, SolidCircle, Square, SolidSquare, Diamond, SolidDiamond, UpTriangle, SolidUpTriangle, DownTriangle, SolidDownTriangle
    }
}
