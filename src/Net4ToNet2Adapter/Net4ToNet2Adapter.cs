using System;
using System.Runtime.InteropServices;

namespace Net4ToNet2Adapter
{
    /// <summary>
    /// The GUID identifies this dual COM interface to its clients, so changing it or reordering
    /// members breaks them.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("E36BBF07-591E-4959-97AE-D439CBA392FB")]
    public interface ICPSManagerAdapter
    {
        /// <summary>
        /// Parameter order and types make up the COM signature, so keep them unchanged.
        /// </summary>
        string DoCallCPSManagerMethod(
            string sPSIDNatCPS, //Numéro national de traitement
            string sAssertPSNat, //Numéro national RPPS ou FINESS du PS ou établissement (numéro national) (le même que sPSIDNatCPS sous WinDEV)
            string sAssertPSIDFact, //Numéro interne du PS ou établissement (numéro de facturant) (vide sous WinDev)
            string sUserPin,
            UInt64 SlotID, //Slot ID
            string ADR_Request, //XML NIR pour ADRi serialisé
            string NumAgreReel, //NPAI
            string NumAgreTest, //NPAI
            string NumSerieCPx, //NSCC
            string CPxRessource
            );
    }
}
