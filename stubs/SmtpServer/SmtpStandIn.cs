// Stand-in for a mail server (a host): a plain SMTP receiver on 127.0.0.1 at the given port (the program's
// SMTPPort setting). One SMTP conversation per connection; received messages are kept in Messages and, when a
// folder is given, written there as .eml files. No TLS and no authentication (the program's SSL option must be off).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpServer
{
    /// <summary>A message the stand-in received.</summary>
    public sealed class ReceivedMessage
    {
        internal ReceivedMessage(string from, IList<string> recipients, string data)
        {
            From = from;
            Recipients = recipients;
            Data = data;
            int split = data.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            string headerText = split < 0 ? data : data.Substring(0, split);
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in headerText.Replace("\r\n ", " ").Replace("\r\n\t", " ").Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && !Headers.ContainsKey(line.Substring(0, colon)))
                    Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            Subject = Headers.TryGetValue("Subject", out var subject) ? DecodeWords(subject) : string.Empty;
            string body = split < 0 ? string.Empty : data.Substring(split + 4);
            Headers.TryGetValue("Content-Transfer-Encoding", out var encoding);
            Body = DecodeBody(body, encoding ?? string.Empty);
        }

        /// <summary>The envelope sender (MAIL FROM).</summary>
        public string From { get; }

        /// <summary>The envelope recipients (RCPT TO).</summary>
        public IList<string> Recipients { get; }

        /// <summary>The message as sent after DATA (headers and body).</summary>
        public string Data { get; }

        public IDictionary<string, string> Headers { get; }

        /// <summary>The subject, encoded words decoded.</summary>
        public string Subject { get; }

        /// <summary>The body, base64 or quoted-printable decoded.</summary>
        public string Body { get; }

        private static string DecodeWords(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=\s*", m =>
            {
                var charset = Encoding.GetEncoding(m.Groups[1].Value);
                return m.Groups[2].Value.ToUpperInvariant() == "B"
                    ? charset.GetString(Convert.FromBase64String(m.Groups[3].Value))
                    : DecodeQuotedPrintable(m.Groups[3].Value.Replace('_', ' '), charset);
            });
        }

        private static string DecodeBody(string body, string encoding)
        {
            if (encoding.Equals("base64", StringComparison.OrdinalIgnoreCase))
                return Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", string.Empty)));
            if (encoding.Equals("quoted-printable", StringComparison.OrdinalIgnoreCase))
                return DecodeQuotedPrintable(body.Replace("=\r\n", string.Empty), Encoding.UTF8);
            return body;
        }

        private static string DecodeQuotedPrintable(string text, Encoding charset)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.AddRange(charset.GetBytes(text[i].ToString()));
            }
            return charset.GetString(bytes.ToArray());
        }
    }

    /// <summary>Receives mail on 127.0.0.1:port until disposed.</summary>
    public sealed class SmtpStandIn : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string folder;
        private readonly List<ReceivedMessage> messages = new List<ReceivedMessage>();

        public SmtpStandIn(int port, string folder = null)
        {
            this.folder = folder;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>The port listened on (the one asked for, or a free one when 0 was given).</summary>
        public int Port { get; }

        public IList<ReceivedMessage> Messages
        {
            get { lock (messages) return messages.ToArray(); }
        }

        /// <summary>Waits until at least <paramref name="count"/> messages have arrived or the time is up.</summary>
        public bool WaitForMessages(int count, TimeSpan timeout)
        {
            lock (messages)
            {
                var end = DateTime.UtcNow + timeout;
                while (messages.Count < count)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(messages, left))
                        return messages.Count >= count;
                }
                return true;
            }
        }

        public void Dispose() => listener.Stop();

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Converse(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Converse(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                string from = null;
                var recipients = new List<string>();
                writer.WriteLine("220 localhost SMTP stand-in ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Commands are recognised by their first four letters only, and their
                    // arguments are never checked. So "MAILX" is handled as MAIL, and a MAIL line
                    // without "FROM:" is accepted, where an RFC 5321 server answers 501 to bad
                    // syntax.
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (command)
                    {
                        case "HELO":
                            writer.WriteLine("250 localhost");
                            break;
                        case "EHLO":
                            writer.WriteLine("250-localhost");
                            writer.WriteLine("250 8BITMIME");
                            break;
                        case "MAIL":
                            // A second MAIL during a transaction silently starts a new one and
                            // drops the recipients gathered so far; RFC 5321 lets MAIL be given
                            // only when no transaction is in progress.
                            from = Address(line);
                            recipients.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "RCPT":
                            if (from == null)
                            {
                                writer.WriteLine("503 MAIL first");
                                break;
                            }
                            recipients.Add(Address(line));
                            writer.WriteLine("250 OK");
                            break;
                        case "DATA":
                            if (recipients.Count == 0)
                            {
                                writer.WriteLine("503 RCPT first");
                                break;
                            }
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.Append(line.StartsWith("..", StringComparison.Ordinal) ? line.Substring(1) : line).Append("\r\n");
                            Store(new ReceivedMessage(from, recipients.ToArray(), data.ToString()));
                            from = null;
                            recipients.Clear();
                            writer.WriteLine("250 OK queued");
                            break;
                        case "RSET":
                            from = null;
                            recipients.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 Bye");
                            return;
                        default:
                            writer.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        private static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        private void Store(ReceivedMessage message)
        {
            lock (messages)
            {
                messages.Add(message);
                if (folder != null)
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff") + "-" + messages.Count + ".eml"), message.Data);
                }
                Monitor.PulseAll(messages);
            }
        }
    }

    /// <summary>Runs the stand-in: SmtpServer [port (25)] [folder for .eml files].</summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 25;
            using (var server = new SmtpStandIn(port, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("SMTP stand-in listening on 127.0.0.1:{0}; Enter stops it.", server.Port);
                Console.ReadLine();
            }
        }
    }
}
