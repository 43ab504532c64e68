// Stand-in for the Exchange Web Services managed API (outside library, not served) and for the Exchange
// server (a host): the members ExchangeEmail calls. Sending records the message as a text file in the folder
// named by the appSettings key "ExchangeOutbox" (default: ExchangeOutbox under the temp folder).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Only one server version exists here, while the library's enum lists many.
    /// </summary>
    public enum ExchangeVersion { Exchange2007_SP1 }

    public enum BodyType { HTML, Text }

    public delegate bool AutodiscoverRedirectionUrlValidationCallback(string redirectionUrl);

    public abstract class ExchangeCredentials { }

    public sealed class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password) { Username = username; Password = password; }
        public string Username { get; }
        public string Password { get; }
    }

    public sealed class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion) { RequestedServerVersion = requestedServerVersion; }

        public ExchangeVersion RequestedServerVersion { get; }
        public ExchangeCredentials Credentials { get; set; }
        public Uri Url { get; set; }

        /// <summary>Finds the service URL from the address's domain; the validation callback decides whether to follow it.</summary>
        public void AutodiscoverUrl(string emailAddress, AutodiscoverRedirectionUrlValidationCallback validateRedirectionUrlCallback)
        {
            int at = emailAddress?.IndexOf('@') ?? -1;
            if (at < 0)
                throw new FormatException("Invalid e-mail address: " + emailAddress);
            // The URL is built straight from the domain after the @, with no network lookup, and
            // the callback is always asked about it. The library's AutodiscoverUrl queries the
            // Autodiscover endpoints and calls the callback only for redirections.
            string url = "https://" + emailAddress.Substring(at + 1) + "/EWS/Exchange.asmx";
            if (!validateRedirectionUrlCallback(url))
                throw new InvalidOperationException("Autodiscover redirection refused: " + url);
            Url = new Uri(url);
        }
    }

    public sealed class MessageBody
    {
        public MessageBody(BodyType bodyType, string text) { BodyType = bodyType; Text = text; }
        public BodyType BodyType { get; }
        public string Text { get; }
    }

    public sealed class EmailAddressCollection : List<string>
    {
    }

    public sealed class EmailMessage
    {
        private readonly ExchangeService service;

        public EmailMessage(ExchangeService service) { this.service = service; }

        public EmailAddressCollection ToRecipients { get; } = new EmailAddressCollection();
        public string Subject { get; set; }
        public MessageBody Body { get; set; }

        public void Send()
        {
            if (ToRecipients.Count == 0)
                throw new InvalidOperationException("The message has no recipients.");
            string folder = ConfigurationManager.AppSettings["ExchangeOutbox"] ?? Path.Combine(Path.GetTempPath(), "ExchangeOutbox");
            Directory.CreateDirectory(folder);
            var text = new StringBuilder()
                .AppendLine("Server: " + service.Url)
                .AppendLine("From: " + (service.Credentials as WebCredentials)?.Username)
                .AppendLine("To: " + string.Join("; ", ToRecipients))
                .AppendLine("Subject: " + Subject)
                .AppendLine("Body-Type: " + Body?.BodyType)
                .AppendLine()
                .Append(Body?.Text);
            File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fffffff") + ".eml.txt"), text.ToString());
        }
    }
}
