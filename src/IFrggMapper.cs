using GlobaleDefinitionen;
using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für Datenmapper für Frgg
    /// </summary>
    public interface IFrggMapper : IDatenMapper<Frgg>
    {
        /// <summary>
        /// Ermittelt eine Liste aller Größengänge aus der Liste der Filterkriterien, für die die Artikel liefern können und deren Größen man im Stammdatensatz ändern kann.
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        /// <param name="filterkriterien">Filterkriterien, die gelten müssen.</param>
        /// <param name="anzahlGroessen">Anzahl der Größen, die das Raster aufnehmen kann.</param>
        /// <returns>Liste der möglichen Frggs</returns>
        IList<Frgg> HolePassendeGroessengaenge(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen);

        /// <summary>
        /// Gibt es den Größengang?
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        /// <param name="groessengang">Größengang der geprüft werden soll</param>
        /// <returns>true, wenn es den Größengang in der Datenbank gibt.</returns>
        bool GibtEsDenGroessengang(ServerParameter serverParameter, string groessengang);
    }
}
