namespace VelleNix.ServerCommunicationLibrary.Email
{
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using Microsoft.Exchange.WebServices.Data;

    /// <summary>
    /// Email client built using Microsoft's Exchange Web Services client access API.
    /// </summary>
    internal sealed class ExchangeEmail : AbstractEmail, System.IDisposable
    {
        /// <summary>
        /// The exchange service client implementation.
        /// </summary>
        private ExchangeService service;

        /// <summary>
        /// Initializes a new instance of the ExchangeEmail class with the specified login credentials.
        /// </summary>
        /// <param name="userName">Exchange service client email account user name.</param>
        /// <param name="password">Exchange service client email account password.</param>
        public ExchangeEmail(string userName, string password)
        {
            // Requests are made against the Exchange2007_SP1 schema version.
            this.service = new ExchangeService(ExchangeVersion.Exchange2007_SP1);

            // A blank or whitespace user name leaves Credentials unset, and the password is then
            // ignored.
            if (!string.IsNullOrWhiteSpace(userName))
            {
                this.service.Credentials = new WebCredentials(userName, password);
            }
        }

        /// <summary>
        /// Gets or sets the URI where Exchange Web services requests are sent.
        /// </summary>
        public new System.Uri Url
        {
            // These members use new rather than override. Calls made through an AbstractEmail
            // reference reach the base members, not these.
            get { return this.service != null ? this.service.Url : null; }
            set { if (this.service != null) this.service.Url = value; }
        }

        /// <summary>
        /// Sets the Exchange service client's Url after resolving the Autodiscover URL.
        /// </summary>
        /// <param name="emailAddress">SMTP address of the user.</param>
        public new void AutodiscoverUrl(string emailAddress)
        {
            // Redirections during Autodiscover are followed only when the callback below approves
            // them. On success the service's Url is set from the result.
            this.service.AutodiscoverUrl(emailAddress, RedirectionUrlValidationCallback);
        }

        /// <summary>
        /// Sends the specified email message using the Exchange email client.
        /// </summary>
        /// <param name="message">Email message to send.</param>
        public new void Send(MailMessage message)
        {
            // Through an AbstractEmail reference the base Send runs instead, because new hides
            // rather than overrides.
            BodyType messageType = message.IsHtml ? BodyType.HTML : BodyType.Text;
            var email = new EmailMessage(this.service);
            // Each string is added as an address. Recipients is never null, because MailMessage
            // initializes it.
            email.ToRecipients.AddRange(message.Recipients);
            email.Subject = message.Subject;
            email.Body = new MessageBody(messageType, message.Body);
            // EmailMessage.Send transmits the message without saving a copy to Sent Items.
            email.Send();
        }

        /// <summary>
        /// Releases resources held by the client.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Call back method that enables ssl checking for secure http with either self-signed or authorized certificates.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="certificate">Certificate to check.</param>
        /// <param name="chain">not used.</param>
        /// <param name="policyErrors">not used.</param>
        /// <returns>not used.</returns>
        private static bool CertificateValidationCallBack(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors policyErrors)
        {
            // If the certificate is a valid, signed certificate, return true.
            if (policyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // If there are errors in the certificate chain, look at each error to determine the cause.
            if ((policyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                if (chain != null && chain.ChainStatus != null)
                {
                    foreach (var status in chain.ChainStatus)
                    {
                        if ((certificate.Subject == certificate.Issuer) && (status.Status == X509ChainStatusFlags.UntrustedRoot))
                        {
                            // Self-signed certificates with an untrusted root are valid. 
                            continue;
                        }
                        else
                        {
                            if (status.Status != X509ChainStatusFlags.NoError)
                            {
                                // If there are any other errors in the certificate chain, the certificate is invalid,
                                // so the method returns false.
                                return false;
                            }
                        }
                    }
                }

                // When processing reaches this line, the only errors in the certificate chain are 
                // untrusted root errors for self-signed certificates. These certificates are valid
                // for default Exchange server installations, so return true.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Call back method that limit the service redirection to https.
        /// </summary>
        /// <param name="redirectionUrl">Url of redirection.</param>
        /// <returns>True if Url is https.</returns>
        private static bool RedirectionUrlValidationCallback(string redirectionUrl)
        {
            bool result = false;
            // A malformed URL makes the Uri constructor throw instead of returning false.
            var redirectionUri = new System.Uri(redirectionUrl);

            // Uri.Scheme is normalized to lower case, so HTTPS redirections also match. http and
            // every other scheme are refused.
            if (redirectionUri.Scheme == "https")
            {
                result = true;
            }

            return result;
        }
    }
}
