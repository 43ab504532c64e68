/*
 * RecordId wraps an integer id with a validity flag, where INVALID_RECORD_ID marks an unset id.
 * Assigning Value recomputes IsValid, but IsValid has its own setter, so the flag can later
 * disagree with Value.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.Cloud.Common.DB
{
    [DataContract]
    public class RecordId
    {
        private int _Value;
        private bool _IsValid;

        [DataMember]
        public static RecordId Invalid { get { return new RecordId(); } }

        [DataMember]
        public int Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                _IsValid = ( _Value != INVALID_RECORD_ID );
            }
        }

        [DataMember]
        public bool IsValid
        {
            get { return _IsValid; }
            set { _IsValid = value; }
        }

        [DataMember]
        public static int INVALID_RECORD_ID = -1;
        public static bool IsValidId( int id ) { return ( id != INVALID_RECORD_ID ); }

        public RecordId()
            : this( INVALID_RECORD_ID ) { }
        public RecordId( int uid )
        {
            Value = uid;
        }
        public RecordId( string uid )
        {
            Value = uid.ToInt( INVALID_RECORD_ID );
        }
    }
}
