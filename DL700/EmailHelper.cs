using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LORRIRIA.Properties;
using VelleNix.ServerCommunicationLibrary.Email;

namespace LORRIRIA
{
    /// <summary>Sends e-mail with the options' settings: SMTP (<see cref="AkkaMail"/>) or Exchange (<see cref="ExchangeEmail"/>).</summary>
    public static class EmailHelper
    {
        private static readonly char[] AddressSeparators = { ',', ';' };

        /// <summary>
        /// Anything other than Exchange uses SMTP.
        /// </summary>
        private static bool UsesExchange => (EmailConfigType)Settings.Default.EmailConfigType == EmailConfigType.Exchange;

        /// <summary>
        /// Decrypted only when PassE is set and a password is stored; otherwise the stored value is
        /// used as is, and empty stays empty.
        /// </summary>
        private static string Password => Settings.Default.PassE && !string.IsNullOrEmpty(Settings.Default.SMTPPassword) ? Settings.Default.SMTPPassword.Decrypt() : Settings.Default.SMTPPassword;

        /// <summary>True when the sender address and the server of the chosen kind are set.</summary>
        public static bool ValidateEmailSettings()
        {
            if (string.IsNullOrWhiteSpace(Settings.Default.MailFrom))
                return false;
            // A blank Exchange URL counts as valid because Send then discovers the server from
            // MailFrom. A URL that is set must be absolute and well-formed.
            if (UsesExchange)
                return string.IsNullOrWhiteSpace(Settings.Default.ExchangeURL) || Uri.IsWellFormedUriString(Settings.Default.ExchangeURL, UriKind.Absolute);
            return !string.IsNullOrWhiteSpace(Settings.Default.SMTPName) && Settings.Default.SMTPPort > 0;
        }

        /// <summary>Sends to the addresses in <paramref name="to"/>, separated by commas or semicolons.</summary>
        public static void Send(string to, string subject, string body, bool isHtml)
        {
            Send(to.Split(AddressSeparators, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).Where(a => a.Length > 0).ToList(), subject, body, isHtml);
        }

        public static void Send(IList<string> to, string subject, string body, bool isHtml)
        {
            if (UsesExchange)
            {
                using (var exchange = new ExchangeEmail(Settings.Default.SMTPUsername, Password))
                {
                    // With no URL configured, the endpoint is discovered from the sender address.
                    if (string.IsNullOrWhiteSpace(Settings.Default.ExchangeURL))
                        exchange.AutodiscoverUrl(Settings.Default.MailFrom);
                    else
                        exchange.Url = new Uri(Settings.Default.ExchangeURL);

                    var message = new MailMessage { Subject = subject, Body = body, IsHtml = isHtml };
                    foreach (var address in to)
                        message.Recipients.Add(address);
                    exchange.Send(message);
                }
                // Exchange and SMTP are exclusive; a message is only ever sent through one of
                // them.
                return;
            }

            var outgoing = new OutgoingMessage { Subject = subject, Body = body, IsHtml = isHtml };
            outgoing.Recipients.AddRange(to);
            using (var mail = new AkkaMail(Settings.Default.SMTPName, Settings.Default.SMTPPort, Settings.Default.SMTPSecurity, Settings.Default.SMTPUsername, Password))
                mail.Send(outgoing);
        }

        /// <summary>Sends a text message in the background.</summary>
        public static Task SendAsync(string to, string subject, string body)
        {
            // Exceptions from sending are captured in the returned Task rather than thrown to the
            // caller.
            return Task.Factory.StartNew(() => Send(to, subject, body, false));
        }
    }
}
