/*
 * Sends outgoing messages; callers dispose it when they are done.
 */
using System;

internal interface IMessageSender : IDisposable
{
    void Send(OutgoingMessage message);
}
