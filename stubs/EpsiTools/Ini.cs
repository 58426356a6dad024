// Bouchon (stand-in) de EpsiTools.Configuration.Ini, la bibliothèque de l'éditeur qui n'est servie
// par aucun registre : lecture d'une clé dans un fichier INI Windows.
using System;
using System.IO;

namespace EpsiTools.Configuration
{
    public static class Ini
    {
        /// <summary>
        /// Lit la valeur d'une clé d'une section du fichier INI
        /// </summary>
        /// <returns>la valeur, ou "" si le fichier, la section ou la clé n'existe pas</returns>
        public static string Read(string section, string key, string file)
        {
            if (!File.Exists(file))
                return "";

            string sectionCourante = null;
            foreach (string ligne in File.ReadAllLines(file))
            {
                string texte = ligne.Trim();
                int egal = texte.IndexOf('=');
                if (texte.StartsWith("[") && texte.EndsWith("]"))
                    sectionCourante = texte.Substring(1, texte.Length - 2).Trim();
                else if (egal > 0 && String.Equals(sectionCourante, section, StringComparison.OrdinalIgnoreCase)
                    && String.Equals(texte.Substring(0, egal).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return texte.Substring(egal + 1).Trim();
            }
            return "";
        }
    }
}
