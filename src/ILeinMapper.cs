using GlobaleDefinitionen;
using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für Datenmapper für Lein
    /// </summary>
    public interface ILeinMapper : IDatenMapper<Lein>
    {
        /// <summary>
        /// Ermittelt eine Liste von Leins zu gegebene Gln
        /// </summary>
        /// <param name="parameter">Die Parameter.</param>
        /// <param name="gln">Die Gln.</param>
        IList<Lein> HoleFuerGln(ServerParameter parameter, string gln);
    }
}
