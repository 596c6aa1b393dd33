// The start: boots the app (Host.Boot) on the Android phone that the app's users run it on (Host.Phone), and runs
// frames through the engine stand-in at the app's frame rate until it quits. Typed lines are the device
// (see Host.Command), read between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Frontpage.Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();

            Host.Phone();
            Host.Boot();
            Stopwatch clock = Stopwatch.StartNew();
            bool quit = false;
            while (!StandIn.QuitRequested)
            {
                string line;
                while (!quit && lines.TryDequeue(out line))
                {
                    quit = !Host.Command(line);
                }
                if (quit)
                {
                    StandIn.SendApplicationQuit();
                    break;
                }
                StandIn.RunFrame();
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                int wait = (int)(1000 / rate - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
                clock.Restart();
            }
            // As Unity quits: every object is destroyed, so their OnDestroy runs.
            StandIn.Reset();
            return 0;
        }
    }
}
