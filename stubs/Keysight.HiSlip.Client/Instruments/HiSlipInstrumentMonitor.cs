// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
namespace Keysight.HiSlip.Client.Instruments
{
    /// <summary>A status monitor over its own HiSLIP session and a register model</summary>
    public class HiSlipInstrumentMonitor : IInstrumentMonitor
    {
        readonly HiSlipDriverSlim driver;
        readonly InstrumentRegisterModel model;

        public HiSlipInstrumentMonitor(HiSlipDriverSlim driver, InstrumentRegisterModel model)
        {
            this.driver = driver;
            this.model = model;
        }

        public void Dispose() => this.driver.Close();
    }
}
