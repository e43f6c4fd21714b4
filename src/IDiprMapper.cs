using GlobaleDefinitionen;
using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für Datenmapper der Dipr
    /// </summary>
    public interface IDiprMapper : IDatenMapper<Dipr>
    {
        /// <summary>
        /// Ermittelt eine Liste aller Diprs die für die Ean und Importart passen.
        /// </summary>
        /// <param name="serverParameter">Die Serverparameter.</param>
        /// <param name="ean">Die Ean.</param>
        /// <param name="importArt">Die Importart.</param>
        /// <returns>Die Liste an Diprs.</returns>
        IList<Dipr> HoleAlleFuerArtikelMitEanUndImportArt(ServerParameter serverParameter, string ean, string importArt);
    }
}
