namespace VelleNix.ServerCommunicationLibrary.Email
{
    /// <summary>Base of the e-mail clients that send a <see cref="MailMessage"/> (Exchange: <see cref="ExchangeEmail"/>).</summary>
    internal abstract class AbstractEmail
    {
    }
}
