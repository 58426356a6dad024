/*
 * Builds WCF bindings and endpoint addresses from the .config file of the assembly named by
 * ch_applicationNom, looked up in the executing assembly's folder. _pg_Init opens the
 * configuration lazily on the first _fgch_GetBinding or _fgch_GetEndpointAddress call and keeps it
 * in cl_Configuration. When the file does not exist nothing is stored, so each later call tries
 * again and falls back to built-in defaults. A binding lookup creates an empty binding of the
 * matching type through GetBinding, then copies the configured settings onto it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Text;

namespace Net4ToNet2Adapter
{
    /// <summary>
    /// Le gestionnaire de configuration
    /// </summary>
    public class GestionnaireConfiguration
    {
        #region properties

        /// <summary>
        /// La configuration
        /// </summary>
        private System.Configuration.Configuration cl_Configuration;

        /// <summary>
        /// Le nom de l'application
        /// </summary>
        private string ch_applicationNom = System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name;

        /// <summary>
        /// Set only by the Logger constructor, and every use goes through ?., so instances made
        /// with the other constructors log nothing.
        /// </summary>
        private Logger _logger;

        /// <summary>
        /// le chemin d'execution
        /// </summary>
        private string ch_CheminExecution = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        #endregion

        // Constructeur

        /// <summary>
        /// Le constructeur par défaut
        /// </summary>
        public GestionnaireConfiguration()
        {

        }

        /// <summary>
        /// Le constructeur pour charger avec le chemin
        /// </summary>
        /// <param name="ch_V_CheminConfig">le chemin de la Config</param>
        public GestionnaireConfiguration(string ch_V_CheminConfig)
        {
            // Replaces the default module name; because Path.Combine in _pg_Init returns a rooted
            // second argument unchanged, a full path without the .config suffix also works here.
            ch_applicationNom = ch_V_CheminConfig;
        }

        /// <summary>
        /// Le constructeur avec le journal des traces
        /// </summary>
        /// <param name="logger">le journal des traces</param>
        public GestionnaireConfiguration(Logger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Permet de recupéré la binding à partir de la configtion de l'application
        /// </summary>
        /// <param name="ch_binding">Nom de la binding à charger</param>
        /// <returns>binding</returns>
        public Binding _fgch_GetBinding(string ch_binding)
        {
            _logger?.Log($"_fgch_GetBinding ch_binding : {ch_binding}");
            bool b_ok = true;
            if (cl_Configuration == null)
            {
                b_ok = _pg_Init();
            }

            Binding newBingind = null;
            // A blank binding name or a missing config file both lead to the default HTTP binding,
            // and a name not found in the file ends there too, through _fgcl_GetConfigBinding.
            if (b_ok == true && ch_binding != "")
            {
                newBingind = this._fgcl_GetConfigBinding(ch_binding);
            }
            else
            {
                newBingind = this._fgcl_GetDefautHTTPBinding();
            }

            return newBingind;

        }

        /// <summary>
        /// Permet de recupérer l'adresse de la connection
        /// pour le webService
        /// </summary>
        /// <param name="ch_connection">Nom de la connection</param>
        /// <returns>L'adresse associé à ch_connection</returns>
        public EndpointAddress _fgch_GetEndpointAddress(string ch_connection)
        {
            bool b_ok = true;
            if (cl_Configuration == null)
            {
                b_ok = this._pg_Init();
            }

            // Address used when the file is missing or no client endpoint has the requested name.
            string ch_adres = "http://localhost:63145/SitePaiementEnLigne/Synchro.asmx";

            if (b_ok == true)
            {
                // The first endpoint whose Name equals ch_connection exactly wins.
                ClientSection cl_client = cl_Configuration.GetSection("system.serviceModel/client") as ClientSection;
                foreach (ChannelEndpointElement element in cl_client.Endpoints)
                {
                    if (element.Name == ch_connection)
                    {
                        ch_adres = element.Address.ToString();
                        break;
                    }
                }

            }

            return new EndpointAddress(ch_adres);

        }

        /// <summary>
        /// initialisation de la configuration à partir du nom de l'application
        /// </summary>
        private bool _pg_Init()
        {
            bool b_ok = true;
            // OpenExeConfiguration appends ".config" itself, so the existence check adds the
            // suffix while the call gets the bare path. Example: folder X and name Adapter.dll
            // check X\Adapter.dll.config.
            string ch_exePath = System.IO.Path.Combine(ch_CheminExecution, ch_applicationNom);
            _logger?.Log($"_pg_Init, ch_exePath : {ch_exePath}.config");
            if (System.IO.File.Exists(ch_exePath + ".config"))
            {
                this.cl_Configuration = ConfigurationManager.OpenExeConfiguration(ch_exePath);
                _logger?.Log($"_pg_Init, cl_Configuration ok");

            }
            else
            {
                b_ok = false;
                _logger?.Log($"_pg_Init, cl_Configuration KO");
            }

            return b_ok;
        }

        /// <summary>
        /// modification du chemin de la configuraton (avec le chemin)
        /// </summary>
        /// <param name="ch_V_CheminConfig">le chemin de la configuration</param>
        public void _pg_InitialisationChemin(string ch_V_CheminConfig)
        {
            // Only affects a later _pg_Init; once cl_Configuration is loaded, changing the name
            // does not reload it.
            ch_applicationNom = ch_V_CheminConfig;
        }

        /// <summary>
        /// Récupérer le binding par défaut
        /// </summary>
        /// <returns>Binding</returns>
        private Binding _fgcl_GetDefautHTTPBinding()
        {
            _logger?.Log($"_fgcl_GetDefautHTTPBinding");
            // TimeSpan(days, hours, minutes, seconds, ms) gives 10 minutes for each timeout; the
            // message and buffer limits are 10485760 bytes (10 × 1024 × 1024), and the pool is
            // 524288 bytes (512 KiB).
            BasicHttpBinding basicHttp = new BasicHttpBinding();
            basicHttp.CloseTimeout = new TimeSpan(0, 0, 10, 0, 0);
            basicHttp.ReceiveTimeout = new TimeSpan(0, 0, 10, 0, 0);
            basicHttp.SendTimeout = new TimeSpan(0, 0, 10, 0, 0);
            basicHttp.AllowCookies = false;
            basicHttp.BypassProxyOnLocal = false;
            basicHttp.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            basicHttp.MaxBufferSize = 10485760;
            basicHttp.MaxBufferPoolSize = 524288;
            basicHttp.MaxReceivedMessageSize = 10485760;
            basicHttp.MessageEncoding = WSMessageEncoding.Text;
            basicHttp.TextEncoding = Encoding.UTF8;
            basicHttp.TransferMode = TransferMode.Buffered;
            basicHttp.UseDefaultWebProxy = true;
            basicHttp.Security = new BasicHttpSecurity();
            basicHttp.Security.Mode = BasicHttpSecurityMode.None;

            return basicHttp;
        }

        /// <summary>
        /// Récupération de la configuration à partir de Binding
        /// </summary>
        /// <param name="ch_bindings">chemin de la binding</param>
        private Binding _fgcl_GetConfigBinding(string ch_bindings)
        {
            Binding newBinding = null;
            _logger?.Log($"_fgcl_GetConfigBinding");
            BindingsSection bindings = cl_Configuration.GetSection("system.serviceModel/bindings") as BindingsSection;
            // break exits only the inner loop, so later binding collections are still scanned, and
            // a same-named binding there replaces the one already found.
            foreach (BindingCollectionElement c_bindings in bindings.BindingCollections)
            {
                foreach (IBindingConfigurationElement element in c_bindings.ConfiguredBindings)
                {
                    _logger?.Log($"element.Name :{element.Name}");

                    if (element.Name == ch_bindings)
                    {
                        _logger?.Log("Binding found!");
                        newBinding = GetBinding(element);
                        if (newBinding != null)
                            element.ApplyConfiguration(newBinding);
                        break;
                    }
                }
            }

            // si pas de Binding
            if (newBinding == null || newBinding.Name == "")
            {
                // Also used when the matched element's type has no case in GetBinding, or when the
                // resulting binding has an empty Name.
                newBinding = this._fgcl_GetDefautHTTPBinding();
            }
            return newBinding;
        }

        /// <summary>
        /// Maps a configuration element to a new, unconfigured binding of the same kind, whose
        /// settings ApplyConfiguration then fills in. Element types not listed here return null,
        /// which leads to the default binding.
        /// </summary>
        private Binding GetBinding(IBindingConfigurationElement configurationElement)
        {
            if (configurationElement is CustomBindingElement)
            {
                return new CustomBinding();
            }
            if (configurationElement is BasicHttpBindingElement)
            {
                return new BasicHttpBinding();
            }
            if (configurationElement is NetMsmqBindingElement)
            {
                return new NetMsmqBinding();
            }
            if (configurationElement is NetNamedPipeBindingElement)
            {
                return new NetNamedPipeBinding();
            }
            if (configurationElement is NetTcpBindingElement)
            {
                return new NetTcpBinding();
            }
            if (configurationElement is WSDualHttpBindingElement)
            {
                return new WSDualHttpBinding();
            }
            if (configurationElement is WSHttpBindingElement)
            {
                return new WSHttpBinding();
            }
            if (configurationElement is WSFederationHttpBindingElement)
            {
                return new WSFederationHttpBinding();
            }
            return null;
        }
    }
}
