// Bouchon (stand-in) de l'inspecteur de messages de TLSi_AssertionLibrary (GIE SESAM-Vitale) :
// il envoie la requête SOAP donnée dans RequestMessage, avec l'assertion PS de la carte dans son
// en-tête wsse:Security, et garde le texte de la réponse dans ResponseMessage.
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Xml;

namespace TLSi_AssertionLibrary
{
    public class AssertionMessageInspector : IEndpointBehavior, IClientMessageInspector
    {
        private const string wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private readonly AssertionFactory factory;

        public AssertionMessageInspector(AssertionFactory factory, bool avecSignatureVitale, bool ecrireTraces, string numAgreReel, string numAgreTest)
        {
            this.factory = factory;
        }

        public string RequestMessage { get; set; }

        public string ResponseMessage { get; set; }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            XmlDocument assertion = new XmlDocument();
            assertion.LoadXml(factory.AssertionPS.ToString());
            XmlDocument enveloppe = new XmlDocument();
            enveloppe.LoadXml(RequestMessage);
            XmlElement racine = enveloppe.DocumentElement;
            XmlElement entete = racine["Header", racine.NamespaceURI]
                ?? (XmlElement)racine.PrependChild(enveloppe.CreateElement(racine.Prefix, "Header", racine.NamespaceURI));
            XmlElement securite = entete["Security", wsse]
                ?? (XmlElement)entete.AppendChild(enveloppe.CreateElement("wsse", "Security", wsse));
            securite.AppendChild(enveloppe.ImportNode(assertion.DocumentElement, true));

            Message message = Message.CreateMessage(new XmlNodeReader(enveloppe), int.MaxValue, request.Version);
            message.Headers.To = request.Headers.To;
            request = message;
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            MessageBuffer copie = reply.CreateBufferedCopy(int.MaxValue);
            StringBuilder texte = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(texte, new XmlWriterSettings { OmitXmlDeclaration = true }))
                copie.CreateMessage().WriteMessage(writer);
            ResponseMessage = texte.ToString();
            reply = copie.CreateMessage();
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
