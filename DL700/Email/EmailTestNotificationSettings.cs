/*
 * Holds the settings for automatic e-mail tests: whether they run, an interval with its interval
 * type, and the contacts to notify. The properties are plain field accessors, with no validation
 * or change notification. Custom serialization writes the four values under fixed keys, and the
 * private constructor reads them back by name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LORRIRIA.Email;

namespace LORRIRIA.Email
{
    #region EmailTestNotificationSettings Class

    [Serializable]
    public sealed class EmailTestNotificationSettings : ISerializable
    {
        /// <summary>
        /// New instances start with an empty recipient array, so Recipients can be enumerated
        /// without a null check.
        /// </summary>
        public EmailTestNotificationSettings() { _recipients = new Contact[0]; }

        private const string autoTestEnabledSerializationName = "IsAutoTestEnabled";
        private const string testIntervalSerializationName = "TestInterval";
        private const string recipientsSerializationName = "Recipients";
        private const string testIntervalTypeSerializationName = "TestIntervalType";

        private bool _isAutoTestEnabled;
        private TimeSpan _testInterval;
        private EmailTestIntervalType _testIntervalType;
        private IEnumerable<Contact> _recipients;

        /// <summary>
        /// Unlike the public constructor, this one leaves _recipients null when the stream has no
        /// Recipients entry. Other missing entries keep false, TimeSpan.Zero and the enum's zero
        /// value. Unknown entry names are ignored.
        /// </summary>
        private EmailTestNotificationSettings(
            SerializationInfo info,
            StreamingContext context)
        {
            SerializationInfoEnumerator entryEnumerator = info.GetEnumerator();

            while (entryEnumerator.MoveNext())
            {
                SerializationEntry entry = entryEnumerator.Current;
                switch (entry.Name)
                {
                    case autoTestEnabledSerializationName:
                        IsAutoTestEnabled = info.GetBoolean(entry.Name);
                        break;
                    case testIntervalSerializationName:
                        TestInterval = (TimeSpan)info.GetValue(entry.Name, typeof(TimeSpan));
                        break;
                    case testIntervalTypeSerializationName:
                        TestIntervalType = (EmailTestIntervalType)info.GetValue(entry.Name, typeof(EmailTestIntervalType));
                        break;
                    case recipientsSerializationName:
                        // The stored object is cast back to IEnumerable<Contact>. Its concrete
                        // type is whatever was serialized, for example the empty Contact array
                        // from the public constructor.
                        Recipients = (IEnumerable<Contact>)info.GetValue(entry.Name, typeof(IEnumerable<Contact>));
                        break;
                }
            }
        }

        #region Properties

        public bool IsAutoTestEnabled
        {
            get { return _isAutoTestEnabled; }
            set { _isAutoTestEnabled = value; }
        }

        public TimeSpan TestInterval
        {
            get { return _testInterval; }
            set { _testInterval = value; }
        }

        public EmailTestIntervalType TestIntervalType
        {
            get
            {
                return _testIntervalType; 
            }
            set
            {
                _testIntervalType = value;
            }
        }

        public IEnumerable<Contact> Recipients
        {
            get { return _recipients; }
            // Stores the given reference as is, including null.
            set { _recipients = value; }
        }

        #endregion

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            info.AddValue(autoTestEnabledSerializationName, IsAutoTestEnabled);
            info.AddValue(testIntervalSerializationName, TestInterval);
            info.AddValue(testIntervalTypeSerializationName, TestIntervalType);
            // Recipients is written as one object under its key, which the constructor above reads
            // back as a whole.
            info.AddValue(recipientsSerializationName, Recipients);
        }
    }

    #endregion
}
