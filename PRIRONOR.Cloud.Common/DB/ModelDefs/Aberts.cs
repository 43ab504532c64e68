/*
 * Alarm groups the enums that classify alarms: what is watched, the trigger direction, the unit
 * qualifier and how contacts are reached. Desc attaches a display label to individual enum
 * members, and Desc.Get reads it back.
 */
using System;

namespace PRIRONOR.Cloud.Common.DB.ModelDefs
{
    public class Alarm
    {
        public enum Types : byte
        {
            Unknown = 0,
            [Desc( "No Readings" )]
            NoReadings = 1,
            [Desc( "Channel Threshold" )]
            ChannelThreshold = 2,
            [Desc( "Battery Level" )]
            BatteryLevel = 3,
        }

        public enum Triggers : byte
        {
            Unknown = 0,
            [Desc( "Below" )]
            ValueBelow = 1,
            [Desc( "Above" )]
            ValueAbove = 2,

        }

        public enum Qualifiers : byte
        {
            None = 0,
            Readings = 1,
            Seconds = 2,
            Minutes = 3
        }

        public enum ContactTypes
        {
            None = 0,
            [Desc( "E-mail" )]
            Email = 1,
            SMS = 2
        }


        public Alarm() { }

        [AttributeUsage( AttributeTargets.Field )]
        public class Desc : Attribute
        {
            private string _name;
            public Desc( string name ) { _name = name; }
            /// <summary>
            /// Looks up the enum member named by ToString and returns its Desc label, or the plain
            /// member name if it has none. Types.BatteryLevel gives "Battery Level" and
            /// Qualifiers.Minutes gives "Minutes". Null gives "", and so does an undefined value
            /// such as (Types)9, because GetMember("9") finds nothing.
            /// </summary>
            public static string Get( object enm )
            {
                string name = "";
                if( enm != null )
                {
                    var mi = enm.GetType().GetMember( enm.ToString() );
                    if( ( mi != null ) && ( mi.Length > 0 ) )
                    {
                        var desc = Attribute.GetCustomAttribute( mi[ 0 ], typeof( Desc ) ) as Desc;
                        if( desc == null )
                        {
                            name = enm.ToString();
                        }
                        else
                        {
                            name = desc._name;
                        }
                    }
                }
                return name;
            }


        }


    }
}
