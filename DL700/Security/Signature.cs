using System;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

namespace LORRIRIA.Security
{
    /// <summary> 
    /// Standard implementation of the ISerializable interface used by the 
    /// SerializationHelper class. On deserialization each entry of the
    /// .NET serialization blob is matched by its name against the expected
    /// field names, so entries with unknown names are ignored.
    /// The constructor used for deserialization is private, so instances
    /// cannot be created and populated from outside this type.
    /// </summary>
    [Serializable()]
    public class Signature : ISerializable
    {
        // constants used to build serialization blob--we hope that the use
        // of constants prevents errors introduced by typing in these strings
        // on serialize and then either retyping them or cutting and pasting
        // them in GetObjectData.
        private const String USERNAME = "UserName";
        /// <summary>
        /// These names are the keys in every stored blob. Renaming one means older blobs no longer
        /// match that entry, and the field keeps its default when read back.
        /// </summary>
        private const String FIRSTNAME = "FirstName";
        private const String LASTNAME = "LastName";
        private const String COMMENT = "Comment";
        private const String USERID = "UserID";
        private const String SIGNTIME = "SignTime";
        private const String ISLOCKED = "IsLocked";
        private const String CHANGESACCEPTED = "ChangesAccepted";

        // Properties in the signature are set in the constructor and should
        // not be set outside of the constructor.
        private string _Username;
        private string _FirstName;
        private string _LastName;
        private string _Comment;
        private long _UserID;
        private DateTime _SignTime;
        private bool _IsLocked;
        private bool _ChangesAccepted;

        /// <summary>Signs as <paramref name="user"/> at <paramref name="signTime"/>, accepting or rejecting the changes, with a comment.</summary>
        internal Signature(User user, bool changesAccepted, string comment, DateTime signTime)
        {
            // IsLocked is not set here, so a new signature starts unlocked. Only Lock and Unlock
            // change it.
            UserName = user.Username;
            FirstName = user.FirstName;
            LastName = user.LastName;
            UserID = user.UserID;
            ChangesAccepted = changesAccepted;
            Comment = comment;
            SignTime = signTime;
        }

        /// <summary>
        /// Entries are matched by name in whatever order the blob holds them. An entry missing from
        /// the blob leaves its field at the default: null for the strings, 0 for UserID, false for
        /// the flags, DateTime.MinValue for SignTime.
        /// </summary>
        private Signature(SerializationInfo info, StreamingContext context)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;

                if (entry.Name == USERNAME)
                    UserName = info.GetString(USERNAME);
                else if (entry.Name == FIRSTNAME)
                    FirstName = info.GetString(FIRSTNAME);
                else if (entry.Name == LASTNAME)
                    LastName = info.GetString(LASTNAME);
                else if (entry.Name == USERID)
                    UserID = info.GetInt64(USERID);
                else if (entry.Name == COMMENT)
                    Comment = info.GetString(COMMENT);
                else if (entry.Name == SIGNTIME)
                {
                    // GetObjectData stores the time in UTC, so after a round trip SignTime always
                    // reads as local time.
                    DateTime utcDate = info.GetDateTime(SIGNTIME);
                    DateTime localDate = utcDate.ToLocalTime();
                    SignTime = localDate;
                }
                else if (entry.Name == ISLOCKED)
                    IsLocked = info.GetBoolean(ISLOCKED);
                else if (entry.Name == CHANGESACCEPTED)
                    ChangesAccepted = info.GetBoolean(CHANGESACCEPTED);
            }
        }

        #region Property getters, no setters since it is read only

        /// <summary>
        /// UserName element as in [domainName\userName]
        /// </summary>
        public string UserName
        {
            get { return this._Username; }
            private set { _Username = value; }
        }

        /// <summary>
        /// Optional property to indicate the first name associated with the signature
        /// </summary>
        public string FirstName
        {
            get { return this._FirstName; }
            private set { this._FirstName = value; }
        }

        /// <summary>
        /// Optional property to indicate the last name associated with the signature
        /// </summary>
        public string LastName
        {
            get { return this._LastName; }
            private set { this._LastName = value; }
        }

        /// <summary>
        /// Optional property for the contents of a message a user wants to attach to his or her signature.
        /// This can be used to convey the signing object or indicate to an audit trail user the reason for
        /// a signing 
        /// </summary>
        public string Comment
        {
            get { return this._Comment; }
            private set { this._Comment = value; }
        }

        /// <summary>
        /// UserID is written to and read from the blob, but it is not readable outside this class.
        /// </summary>
        private long UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        /// <summary>
        /// Timestamp for the signature.
        /// </summary>
        public DateTime SignTime
        {
            get { return this._SignTime; }
            private set { this._SignTime = value; }
        }


        /// <summary>
        /// Get the full name (all names combined)
        /// </summary>
        public string FullName
        {
            // A missing first or last name becomes an empty string, which leaves a leading or
            // trailing space in the result.
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }

        /// <summary>
        /// Specifies whether or not the signature is locked.
        /// </summary>
        public bool IsLocked
        {
            get { return this._IsLocked; }
            private set { this._IsLocked = value; }
        }

        /// <summary>
        /// Specifies whether or not modifications made to data previously
        /// signed should be accepted.
        /// </summary>
        public bool ChangesAccepted
        {
            get { return this._ChangesAccepted; }
            private set { this._ChangesAccepted = value; }
        }

        #endregion

        internal void Lock()
        {
            this.IsLocked = true;
        }
        internal void Unlock()
        {
            this.IsLocked = false;
        }

        /// <summary>
        /// Populate a <see cref="System.Runtime.Serialization.SerializationInfo">SerializationInfo</see> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo">SerializationInfo</see> to populate with data.</param>
        /// <param name="context">The destination <see cref="System.Runtime.Serialization.StreamingContext">StreamingContext</see> for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(USERNAME, this.UserName);
            info.AddValue(FIRSTNAME, this.FirstName);
            info.AddValue(LASTNAME, this.LastName);
            info.AddValue(USERID, this.UserID);
            info.AddValue(COMMENT, this.Comment);
            // ToUniversalTime treats a time of unspecified kind as local, so signTime should be a
            // local or UTC time rather than an unspecified one.
            info.AddValue(SIGNTIME, SignTime.ToUniversalTime());
            info.AddValue(ISLOCKED, this.IsLocked);
            info.AddValue(CHANGESACCEPTED, this.ChangesAccepted);
        }

        // efficient way of embedding the the serialized signature inside
        // a database table
        public byte[] Serialize()
        {
            return LORRIRIA.Helper_Classes.SerializerHelper.SerializeToDB(this);
        }

        /// <summary>
        /// This returns null for null input, and also when the bytes hold something other than a
        /// Signature.
        /// </summary>
        public static Signature Deserialize(byte[] datas)
        {
            if (datas == null) return null;
            return LORRIRIA.Helper_Classes.SerializerHelper.DeserializeFromDB(datas) as Signature;
        }

        public static byte[] Serialize(Signature toSerialize)
        {
            // A null signature gives null bytes, matching Deserialize, which gives null for null
            // bytes.
            if (toSerialize == null) return null;
            return toSerialize.Serialize();
        }

        public override string ToString()
        {
            // This is the same text as FullName.
            return this.FirstName + ' ' + this.LastName;
        }

    }
}
