using System;
using System.IO;
using Net4ToNet2Adapter;

namespace Example
{
    /// <summary>
    /// Fait la part de VEGA5 : crée CPSManagerAdapter, appelle DoCallCPSManagerMethod et affiche la réponse.
    /// Usage : Example.exe IdNat IdentifiantFacturation CodePorteur Lecteur [requête-ADRi.xml NumAgreReel NumAgreTest]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            ICPSManagerAdapter adapter = new CPSManagerAdapter();
            string requeteADR = args.Length > 4 ? File.ReadAllText(args[4]) : "";
            string numAgreReel = args.Length > 5 ? args[5] : "";
            string numAgreTest = args.Length > 6 ? args[6] : "";
            Console.WriteLine(adapter.DoCallCPSManagerMethod(args[0], args[0], args[1], args[2], 0, requeteADR, numAgreReel, numAgreTest, "", args[3]));
        }
    }
}
