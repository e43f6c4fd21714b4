using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für Datenmapper für Edex
    /// </summary>
    public interface IEdexMapper : IDatenMapper<Edex>
    {
        /// <summary>
        /// Ermittelt die nächsten gültigen Wiederholungszeitpunkte.
        /// </summary>
        /// <param name="parameter">Die Serverparameter.</param>
        /// <param name="bestNr">Die Bestellnummer der letzten Bestellung.</param>
        /// <param name="keyLief">Der Lieferant zu der letzten Dfue</param>
        /// <returns>Die Edex mit den Wiederholungszeitpunkten.</returns>
        Edex ErmittleNaechsteWiederholungen(ServerParameter parameter, int bestNr, int keyLief);
    }
}
