using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>A mail client that sends messages (SMTP: <see cref="AkkaMail"/>).</summary>
    internal interface IMail
    {
        void Send(IMailMessage message);
    }

    /// <summary>A message to send: its recipients' addresses, subject and body (text or html).</summary>
    internal interface IMailMessage
    {
        IEnumerable<string> Recipients { get; }
        string Subject { get; }
        string Body { get; }
        /// <summary>
        /// Tells the client whether Body is to be sent as markup or as plain text.
        /// </summary>
        bool IsHtml { get; }
    }
}
