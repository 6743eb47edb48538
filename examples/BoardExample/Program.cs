/*
 * Sends SCPI from the command line to one device of a board, the first argument naming the board
 * and the second the device. It prints the identification, then runs each later argument as a
 * query (printing the answer) when it ends in "?" and as a command otherwise. It ends by printing
 * the OPER and QUES conditions and resetting the device.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Keysight.Uxm.Boards;
using Keysight.Uxm.Platform.Boards;
using Keysight.Uxm.Platform.Instruments.Bootstrap;
using Unity;

namespace BoardExample
{
    /// <summary>
    /// Drives one device of a board: dotnet run --project examples/BoardExample -- board device [SCPI ...]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Added before anything else because TraceManager.Create copies Trace.Listeners only
            // when it makes a source, so sources made earlier would not write to the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            using (var container = new UnityContainer())
            {
                container.LoadInstrumentManager(new[] { args[0] });
                var accessor = new InstrumentAccessor(args[1], container.Resolve<IBoardInstrumentManager>(args[0]));
                var instrument = new InstrumentBase(accessor);
                Console.WriteLine(instrument.GetIDN());

                foreach (var scpi in args.Skip(2))
                {
                    if (scpi.EndsWith("?"))
                        Console.WriteLine(accessor.Query(scpi));
                    else
                        accessor.Command(scpi);
                }

                Console.WriteLine($"OPER condition {instrument.StatusOperCond}, QUES condition {instrument.StatusQuesCond}");
                instrument.Reset();
            }
        }
    }
}
