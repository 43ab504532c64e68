/*
 * Sends mail over one SMTP client whose host, port, SSL flag and optional credentials are fixed at
 * construction. Each Send builds a new message from the recipients, subject, body and HTML flag,
 * with the sender address taken from settings and the software title as its display name.
 */
using System;
using System.Net;
using System.Net.Mail;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;

namespace LORRIRIA;

internal sealed class AkkaMail : IMail, IDisposable
{
	private SmtpClient smtp;
	private readonly string fromName = PrivateLabel.PrivateLabel.LabelingInformation.SoftwareTitle + Resources._Mail_;

    public AkkaMail(string host, int port, bool useSSL, string userName, string password)
    {
        smtp = new SmtpClient(host, port);
        smtp.EnableSsl = useSSL;

        // A blank or whitespace user name leaves Credentials unset, so the password is ignored.
        if (!string.IsNullOrWhiteSpace(userName))
        {
            smtp.Credentials = new NetworkCredential(userName, password);
        }
    }

    public void Send(IMailMessage message)
    {
        MailMessage newMail = new MailMessage();

        newMail.From = new MailAddress(LORRIRIA.Properties.Settings.Default.MailFrom, fromName);

        foreach (var recipient in message.Recipients)
        {
            newMail.To.Add(recipient);
        }

        newMail.Subject = message.Subject;
        newMail.Body = message.Body;
        newMail.IsBodyHtml = message.IsHtml;

        smtp.Send(newMail);
    }

    public void Dispose()
    {
        smtp.Dispose();
    }
}
