/*
 * Each test starts with a fresh card file, and TLSI_LECTEURS points at it so the stub library
 * reads it. Dispose removes that file, cnda.ini and the journal. Parallel runs are turned off for
 * the whole assembly. All test classes share this environment variable, the card file, and the
 * fixed paths of cnda.ini and the journal.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Net4ToNet2Adapter.Tests
{
    /// <summary>
    /// Les CPS des lecteurs (fichier TLSI_LECTEURS du bouchon) : une carte de test et une carte réelle
    /// </summary>
    public abstract class LecteursDeCartes : IDisposable
    {
        public const string Lecteurs = "lecteurs.txt";
        public const string CndaIni = @"c:\VEGA5\cnda.ini";
        protected const string Journal = @"C:\Vega5\__Net4ToNet2Adapterlog.txt";

        protected LecteursDeCartes()
        {
            // GetFullPath fixes the relative name to the current directory now. The stub then
            // opens the same file however it resolves paths.
            Environment.SetEnvironmentVariable("TLSI_LECTEURS", Path.GetFullPath(Lecteurs));
            // Each line reads lecteur;IdNat;Nom;SerialNumber;code;test flag. Card one is a test
            // card in Lecteur1 with code 2468. Card two is a real card in Lecteur2 with code 1357.
            File.WriteAllText(Lecteurs, "Lecteur1;899700000001;DOCTEUR TEST;0001;2468;1\nLecteur2;810000000002;DOCTEUR REEL;0002;1357;0\n");
        }

        public void Dispose()
        {
            File.Delete(Lecteurs);
            File.Delete(CndaIni);
            File.Delete(Journal);
        }

        public static string Appel(CPSManagerAdapter adapter, string pin, string lecteur = "Lecteur1", string idNat = "899700000001", string requete = "", string numAgreTest = "NPAI-TEST")
        {
            // idNat is passed in both of the first two positions, as example/Program.cs does. The
            // billing identifier IDFACT42 and the real approval number are fixed.
            return adapter.DoCallCPSManagerMethod(idNat, idNat, "IDFACT42", pin, 0, requete, "NPAI-REEL", numAgreTest, "0001", lecteur);
        }
    }

    public class CPSManagerAdapterTests : LecteursDeCartes
    {
        [Fact]
        public void LaCarteDuLecteurDonneSonAssertionPS()
        {
            string assertion = Appel(new CPSManagerAdapter(), "2468");
            Assert.StartsWith("<Assertion xmlns", assertion);
            Assert.Contains(">899700000001<", assertion);
            // The billing identifier is expected to appear in the assertion, so the adapter must
            // add it as a SAML attribute.
            Assert.Contains(">IDFACT42<", assertion);
            Assert.StartsWith("<Assertion xmlns", Appel(new CPSManagerAdapter(), "2468", requete: null));
        }

        [Fact]
        public void CodePorteurVideCarteAbsenteCodeFauxEtCarteChangeeDeLecteur()
        {
            CPSManagerAdapter adapter = new CPSManagerAdapter();
            // An empty or null code is expected to give this error string. An unknown IdNat or a
            // wrong code is expected to give an empty string.
            Assert.Equal("ERREUR_ASSERTIONPS", Appel(adapter, ""));
            Assert.Equal("ERREUR_ASSERTIONPS", Appel(adapter, null));
            Assert.Equal("", Appel(adapter, "2468", idNat: "899799999999"));
            Assert.Equal("", Appel(adapter, "1111"));
            // The card file is rewritten to move the card to Lecteur3. The stub re-reads the file
            // on each CpsList access. The same adapter instance is expected to find the card in
            // its new reader.
            File.WriteAllText(Lecteurs, "Lecteur3;899700000001;DOCTEUR TEST;0001;2468;1\n");
            Assert.StartsWith("<Assertion xmlns", Appel(adapter, "2468", "Lecteur3"));
        }

        [Fact]
        public void LeJournalDesTracesNeContientPasLeCodePorteur()
        {
            // With ADRTEST=1 in cnda.ini, the adapter is expected to write timing lines to the
            // journal, never the code porteur.
            File.WriteAllText(CndaIni, "[PARAM]\r\nADRTEST=1\r\n");
            Appel(new CPSManagerAdapter(), "2468");
            string journal = File.ReadAllText(Journal);
            Assert.Contains("DoCallCPSManagerMethod start", journal);
            Assert.Contains("cps.Factory.AssertionPS execution time", journal);
            Assert.DoesNotContain("2468", journal);
        }

        [Fact]
        public void LeDefautSoapDonneSonCodeEtLesCodesDeSonDetail()
        {
            // The fault has two detail elements: one with a code attribute and one without.
            string enveloppe = "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Body><s:Fault><s:Code><s:Value>s:Sender</s:Value></s:Code>"
                + "<s:Reason><s:Text xml:lang=\"fr\">Bénéficiaire inconnu</s:Text></s:Reason><s:Detail><erreur code=\"ADR_010\">NIR inconnu</erreur><info>Consulter la carte Vitale</info></s:Detail></s:Fault></s:Body></s:Envelope>";
            Message message = Message.CreateMessage(XmlReader.Create(new StringReader(enveloppe)), int.MaxValue, MessageVersion.Soap12);
            MessageFault defaut = MessageFault.CreateFault(message, int.MaxValue);
            string texte = CPSManagerAdapter.GetMessageFault(new FaultException(defaut));
            Assert.Contains("CODE NAME        : Sender", texte);
            // The expected format for each detail element is "name: code = value : text", with
            // entries joined by CRLF. The info element has no code attribute, so it gives "info:
            // : text" with an empty value.
            Assert.Contains("erreur: code = ADR_010 : NIR inconnu\r\ninfo:  : Consulter la carte Vitale", texte);
        }
    }
}
