/*
 * Accumulates running statistics for a series of numeric samples, which XmlSerializer stores as
 * XML attributes.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    [Serializable]
    public class ChannelInfoUsageStatistic
    {
        /// <summary>
        /// Running sum of all samples passed to UpdateValues, not their average.
        /// </summary>
        [XmlAttribute("Value")]
        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute("Number")]
        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        [XmlAttribute("MaxValue")]
        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        [XmlAttribute("MinValue")]
        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        /// <summary>
        /// The first sample (Number 0) seeds both extremes, so zero defaults never distort them;
        /// samples 5 and then 3 give Value 8, Number 2, MinValue 3 and MaxValue 5.
        /// </summary>
        public void UpdateValues(double value)
        {
            MaxValue = Number == 0 ? value : Math.Max(MaxValue, value);
            MinValue = Number == 0 ? value : Math.Min(MinValue, value);
            Value += value;
            Number++;
        }
        
        private double _value;
        private int _number;
        private double _maxValue;
        private double _minValue;
    }
}
