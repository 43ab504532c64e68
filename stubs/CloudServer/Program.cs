// Stands in for the cloud server (the mt4_api.aspx host), which can't be had: run
// `mono CloudServer.exe PORT EMAIL:PASSWORD...` and point the program's custom server setting at 127.0.0.1:PORT.
using System;

namespace CloudServer {
    public static class Program {
        public static void Main(string[] args) {
            using (var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8080)) {
                for (int i = 1; i < args.Length; i++) {
                    int c = args[i].IndexOf(':');
                    server.AddAccount(args[i].Substring(0, c), args[i].Substring(c + 1), 10);
                }
                Console.WriteLine("Cloud server stand-in on http://127.0.0.1:" + server.Port + "/ - Enter stops it");
                Console.ReadLine();
            }
        }
    }
}
