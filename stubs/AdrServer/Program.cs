// Bouchon (stand-in) du service web ADRi de l'Assurance Maladie (droits d'un patient, https, SOAP 1.2),
// qui ne peut être joint ici. Il sert https sur localhost :
//   AdrServer <port> <certificat.pem> <clé.pem> <beneficiaires.txt>
// Pour chaque POST : une requête sans assertion SAML 2.0 dans son en-tête wsse:Security reçoit un défaut SOAP 1.2 ;
// sinon le NIR de la Requete (urn:ir:se_req_adr) est cherché dans le fichier des bénéficiaires
// (NIR;Nom;Prenom;DateNaissance;Droits) : connu, la Reponse (urn:ir:se_info_adr) porte son BeneficiaireDeSoins
// (une ligne qui ne donne que le NIR : Reponse sans BeneficiaireDeSoins) ;
// inconnu, un défaut SOAP 1.2 dont le détail porte un code.
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

XNamespace soap = "http://www.w3.org/2003/05/soap-envelope";
XNamespace wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
XNamespace saml = "urn:oasis:names:tc:SAML:2.0:assertion";
XNamespace req = "urn:ir:se_req_adr";
XNamespace rep = "urn:ir:se_info_adr";

Dictionary<string, string[]> beneficiaires = File.ReadAllLines(args[3])
    .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split(';')).ToDictionary(c => c[0]);

WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
builder.WebHost.ConfigureKestrel(k => k.ListenLocalhost(int.Parse(args[0]),
    o => o.UseHttps(X509Certificate2.CreateFromPemFile(args[1], args[2]))));
WebApplication app = builder.Build();

app.MapPost("/{**chemin}", async (HttpContext contexte) =>
{
    XDocument requete = await XDocument.LoadAsync(contexte.Request.Body, LoadOptions.None, contexte.RequestAborted);
    bool avecAssertion = requete.Descendants(soap + "Header").Elements(wsse + "Security").Elements(saml + "Assertion").Any();
    string nir = requete.Descendants(soap + "Body").Elements(req + "Requete").Descendants(req + "Nir").FirstOrDefault()?.Value.Trim() ?? "";
    XElement corps;
    if (!avecAssertion)
        corps = Defaut("ADR_ASSERTION", "Assertion PS absente de l'en-tête wsse:Security");
    else if (!beneficiaires.TryGetValue(nir, out string[] b))
        corps = Defaut("ADR_NIR_INCONNU", "Bénéficiaire inconnu pour le NIR " + nir);
    else
        corps = new XElement(rep + "Reponse", b.Length == 1 ? null : new XElement(rep + "BeneficiaireDeSoins",
            new XElement(rep + "Nir", b[0]), new XElement(rep + "Nom", b[1]), new XElement(rep + "Prenom", b[2]),
            new XElement(rep + "DateNaissance", b[3]), new XElement(rep + "Droits", b[4])));

    contexte.Response.StatusCode = corps.Name == soap + "Fault" ? 500 : 200;
    contexte.Response.ContentType = "application/soap+xml; charset=utf-8";
    await contexte.Response.WriteAsync(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
        new XElement(soap + "Body", corps)).ToString(SaveOptions.DisableFormatting));
});
app.Run();

XElement Defaut(string code, string texte) => new XElement(soap + "Fault",
    new XElement(soap + "Code", new XElement(soap + "Value", "soap:Sender")),
    new XElement(soap + "Reason", new XElement(soap + "Text", new XAttribute(XNamespace.Xml + "lang", "fr"), texte)),
    new XElement(soap + "Detail", new XElement(rep + "Erreur", new XAttribute("code", code), texte)));
