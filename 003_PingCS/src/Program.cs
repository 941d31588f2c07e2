/*
 * Sends one ICMP echo request to the host name or address given as the first command-line
 * argument, then prints whether it answered, the reply status, or why sending failed.
 */
using System;
using System.Text;
using System.Net.NetworkInformation;
using System.Net.Sockets;
namespace PingCS
{
    class Program
    {
        static void Main(string[] args)
        {
            // Without an argument, args[0] below would throw, so the program stops here.
            if(args.Length == 0)
            {
                Console.WriteLine("Ping needs a host or IP Address");
                return;
            }
            Ping myPing = new Ping();
            PingOptions options = new PingOptions();
            // The 32-byte ASCII payload must travel unfragmented, so a path that would need to
            // split it yields a non-success status.
            options.DontFragment = true;
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Send takes milliseconds, so a reply slower than 120 ms counts as a timeout.
            int timeout = 120;
            try
            {
                PingReply reply = myPing.Send(args[0], timeout, buffer, options);
                if (reply.Status == IPStatus.Success)
                {
                    // Address is the replying address, so a host name is shown next to its
                    // resolved IP.
                    Console.WriteLine("Host is alive: {0} - {1}", args[0], reply.Address.ToString());
                }
                else
                {
                    Console.WriteLine("{0} - {1}", args[0], reply.Status.ToString());
                }
            }
            catch(PingException ex)
            {
                // Send throws PingException with a HostNotFound SocketException inside when the host
                // name cannot be resolved; any other cause is printed as it is.
                Console.WriteLine("{0} - {1}", args[0], ex.InnerException is SocketException { SocketErrorCode: SocketError.HostNotFound } ? "No such host is known" : (ex.InnerException ?? ex).Message);
            }
        }
    }
}
