/*
 * Runs the AdrServer stub as a class fixture on port 48443 and drives CPSManagerAdapter against
 * it. Before each adapter is built, cnda.ini is rewritten with ADRURL and ADRURLQUALIF. Each
 * points either at the running server or at port 48444, where nothing listens. The tests expect a
 * test card to use ADRURLQUALIF and a real card to use ADRURL. They also expect an unreachable
 * server or a refused code to give the maintenance message. An empty or null test approval number
 * should give back the assertion instead of a response.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Net4ToNet2Adapter.Tests
{
    /// <summary>
    /// Démarre le bouchon stubs/AdrServer (construit par la solution) sur https://localhost:48443
    /// </summary>
    public class ServeurAdr : IDisposable
    {
        /// <summary>
        /// The base directory is
        /// tests/Net4ToNet2Adapter.Tests/bin/&lt;configuration&gt;/&lt;framework&gt;/. The five
        /// ".." steps climb framework, configuration, bin, the project and tests, which lands on
        /// the solution root.
        /// </summary>
        public static readonly string Racine = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        private readonly Process serveur;

        public ServeurAdr()
        {
            // This is the name of the directory above the framework folder, such as Debug. The
            // stub server is therefore launched from the build output of the same configuration as
            // the tests.
            string configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            serveur = Process.Start(new ProcessStartInfo("dotnet", string.Format("stubs/AdrServer/bin/{0}/net10.0/AdrServer.dll 48443 .certs/cert.pem .certs/key.pem stubs/AdrServer/beneficiaires.txt", configuration))
            {
                WorkingDirectory = Racine,
                UseShellExecute = false
            });
            // This polls until a TCP connection succeeds: at most 121 tries, 500 ms apart, so
            // about a minute. The exception filter stops catching once the count reaches 120 or
            // the server process has exited. The SocketException then escapes and the fixture
            // fails.
            for (int essai = 0; ; essai++)
            {
                try
                {
                    using (new TcpClient("localhost", 48443))
                        return;
                }
                catch (SocketException) when (essai < 120 && !serveur.HasExited)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public void Dispose()
        {
            // The stub serves until its process is killed. This is the only place it stops.
            serveur.Kill();
        }
    }

    public class ADRiTests : LecteursDeCartes, IClassFixture<ServeurAdr>
    {
        private const string Serveur = "https://localhost:48443/lps";
        /// <summary>
        /// Nothing listens on this port, so a URL set to it stands for an unreachable ADRi server.
        /// </summary>
        private const string SansServeur = "https://localhost:48444/lps";
        private const string EnMaintenance = "Le serveur ADRi est en maintenance. Merci de réessayer ultérieurement.";
        private readonly string requete = File.ReadAllText(Path.Combine(ServeurAdr.Racine, "example/adr-request.xml"));

        private static CPSManagerAdapter Adapter(string adrUrl, string adrUrlQualif)
        {
            // The file must be written before the adapter is constructed. The tests expect the
            // adapter to take ADRURL and ADRURLQUALIF from this [PARAM] section. The base class's
            // Dispose deletes the file after each test.
            File.WriteAllText(CndaIni, string.Format("[PARAM]\r\nADRURL={0}\r\nADRURLQUALIF={1}\r\n", adrUrl, adrUrlQualif));
            return new CPSManagerAdapter();
        }

        [Fact]
        public void UneCarteDeTestObtientLesDroitsDuPatientDuServeurDeQualification()
        {
            string reponse = Appel(Adapter(SansServeur, Serveur), "2468", requete: requete);
            Assert.Contains("<Prenom>Lucien</Prenom>", reponse);
            // Swapping the NIR in the request changes which beneficiary line the stub looks up.
            // This assertion only checks that a Reponse element came back.
            Assert.Contains("<Reponse xmlns=\"urn:ir:se_info_adr\"", Appel(Adapter(SansServeur, Serveur), "2468", requete: requete.Replace("185077512345612", "178016912345623")));
        }

        [Fact]
        public void CarteReelleServeurAbsentCodeFauxEtSansNumeroAgrementDeTest()
        {
            CPSManagerAdapter adapter = Adapter(Serveur, SansServeur);
            Assert.Contains("<Prenom>Lucien</Prenom>", Appel(adapter, "1357", "Lecteur2", "810000000002", requete));
            // Lecteur1 holds the test card, which is expected to go to ADRURLQUALIF. Here that URL
            // points at the dead port, hence the maintenance message.
            Assert.Equal(EnMaintenance, Appel(adapter, "2468", requete: requete));
            adapter = Adapter(SansServeur, Serveur);
            // A wrong code porteur on the test card is expected to give the same maintenance text,
            // even though the server is reachable.
            Assert.Equal(EnMaintenance, Appel(adapter, "1111", requete: requete));
            Assert.StartsWith("<Assertion xmlns", Appel(adapter, "2468", requete: requete, numAgreTest: ""));
            Assert.StartsWith("<Assertion xmlns", Appel(adapter, "2468", requete: requete, numAgreTest: null));
        }
    }
}
