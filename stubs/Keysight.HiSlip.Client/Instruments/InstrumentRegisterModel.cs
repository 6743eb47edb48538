// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
namespace Keysight.HiSlip.Client.Instruments
{
    /// <summary>A status register of an instrument, with the mask of its bits of interest</summary>
    public class InstrumentRegister
    {
        readonly string name;
        readonly int mask;

        InstrumentRegister(string name, int mask)
        {
            this.name = name;
            this.mask = mask;
        }

        public static InstrumentRegister CreateRegister(string name, int mask) => new InstrumentRegister(name, mask);
    }

    /// <summary>A child register that sums up into the masked bits of its parent</summary>
    public class InstrumentRegisterRelation
    {
        readonly string parent;
        readonly string child;
        readonly int mask;

        public InstrumentRegisterRelation(string parent, string child, int mask)
        {
            this.parent = parent;
            this.child = child;
            this.mask = mask;
        }
    }

    /// <summary>The registers of an instrument and how they relate</summary>
    public class InstrumentRegisterModel
    {
        readonly InstrumentRegister[] registers;
        readonly InstrumentRegisterRelation[] relations;

        public InstrumentRegisterModel(InstrumentRegister[] registers, InstrumentRegisterRelation[] relations)
        {
            this.registers = registers;
            this.relations = relations;
        }
    }
}
