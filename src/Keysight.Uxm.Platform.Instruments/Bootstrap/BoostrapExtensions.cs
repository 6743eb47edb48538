/*
 * Registers the instrument and monitor factories in a Unity container, then registers one
 * BoardInstrumentManager per board name. Each manager is registered under its board name with a
 * container-controlled lifetime, so resolving the same name returns the same manager along with
 * its device caches.
 */
using Keysight.HiSlip.Client.Instruments;
using Keysight.Uxm.Boards;
using Keysight.Uxm.Platform.Instruments.HiSlipInstrument;
using System;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace Keysight.Uxm.Platform.Instruments.Bootstrap
{
    /// <summary>Unity Container extensions</summary>
    public static class BoostrapExtensions
    {
        /// <summary>Registers the boards.</summary>
        /// <param name="container">The container.</param>
        /// <param name="boardNames">The board names.</param>
        public static void LoadInstrumentManager(this IUnityContainer container, string[] boardNames = null)
        {
            // The factories are registered first and unconditionally, so a call with null or no
            // board names still sets them up.
            container.AddInstrumentFactories();

            // regiter board level socket instrument
            if (boardNames != null)
            {
                foreach (var boardName in boardNames)
                    container.RegisterBoardInstrumentManager($"{boardName}");
            }
        }

        static void AddInstrumentFactories(this IUnityContainer container)
        {
            container.RegisterType<Func<string[], ISynchronizedInstrument>>(
                new InjectionFactory((c) => new Func<string[], ISynchronizedInstrument>((inputs) => HiSlipInstrumentFactory.CreateSyncInstrument(inputs[0], 4880, inputs[1]))));

            container.RegisterType<Func<string[], IInstrumentMonitor>>(
                new InjectionFactory((c) => new Func<string[], IInstrumentMonitor>((inputs) => HiSlipInstrumentFactory.CreateInstrumentMonitor(inputs[0], 4880, inputs[1]))));
        }

        static void RegisterBoardInstrumentManager(this IUnityContainer container, string boardName)
        {
            container.RegisterType<IBoardInstrumentManager, BoardInstrumentManager>(boardName, new ContainerControlledLifetimeManager(),
                          new InjectionConstructor(boardName, new ResolvedParameter(typeof(Func<string[], ISynchronizedInstrument>)), new ResolvedParameter(typeof(Func<string[], IInstrumentMonitor>))));
        }
    }
}
