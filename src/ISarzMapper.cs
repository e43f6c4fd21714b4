using GlobaleDefinitionen;
using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für einen SarzMapper
    /// </summary>
    public interface ISarzMapper : IDatenMapper<Sarz>
    {

        /// <summary>
        /// Ermittelt die Artikel, die dem Schaufensterartikel zugewiesen wurden
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        /// <returns>Gefundene Sarz-Datensätze</returns>
        IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter);
    }
}
