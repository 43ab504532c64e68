namespace VelleNix.ServerCommunicationLibrary.Email
{
    using System.Collections.Generic;

    /// <summary>
    /// Encapsulates the fields and whats needed to send an Email.
    /// </summary>
    internal sealed class MailMessage
    {
        /// <summary>
        /// Subject and Body stay null until set. IsHtml defaults to false, so the body is sent as
        /// plain text unless it is set.
        /// </summary>
        private string _subject;
        private string _body;
        private bool _isHtml;
        /// <summary>
        /// Initialized here and exposed without a setter, so Recipients is never null. Callers add
        /// addresses to the returned list directly.
        /// </summary>
        private IList<string> _recipients = new List<string>();

        /// <summary>
        /// Initializes a new instance of MailMessage class.
        /// </summary>
        public MailMessage()
        {
        }

        /// <summary>
        /// Adds an email address to the recipients of this email message.
        /// </summary>
        public IList<string> Recipients
        {
            get
            {
                return _recipients;
            }
        }

        /// <summary>
        /// Gets or sets the subject line of this email message.
        /// </summary>
        public string Subject
        {
            get
            {
                return _subject;
            }

            set
            {
                _subject = value;
            }
        }

        /// <summary>
        /// Gets or sets the body of this email message.
        /// </summary>
        public string Body
        {
            get
            {
                return _body;
            }

            set
            {
                _body = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the body of this email message is html.
        /// </summary>
        public bool IsHtml
        {
            get
            {
                return _isHtml;
            }

            set
            {
                _isHtml = value;
            }
        }
    }
}
