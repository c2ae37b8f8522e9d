// Stand-in for the FDT 2.0 common components (Fdt.Dtm.DataAccess): the two enums of a parameter transformer's outs.
namespace Fdt.Dtm.DataAccess
{
    public enum ModificationInDtm
    {
    }

    public enum ModificationInDevice
    {
    }
}
