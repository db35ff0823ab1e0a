// Stands in for the valve: starts the Modbus RTU slave on a pseudo-terminal for a run by hand.
using System;
using System.Threading;

namespace ValveStandIn
{
    public static class Program
    {
        /// <summary>
        /// Usage: ValveStandIn [slave address [RPU address]]. The RPU's address is 2 unless given; 0
        /// means no RPU on the line. Prints the port name and runs until Enter or Ctrl-C.
        /// </summary>
        public static int Main(string[] args)
        {
            var slaveAddress = args.Length > 0 ? byte.Parse(args[0]) : (byte) 1;
            var rpuAddress = args.Length > 1 ? byte.Parse(args[1]) : (byte) 2;
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (var valve = new Valve(slaveAddress) { RpuAddress = rpuAddress })
            {
                Console.WriteLine(valve.PortName);
                Console.Out.Flush();
                var enter = new Thread(() =>
                {
                    // With no console input (end of input at once) only Ctrl-C ends the run.
                    if (Console.ReadLine() != null)
                    {
                        stop.Set();
                    }
                });
                enter.IsBackground = true;
                enter.Start();
                stop.WaitOne();
            }
            return 0;
        }
    }
}
