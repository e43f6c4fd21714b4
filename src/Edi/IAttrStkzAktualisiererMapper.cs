using GlobaleDefinitionen;
using System.Collections.Generic;
using WS = GlobaleDefinitionen.WebService;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Schnittstelle für einen Datenmapper für AttrStkzAktualisierer
    /// </summary>
    public interface IAttrStkzAktualisiererMapper : IDatenMapper<IAbbildung>
    {

        /// <summary>
        /// Setzt das Sortimentskennzeichen auf Bedarfsartikel oder Scanbarrabattartikel.
        /// </summary>
        /// <param name="eansMitStkz">Liste mit den EAN und den Sortimentskennzeichen</param>
        /// <returns>Warenartikelnummern.</returns>
        Ergebnis<string> AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<WS.StkzEan> eansMitStkz);
    }
}
