/*
 * Checks how GestionnaireConfiguration reads WCF bindings and client endpoint addresses from the
 * .config file beside a dll path. By default it uses the delivered file. An unknown name, a
 * missing file or a binding of another kind is expected to give a BasicHttpBinding. An unknown
 * endpoint name is expected to give a fixed default address.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Xunit;

namespace Net4ToNet2Adapter.Tests
{
    public class GestionnaireConfigurationTests
    {
        [Fact]
        public void LaBindingADRPortBindingDuFichierLivreEstEnHttps()
        {
            // The delivered configuration is expected to define ADRPortBinding as a custom binding
            // whose transport is https.
            CustomBinding binding = Assert.IsType<CustomBinding>(new GestionnaireConfiguration()._fgch_GetBinding("ADRPortBinding"));
            Assert.NotNull(binding.Elements.Find<HttpsTransportBindingElement>());
        }

        [Fact]
        public void BindingParDefautPourUnNomInconnuOuSansFichier()
        {
            Assert.IsType<BasicHttpBinding>(new GestionnaireConfiguration()._fgch_GetBinding("Inconnue"));
            // No file sits beside a missing dll, so even the known name falls back to the default
            // binding.
            Assert.IsType<BasicHttpBinding>(new GestionnaireConfiguration(Path.GetFullPath("absent.dll"))._fgch_GetBinding("ADRPortBinding"));
            string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.dll");
            // The dll is empty, so only the .config file beside it is read.
            File.WriteAllText(dll, "");
            File.WriteAllText(dll + ".config", "<configuration><system.serviceModel><bindings><webHttpBinding><binding name=\"ADRPortBinding\" />"
                + "</webHttpBinding></bindings></system.serviceModel></configuration>");
            // The name matches, but it is declared under webHttpBinding. The test expects such a
            // binding to be ignored and the default returned.
            Assert.IsType<BasicHttpBinding>(new GestionnaireConfiguration(dll)._fgch_GetBinding("ADRPortBinding"));
        }

        [Fact]
        public void AdresseDuPointDeTerminaisonNommeOuParDefaut()
        {
            string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "client.dll");
            File.WriteAllText(dll, "");
            File.WriteAllText(dll + ".config", "<configuration><system.serviceModel><client><endpoint name=\"ADRPort\" address=\"https://localhost:48443/lps\""
                + " binding=\"customBinding\" contract=\"ServiceADRi.ADRServicePortType\" /></client></system.serviceModel></configuration>");
            GestionnaireConfiguration gest = new GestionnaireConfiguration(dll);
            Assert.Equal("https://localhost:48443/lps", gest._fgch_GetEndpointAddress("ADRPort").Uri.ToString());
            // No endpoint named Autre exists in this file, so the fixed default address is
            // expected.
            Assert.Equal("http://localhost:63145/SitePaiementEnLigne/Synchro.asmx", gest._fgch_GetEndpointAddress("Autre").Uri.ToString());
        }
    }
}
