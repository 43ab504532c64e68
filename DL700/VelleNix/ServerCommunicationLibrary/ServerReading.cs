namespace VelleNix.ServerCommunicationLibrary
{
    using System;
    using LORRIRIA.Helper_Classes;
    using VelleNix.Units;

    /// <summary>
    /// Class file for sending readings from the client to the server.
    /// </summary>
    struct ServerReading
    {
        /// <summary>
        /// Gets and Sets the Historical Property.
        /// </summary>
        internal bool Historical { get; set; }

        /// <summary>
        /// Gets and Sets the Unit Type
        /// </summary>
        internal UnitBase UnitType { get; set; }

        /// <summary>
        /// Gets and Sets the Maximum Value.
        /// </summary>
        internal double MaxValue { get; set; }

        /// <summary>
        /// Gets and Sets the Minimum Value.
        /// </summary>
        internal double MinValue { get; set; }

        /// <summary>
        /// Gets and Sets the Reading Index.
        /// </summary>
        internal int ReadingIndex { get; set; }

        /// <summary>
        /// Gets and Sets the Channel number.
        /// </summary>
        internal int Channel { get; set; }

        /// <summary>
        /// Gets and Sets the Internal Symbol
        /// </summary>
        internal LORRIRIA.CSVSymbolType Symbol { get; set; }

        /// <summary>
        /// Gets and Sets the X Position
        /// </summary>
        internal int Xposition { get; set; }

        /// <summary>
        /// Gets and Sets the Y Position
        /// </summary>
        internal int Yposition { get; set; }

        /// <summary>
        /// Gets and Sets the Symbol Size
        /// </summary>
        internal int SymbolSize { get; set; }

        /// <summary>
        /// Gets and Sets the Fill Style
        /// </summary>
        internal LORRIRIA.CSVFillStyle FillStyle { get; set; }

        /// <summary>
        /// Gets and Sets the Alarm
        /// </summary>
        internal int Alarm { get; set; }

        /// <summary>
        /// Gets and Sets the Visible property
        /// </summary>
        internal bool Visible { get; set; }
    }
}
