using Historie = GlobaleDefinitionen.Edi.Auftragshistorie;
using GlobaleDefinitionen;
using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für einen Datenmapper für den AuftragsErmittlerMapper
    /// </summary>
    public interface IAuftragsErmittlerMapper : IDatenMapper<Historie.Auftrag>
    {
        /// <summary>
        /// Ermittelt die gesuchten Aufträge
        /// </summary>
        /// <param name="parameter">Die ServerParameter</param>
        /// <param name="auswahl">Die Auswahlparameter</param>
        /// <returns>die Liste der gefundenen Aufträge.</returns>
        IList<Historie.Auftrag> ErmittleAuftraegeFuer(ServerParameter parameter, Historie.Auswahl auswahl);
    }
}
