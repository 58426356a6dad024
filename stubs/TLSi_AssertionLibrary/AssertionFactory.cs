// Bouchon (stand-in) de TLSi_AssertionLibrary, la bibliothèque du GIE SESAM-Vitale qui lit les CPS
// dans les lecteurs (un périphérique) et fabrique les assertions PS ; aucun registre ne la sert.
// Les cartes présentes dans les lecteurs sont lues, à chaque demande, dans le fichier que nomme
// la variable d'environnement TLSI_LECTEURS, une carte par ligne :
//   lecteur;IdNat;Nom;SerialNumber;code porteur de la carte;1 pour une carte de test, sinon 0
// L'assertion n'a pas de signature cryptographique : la clé de la carte appartient au périphérique.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TLSi_AssertionLibrary
{
    public class AssertionFactory
    {
        private static readonly XNamespace saml = "urn:oasis:names:tc:SAML:2.0:assertion";
        private readonly Cps cps;

        internal AssertionFactory(Cps cps)
        {
            this.cps = cps;
        }

        public static string[] LecteursGalss { get; set; }

        public static string Version
        {
            get { return typeof(AssertionFactory).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>
        /// Les CPS présentes dans les lecteurs
        /// </summary>
        public static List<Cps> CpsList
        {
            get
            {
                string fichier = Environment.GetEnvironmentVariable("TLSI_LECTEURS");
                if (String.IsNullOrEmpty(fichier) || !File.Exists(fichier))
                    return new List<Cps>();
                return File.ReadAllLines(fichier).Where(l => l.Trim() != "").Select(l => new Cps(l.Split(';'))).ToList();
            }
        }

        public bool avecSignatureVitale { get; set; }

        public SamlAttributeStatement AttributeStatementPS { get; set; }

        /// <summary>
        /// L'assertion PS (SAML 2.0) de la carte ; la carte refuse un code porteur erroné
        /// </summary>
        public object AssertionPS
        {
            get
            {
                if (cps.CodePorteur != cps.CodeCarte)
                    throw new AssertionException("Code porteur incorrect pour la CPS " + cps.SerialNumber);
                return new XElement(saml + "Assertion",
                    new XAttribute("xmlns", saml.NamespaceName),
                    new XAttribute("ID", "_" + Guid.NewGuid().ToString("N")),
                    new XAttribute("Version", "2.0"),
                    new XAttribute("IssueInstant", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")),
                    new XElement(saml + "Issuer", cps.IdNat),
                    new XElement(saml + "Subject", new XElement(saml + "NameID", cps.IdNat)),
                    new XElement(saml + "AttributeStatement", AttributeStatementPS?.Attributs.Select(a =>
                        new XElement(saml + "Attribute", new XAttribute("Name", a.Nom), new XElement(saml + "AttributeValue", a.Valeur)))));
            }
        }
    }

    public class Cps
    {
        internal readonly string CodeCarte;

        internal Cps(string[] champs)
        {
            Lecteur = champs[0];
            IdNat = champs[1];
            Nom = champs[2];
            SerialNumber = champs[3];
            CodeCarte = champs[4];
            TestCPx = champs[5].Trim() == "1";
            Factory = new AssertionFactory(this);
        }

        public string Nom { get; }
        public string IdNat { get; }
        public string SerialNumber { get; }
        public string Lecteur { get; }
        public bool TestCPx { get; }
        public string CodePorteur { get; set; }
        public AssertionFactory Factory { get; }
    }

    public class SamlAttribute
    {
        internal readonly string Nom;
        internal readonly string Valeur;

        public SamlAttribute(string name, string value)
        {
            Nom = name;
            Valeur = value;
        }
    }

    public class SamlAttributeStatement
    {
        internal readonly List<SamlAttribute> Attributs = new List<SamlAttribute>();

        public SamlAttributeStatement(SamlAttribute attribute)
        {
            Attributs.Add(attribute);
        }

        public void addAttribute(SamlAttribute attribute)
        {
            Attributs.Add(attribute);
        }
    }

    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message)
        {
        }
    }
}
