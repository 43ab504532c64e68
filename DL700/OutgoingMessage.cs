/*
 * A mail message to send, with recipients, subject and body; callers using the interface see
 * Recipients as a plain sequence over the same list.
 */
using System.Collections.Generic;

/// <summary>A message the program sends by mail.</summary>
internal sealed class OutgoingMessage : LORRIRIA.IMailMessage
{
    public List<string> Recipients { get; } = new List<string>();
    IEnumerable<string> LORRIRIA.IMailMessage.Recipients => Recipients;
    public string Subject { get; set; }
    public string Body { get; set; }
    public bool IsHtml { get; set; }
}
