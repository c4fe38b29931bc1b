// Stands in for the wallet server: starts the WalletServer (see WalletServer.cs for what it serves)
// on http://localhost:<port>/, the port taken from the first argument, else WALLET_SERVER_PORT,
// else 5080, and serves until the process is stopped.
using System;
using System.Threading;

namespace LocalServers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WALLET_SERVER_PORT") ?? "5080";
            var server = new WalletServer();
            server.Start($"http://localhost:{port}/");
            Console.WriteLine($"Wallet server listening on http://localhost:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
