// Stand-in backend (see Server.cs): started by hand. Arguments: --port N (default 5080), --data FILE
// (default data.json beside the program). Runs until Enter is pressed or the process is stopped.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string dataFile = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    dataFile = args[i + 1];
                }
                else
                {
                    Console.Error.WriteLine("Usage: Server [--port N] [--data FILE]");
                    return 2;
                }
            }

            using (Server server = Server.Start(port, dataFile))
            {
                Console.WriteLine("Stand-in backend on " + server.BaseUrl);
                Console.WriteLine("UNITY_HOST_MAP=\"" + server.HostMap + "\"");
                if (Console.IsInputRedirected)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
                Console.ReadLine();
            }
            return 0;
        }
    }
}
