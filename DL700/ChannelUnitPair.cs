/*
 * Plain mutable holder that groups a channel with a list of units stored as objects and an integer
 * index. It has no logic, and nothing checks that Index lies within Units.
 */
using System;
using System.Collections.Generic;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;

namespace LORRIRIA
{
    public class ChannelUnitPair
    {
        private Channel _channel;
        private List<object> _units;
        private int _index;

        public Channel Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public List<object> Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
    }
}
