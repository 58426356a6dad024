/*
 * Turns a smart-card lookup into either a signed PS assertion or a direct ADRi web-service call,
 * and exposes this to COM callers. The constructor reads trace and URL settings from an ini file
 * and sets the static reader list on AssertionFactory. DoCallCPSManagerMethod then finds the card
 * by its national number in a list cached across calls, refreshing the list once when the card is
 * missing or has moved to another reader. It loads the PIN and SAML attributes onto the card's
 * factory, then either hands them to ADRDirectCall or asks the factory for the assertion. The
 * failures it catches come back as an empty string, CONST_ASSERT_ERROR or the maintenance text
 * instead of as exceptions.
 */
using Net4ToNet2Adapter.ServiceADRi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Xml;
using System.Xml.Serialization;
using TLSi_AssertionLibrary;
using EpsiTools.Configuration;
using System.IO;
using System.Diagnostics;


namespace Net4ToNet2Adapter
{
    /// <summary>
    /// ClassInterfaceType.None with a default interface means COM clients see only the
    /// ICPSManagerAdapter members, and the fixed Guid keeps the registered class identity the same
    /// across builds.
    /// </summary>
    [ComVisible(true)]
    [Guid("81FCB45B-26A2-48C8-9695-28D6FDE8C4E1")]
    [ComDefaultInterface(typeof(ICPSManagerAdapter)), ClassInterface(ClassInterfaceType.None)]
    public class CPSManagerAdapter : ICPSManagerAdapter
    {
        private const string CONST_ASSERT_ERROR = "ERREUR_ASSERTIONPS";
        private const string CONST_ASSERT_OK = "ASSERTIONPS_OK";
        /// <summary>
        /// Prefix that a factory assertion must start with; any other text makes
        /// DoCallCPSManagerMethod return CONST_ASSERT_ERROR instead.
        /// </summary>
        private const string CONST_BEFIN_OF_ASSERTPS = "<Assertion xmlns";
        /// <summary>
        /// Endpoint used when the card reports TestCPx; the constructor replaces it with the
        /// ADRURLQUALIF ini value when that value is not empty.
        /// </summary>
        private readonly string CONST_SERVER_URL_DEBUG = "https://qualiflps.services-ps.ameli.fr/lps";
        /// <summary>
        /// Endpoint for non-test cards; the constructor replaces it with the ADRURL ini value when
        /// that value is not empty.
        /// </summary>
        private readonly string CONST_SERVER_URL = "https://services-ps.ameli.fr/lps";
        /// <summary>
        /// Returned by ADRDirectCall for an AssertionException, or for any exception during the
        /// service call that is not a SOAP fault.
        /// </summary>
        private const string CONST_ADRSERVEROFFLINE = "Le serveur ADRi est en maintenance. Merci de réessayer ultérieurement.";


        private readonly Logger _logger;
        /// <summary>
        /// Card list cached between calls so that later calls skip re-reading the readers. It is
        /// null until the first DoCallCPSManagerMethod, which rebuilds it only when the wanted card
        /// is missing or sits in another reader.
        /// </summary>
        private List<Cps> listeCps;

        /// <summary>
        /// True only when the ini key ADRTEST is exactly "1"; it turns on file tracing in the
        /// Logger and is also passed to the message inspector.
        /// </summary>
        private readonly bool bwritetracefiles;
        /// <summary>
        /// Overwritten from the arguments on every DoCallCPSManagerMethod call; ADRDirectCall
        /// passes them, with numagretest, to the inspector, and a blank value skips the ADR path
        /// entirely.
        /// </summary>
        public string numagrereel;
        public string numagretest;

        public CPSManagerAdapter()
        {
            Stopwatch watch = new Stopwatch();
            bwritetracefiles = Ini.Read("PARAM", "ADRTEST", @"c:\VEGA5\cnda.ini") == "1";
            string adrurl = Ini.Read("PARAM", "ADRURL", @"c:\VEGA5\cnda.ini"), adrurlqualif = Ini.Read("PARAM", "ADRURLQUALIF", @"c:\VEGA5\cnda.ini");
            // Only an empty string keeps the built-in URL; any other value returned by Ini.Read,
            // whitespace included, replaces it.
            if (adrurl != "") CONST_SERVER_URL = adrurl;
            if (adrurlqualif != "") CONST_SERVER_URL_DEBUG = adrurlqualif;
            _logger = new Logger(bwritetracefiles);
            _logger.Log("AssertionFactory.LecteursGalss = in CPSManagerAdapter constructor");
            watch.Reset();
            watch.Start();
            // LecteursGalss is set through the AssertionFactory type, so the value is shared by
            // every instance and is reassigned each time an adapter is constructed.
            AssertionFactory.LecteursGalss = new string[] { "Vitale" };// on donne ce nom car aucun impact à vega5; ce sont des ID de lecteurs CPS
            watch.Stop();
            _logger.Log("AssertionFactory.LecteursGalss = execution time :" + watch.ElapsedMilliseconds.ToString());
        }

        #region PUBLIC METHODS

        /// <summary>
        /// Formats a SOAP fault as text: a namespace line, a code-name line, the message block,
        /// then one "name: value" line per element of the fault detail. For a detail element
        /// &lt;erreur code="12"&gt;refus&lt;/erreur&gt; the added line is "erreur: code = 12 :
        /// refus"; an element with no attributes gives "erreur:  : refus".
        /// </summary>
        public static string GetMessageFault(FaultException faultException)
        {
            string returnValue = null;
            MessageFault faultMessageDetail = faultException.CreateMessageFault();

            string exceptionMessage = "EXCEPTION MESSAGE:\r\n" + faultException.Message + "\r\n";
            string namespaceElement = "CODE NAMESPACE   : " + faultException.Code.Namespace;
            string codeElement = "CODE NAME        : " + faultException.Code.Name;

            Dictionary<string, string> faultMessageDetailInfo = new Dictionary<string, string>();
            if (faultMessageDetail.HasDetail)
            {
                using (XmlDictionaryReader vReader = faultMessageDetail.GetReaderAtDetailContents())
                {
                    // ReadElementString consumes a whole element and moves past it, and
                    // ReadEndElement consumes closing tags, so every pass advances the reader
                    // until EOF.
                    while (!vReader.EOF)
                    {
                        if (vReader.NodeType != XmlNodeType.EndElement)
                        {
                            string name = vReader.LocalName;
                            string code = "";
                            // Only the attribute named code is read; an element whose attributes
                            // lack it yields "code = " with nothing after.
                            if (vReader.AttributeCount > 0)
                            {
                                code = "code = " + vReader.GetAttribute("code");
                            }
                            string value = code + " : " + vReader.ReadElementString();
                            // Entries are keyed by local name, so two detail elements with the
                            // same name make Add throw ArgumentException out of this method.
                            faultMessageDetailInfo.Add(name, value);
                        }
                        else
                        {
                            vReader.ReadEndElement();
                        }
                    }
                }
            }

            returnValue = namespaceElement + "\r\n" + codeElement + "\r\n" + exceptionMessage + "\r\n";

            foreach (KeyValuePair<string, string> keyValue in faultMessageDetailInfo)
            {
                returnValue += keyValue.Key + ": " + keyValue.Value + "\r\n";
            }

            return returnValue;
        }

        /// <param name="sPSIDNatCPS">
        /// Identifiant national de la CPS. Il recherche la CPS dont le numéro national interne est égal à cette valeur
        /// </param>
        /// <param name="sAssertPSNat">
        /// Numéro d'identification national inter-régimes du professionnel de santé : INPP (numéro identique à l'IdNat de la CPS)
        /// </param>
        /// <param name="sAssertPSIDFact">
        /// Identifiant de facturation récupéré auprès du GDSUER
        /// </param>
        /// <param name="sUserPin">
        /// Code confidentiel de la CPS
        /// </param>
        /// <param name="SlotID">
        /// Non traité
        /// </param>
        /// <returns>
        /// Assertion PS 
        /// </returns>
        /// <exception cref="System.Exception">
        /// Une exception standard peut provenir d'une erreur dans le deserialiseur 
        /// ou bien d'une erreur lors de l'appel du web service remontée en tant que FaultException
        /// </exception>


        public string DoCallCPSManagerMethod(string sPSIDNatCPS, string sAssertPSNat, string sAssertPSIDFact, string sUserPin, ulong SlotID, string ADR_Request, string NumAgreReel, string NumAgreTest, string NumSerieCPx, string CPxRessource)
        {
            // Returns "" when reading the card list fails, no card matches or a wrapped call
            // throws. Returns the ADRi response text when an ADR request and both agreement
            // numbers are given. Otherwise returns the factory assertion, or CONST_ASSERT_ERROR
            // when the PIN is blank or the assertion lacks the expected prefix.
            Cps psCPSToUse = null;
            Stopwatch watch = new Stopwatch();
            string ADRi_Response = "";
            numagrereel = NumAgreReel;
            numagretest = NumAgreTest;

            _logger.Log("DoCallCPSManagerMethod start");
            // The PIN argument is written to the trace only as a fixed mask, never as its value.
            _logger.Log(string.Format("DoCallCPSManagerMethod params sPSIDNatCPS :{0}, sAssertPSNat :{1}, sAssertPSIDFact :{2}, sUserPin :{3}, SlotID :{4}, NumAgreReel :{5}, NumAgreTest :{6}, NumSerieCPx :{7}",
                            sPSIDNatCPS, sAssertPSNat, sAssertPSIDFact, "****", SlotID.ToString(), NumAgreReel, NumAgreTest, NumSerieCPx));
            _logger.Log(string.Format("DoCallCPSManagerMethod params ADR_Request :{0}", ADR_Request));
            _logger.Log(String.Format("TLSI_AssertionLibrary = {0}", AssertionFactory.Version));
            _logger.Log(string.Format("AssertionFactory.CpsList"));

            try
            {
                // On the first call the card list is read from the factory and cached; in every
                // branch the card is matched with sAssertPSNat, not sPSIDNatCPS.
                if (listeCps is null)
                {
                    watch.Start();
                    listeCps = AssertionFactory.CpsList;
                    watch.Stop();
                    _logger.Log("First load of AssertionFactory.CpsList execution time :" + watch.ElapsedMilliseconds.ToString());
                    psCPSToUse = FoundCpsInList(sAssertPSNat, listeCps);
                }
                else //Il existe une liste mise en cache des CPS,
                {
                    // on la réutilise pour ne pas avoir à refaire appel aux PaceEnCours et aux lectures des lecteurs PCSC
                    psCPSToUse = FoundCpsInList(sAssertPSNat, listeCps);
                    // A cached card counts only if it is still in the reader named by
                    // CPxRessource. Example: the card was cached in reader A and the caller passes
                    // reader B, so psCPSToUse becomes null and the list is refreshed below.
                    if (psCPSToUse != null && psCPSToUse.Lecteur != CPxRessource) // cas où le lecteur de la carte correspondant au numéro sPSIDNatCPS a changé
                    {
                        _logger.Log(String.Format("\nCPS Trouvée : {0}, Lecteur : {1} différent de CPxRessource : {2}", psCPSToUse.Nom, psCPSToUse.Lecteur, CPxRessource));
                        psCPSToUse = null;
                    }
                    if (psCPSToUse is null)
                    {
                        // cas où la CPS recherchée par le numéro est non trouvée alors qu'elle était trouvée auparavant, 
                        // il peut s'agir d'une CPS mise dans un autre lecteur depuis que la liste a été renseignée...
                        // on tente de la retrouver si elle est dans un autre lecteur, afin d'éviter de devoir relancer vega 5
                        _logger.Log(String.Format("Aucune CPS présente dans les lecteurs avec le numéro : {0}, on tente une mise à jour de la liste !", sAssertPSNat));
                        watch.Start();
                        // If AssertionFactory.CpsList then throws, listeCps stays as this emptied
                        // list rather than null, so the next call takes the cached branch, finds
                        // nothing and refreshes again.
                        listeCps.Clear();
                        listeCps = AssertionFactory.CpsList;
                        watch.Stop();
                        _logger.Log("Update AssertionFactory.CpsList execution time :" + watch.ElapsedMilliseconds.ToString());
                        psCPSToUse = FoundCpsInList(sAssertPSNat, listeCps);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(String.Format("!! Exception DoCallCPSManagerMethod AssertionFactory.CpsList or FoundCpsInList : {0} !", ex.Message));
                psCPSToUse = null;
                // Any exception while reading or searching the list returns an empty string, and
                // listeCps keeps whatever state it had reached.
                return "";
            }
            // Also reached after a refresh that still finds no card; the caller gets the same
            // empty string as for an exception.
            if (psCPSToUse is null)
            {
                _logger.Log(String.Format("Aucune CPS présente dans les lecteurs avec le numéro : {0} !", sAssertPSNat));
                return "";
            }

            // The PIN is stored on the card object held in listeCps, so it stays there for later
            // calls until it is overwritten.
            psCPSToUse.CodePorteur = sUserPin;
            _logger.Log(String.Format("\nCPS choisie : {0}, code porteur : {1}, Mode test : {2}", psCPSToUse.Nom, "****", psCPSToUse.TestCPx.ToString()));
            // These factory settings are made before the branch because both paths use them:
            // ADRDirectCall gives cps.Factory to the message inspector, and the assertion path
            // reads Factory.AssertionPS.
            psCPSToUse.Factory.avecSignatureVitale = false;
            psCPSToUse.Factory.AttributeStatementPS = new TLSi_AssertionLibrary.SamlAttributeStatement(new TLSi_AssertionLibrary.SamlAttribute("identifiantFacturation", sAssertPSIDFact));
            psCPSToUse.Factory.AttributeStatementPS.addAttribute(new TLSi_AssertionLibrary.SamlAttribute("codeSpecialiteAMO", "80"));
            _logger.Log("\n AttributeStatementPS added");

            // appel de l'ADRi si la requête ADR et les numéros d'agrément sont renseignés
            if (!String.IsNullOrWhiteSpace(ADR_Request?.Trim()) && !String.IsNullOrWhiteSpace(numagrereel?.Trim()) && !String.IsNullOrWhiteSpace(numagretest?.Trim()))
            {
                // The ADR path returns before the PIN check below, so it runs even with an empty
                // PIN; sPSIDNatCPS is passed into ADRDirectCall's sAssertPSNat parameter.
                _logger.Log(String.Format(" ADRDirectCall sPSIDNatCPS : {0}, sAssertPSNat : {1}, sAssertPSIDFact :{2}", sPSIDNatCPS, sAssertPSNat, sAssertPSIDFact));
                watch.Reset();
                watch.Start();
                try
                {
                    ADRi_Response = ADRDirectCall(sPSIDNatCPS, sAssertPSIDFact, sUserPin, ADR_Request, psCPSToUse);
                }
                catch (Exception ex)
                {
                    _logger.Log(String.Format("!! Exception DoCallCPSManagerMethod ADRDirectCall: {0} !", ex.Message));
                    return "";
                }
                finally
                {
                    watch.Stop();
                }
                _logger.Log(String.Format(" ADRDirectCall execution time :{0}", watch.ElapsedMilliseconds.ToString()));
                // Whatever ADRDirectCall returns, including "" or the maintenance text, is passed
                // straight back.
                return ADRi_Response;
            }

            // création de l'assertion PS normale
            if (!String.IsNullOrEmpty(psCPSToUse.CodePorteur?.Trim()))
            {
                _logger.Log(String.Format(" Création de l'assertion PS signée, CodePorteur :{0}, ADR_Request : {1}, numagrereel : {2}, numagretest :{3}", "****", ADR_Request, numagrereel, numagretest));
                watch.Reset();
                watch.Start();
                string assertionPS = string.Empty;

                try
                {
                    assertionPS = psCPSToUse.Factory.AssertionPS.ToString();
                }
                catch (Exception ex)
                {
                    _logger.Log(String.Format("!! Exception DoCallCPSManagerMethod cps.Factory.AssertionPS: {0} !", ex.Message));
                    return "";
                }
                finally
                {
                    watch.Stop();
                }
                _logger.Log(String.Format(" cps.Factory.AssertionPS execution time :{0}", watch.ElapsedMilliseconds.ToString()));
                // Example: text beginning "<Assertion xmlns=" is returned as it is, while an empty
                // string or any other leading text, such as a leading XML declaration, returns
                // CONST_ASSERT_ERROR.
                if (!assertionPS.StartsWith(CONST_BEFIN_OF_ASSERTPS))
                    return CONST_ASSERT_ERROR;

                return assertionPS;
            }

            _logger.Log(String.Format(" Pas de création de l'assertion PS signée !!!! Pas de code porteur ??, CodePorteur :{0}, ADR_Request : {1}, numagrereel : {2}, numagretest :{3}", "****", ADR_Request, numagrereel, numagretest));
            return CONST_ASSERT_ERROR;
        }

        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Calls the ADR operation acquerirLesDroits with the binding named ADRPortBinding from the
        /// configuration file and an endpoint chosen by the card's TestCPx flag. The request
        /// objects passed to the proxy are freshly created and empty, and the caller's request text
        /// goes to the inspector through RequestMessage. The method returns the inspector's
        /// ResponseMessage, not the deserialized reponse.
        /// </summary>
        private string ADRDirectCall(
            string sAssertPSNat,
            string sAssertPSIDFact,
            string sUserPin,
            string ADR_Request,
            Cps cps
        )
        {
            Stopwatch watch = new Stopwatch();
            ADRServicePortTypeClient proxy = null;
            _logger.Log("Appel direct du service ADR");
            // Construction de l'adapter
            GestionnaireConfiguration gest = new GestionnaireConfiguration(_logger);
            _logger.Log(string.Format("\n new GestionnaireConfiguration"));
            try
            {
                // Errors while building the binding, endpoint or proxy return "", which
                // DoCallCPSManagerMethod passes on unchanged; a missing config file or binding
                // name does not throw here, because _fgch_GetBinding falls back to a default HTTP
                // binding.
                Binding newBinding = gest._fgch_GetBinding("ADRPortBinding");
                EndpointAddress newEndPointAdress = new EndpointAddress(cps.TestCPx ? CONST_SERVER_URL_DEBUG : CONST_SERVER_URL);
                proxy = new ADRServicePortTypeClient(newBinding, newEndPointAdress);
                if (newBinding != null)
                    _logger.Log(string.Format("{0}", newBinding));
                if (newEndPointAdress != null)
                    _logger.Log(string.Format("{0}", newEndPointAdress));
            }
            catch (Exception ex)
            {
                _logger.Log(string.Format("\n !!ADR ChannelFactory exception {0}", ex.Message));
                return "";
            }
            _logger.Log(string.Format("\n ADR ChannelFactory created"));

            SecurityHeaderType securityHeaderType = new SecurityHeaderType();
            ContexteLPS cTXLPS = new ContexteLPS();
            AttributedURIType aTTRURI = new AttributedURIType();
            ContexteBAM cTXBAM = new ContexteBAM();
            Requete_SE_REQ_ADR rEQSEREQADR = new Requete_SE_REQ_ADR();

            _logger.Log(string.Format("\n ADRServicePortTypeClient initialized"));
            // The inspector gets the card's factory and both agreement numbers, and it has to be
            // added to Endpoint.Behaviors before the first call, because endpoint behaviors are
            // applied when the channel opens.
            AssertionMessageInspector inspector = new AssertionMessageInspector(cps.Factory, false, bwritetracefiles, numagrereel, numagretest);
            inspector.RequestMessage = ADR_Request;
            proxy.Endpoint.Behaviors.Add(inspector);
            _logger.Log(string.Format("\n ADR.Endpoint.Behaviors.Add(inspector) done"));

            try
            {
                _logger.Log(String.Format(" ADR.acquerirLesDroits start using the CPX in the reader named :{0}", cps.Lecteur));
                watch.Reset();
                watch.Start();
                // reponse is used only for the trace line; if it is null, reading
                // BeneficiaireDeSoins throws into the general catch below and the maintenance
                // message is returned.
                Reponse_SE_INFO_ADR reponse = proxy.acquerirLesDroits(securityHeaderType, cTXLPS, aTTRURI, cTXBAM, rEQSEREQADR);
                watch.Stop();
                _logger.Log(String.Format(" ADR.acquerirLesDroits execution time :{0}", watch.ElapsedMilliseconds.ToString()));
                _logger.Log(String.Format(" reponse.BeneficiaireDeSoins.Prenom : {0}", reponse.BeneficiaireDeSoins?.Prenom));
                return inspector.ResponseMessage;
            }
            catch (AssertionException ex)
            {
                // AssertionException is caught before the general handler, so it maps straight to
                // the maintenance message without the fault check.
                _logger.Log(String.Format("AssertionException ADR.acquerirLesDroits :{0}", ex.Message));
                return CONST_ADRSERVEROFFLINE;
            }
            catch (Exception ex)
            {
                // A SOAP fault still returns inspector.ResponseMessage, so the caller receives
                // whatever reply the inspector captured; every other exception gives the
                // maintenance message.
                if (ex is FaultException fault)
                {
                    _logger.Log(String.Format("SOAP EXECPTION ADR.acquerirLesDroits :{0}, inspector.ResponseMessage :{1}", fault.Message, inspector.ResponseMessage));
                    return inspector.ResponseMessage;
                }
                _logger.Log(String.Format("EXECPTION ADR.acquerirLesDroits :{0}, inspector.ResponseMessage :{1}", ex.Message, inspector.ResponseMessage));
                return CONST_ADRSERVEROFFLINE;
            }
        }

        /// <summary>
        /// Writes rep as XML to the file path with default namespace "urn:ir:se_info_adr",
        /// returning "" on success or the exception message on failure, and closes the writer in
        /// finally on both paths. The StreamWriter is opened before the try, so an invalid or
        /// locked path throws out of the method instead of being returned as text.
        /// </summary>
        private static string SerializeADRiResponse(string fichier, Reponse_SE_INFO_ADR rep)
        {
            StreamWriter sw = new StreamWriter(fichier);
            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(Reponse_SE_INFO_ADR), "urn:ir:se_info_adr");
                mySerializer.Serialize(sw, rep);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (sw != null) sw.Close();
            }
            return "";
        }

        /// <summary>
        /// Logs every available card, then returns the first card whose IdNat contains sPSNat as a
        /// substring, or null. Example: "123" matches an IdNat of "8100123456"; an empty sPSNat
        /// matches the first card, and a null one makes Contains throw ArgumentNullException, which
        /// DoCallCPSManagerMethod catches.
        /// </summary>
        private Cps FoundCpsInList(string sPSNat, List<Cps> lstCps)
        {
            foreach (Cps cps in lstCps)
                _logger.Log(String.Format("FoundCpsInList, CPS disponible : Nom :{0}, IdNat :{1}, Serial Number :{2}, Lecteur :{3}", cps.Nom, cps.IdNat, cps.SerialNumber, cps.Lecteur));
            return lstCps.Find(s => s.IdNat.Contains(sPSNat));
        }
        #endregion

    }
}
