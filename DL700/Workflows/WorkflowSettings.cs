using LORRIRIA.Email;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LORRIRIA.Workflows
{
    /// <summary>
    /// Contains settings for controlling workflow behavior.
    /// </summary>
    [Serializable]
    public sealed class WorkflowSettings : ISerializable
    {
        #region Constructors
        /// <summary>
        /// A new instance has retry and failure e-mail off, a retry count of 0, and an empty
        /// recipient list.
        /// </summary>
        public WorkflowSettings()
        {
            EmailRecipients = new List<Contact>();
        }

        /// <summary>
        /// The formatter calls this constructor for ISerializable types. Unknown names are ignored,
        /// and missing ones keep their defaults (false, 0). EmailRecipients stays null when its
        /// entry is absent, unlike with the public constructor.
        /// </summary>
        private WorkflowSettings(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry e in info)
            {
                switch (e.Name)
                {
                    case ActionRetryEnabledSerializationName:
                        IsActionRetryEnabled = info.GetBoolean(e.Name);
                        break;
                    case ActionRetryCountSerializationName:
                        ActionRetryCount = info.GetInt32(e.Name);
                        break;
                    case FailureEmailEnabledSerializationName:
                        IsFailureEmailEnabled = info.GetBoolean(e.Name);
                        break;
                    case EmailListSerializationName:
                        EmailRecipients = (IEnumerable<Contact>)info.GetValue(e.Name, typeof(IEnumerable<Contact>));
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion  //Constructors

        #region Fields
        /// <summary>
        /// These strings are the stored keys. Renaming one makes previously saved data load with
        /// that setting at its default.
        /// </summary>
        private const string ActionRetryEnabledSerializationName = "IsActionRetryEnabled";
        private const string ActionRetryCountSerializationName = "ActionRetryCount";
        private const string FailureEmailEnabledSerializationName = "IsFailureEmailEnabled";
        private const string EmailListSerializationName = "EmailRecipients";

        private bool _isActionRetryEnabled;
        private int _actionRetryCount;
        private bool _isFailureEmailEnabled;
        private IEnumerable<Contact> _emailRecipients;
        #endregion  //Fields

        #region Properties
        /// <summary>
        /// Determines if a failed action is retried.
        /// </summary>
        public bool IsActionRetryEnabled
        {
            get { return _isActionRetryEnabled; }
            set { _isActionRetryEnabled = value; }
        }

        /// <summary>
        /// The amount of times that failed action will be auto retried.
        /// </summary>
        public int ActionRetryCount
        {
            // Any int is stored as given. No range is applied here.
            get { return _actionRetryCount; }
            set { _actionRetryCount = value; }
        }

        /// <summary>
        /// Determines if an email will be sent to the recipient list when a failure occures during workflow execution.
        /// </summary>
        public bool IsFailureEmailEnabled
        {
            get { return _isFailureEmailEnabled; }
            set { _isFailureEmailEnabled = value; }
        }

        /// <summary>
        /// List of addresses that a failure email will be sent to.
        /// </summary>
        public IEnumerable<Contact> EmailRecipients
        {
            get { return _emailRecipients; }
            set { _emailRecipients = value; }
        }
        #endregion  //Properties

        #region Methods
        /// <summary>
        /// Returns serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Required by the ISerializable contract.
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue(ActionRetryEnabledSerializationName, IsActionRetryEnabled);
            info.AddValue(ActionRetryCountSerializationName, ActionRetryCount);
            info.AddValue(FailureEmailEnabledSerializationName, IsFailureEmailEnabled);
            // The recipient collection is written as an object, so its concrete type and the
            // Contact items must themselves be serializable.
            info.AddValue(EmailListSerializationName, EmailRecipients);
        }
        #endregion  //Methods
    }
}
