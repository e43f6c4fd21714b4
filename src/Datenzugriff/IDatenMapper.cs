/*
 * Two contracts for mappers. IDatenMapper covers reading, saving and deleting elements of an
 * IAbbildung type, along with the errors from the last save. IDatenObjektErzeuger covers building
 * an element from a row, using an executor that can be swapped. DatenMapper implements both, and
 * its single ErzeugeDatenObjektAus serves both interfaces.
 */
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Ein Datenmapper: liest und schreibt die Elemente einer Tabelle.
    /// </summary>
    public interface IDatenMapper<T> where T : IAbbildung
    {
        T ErzeugeDatenObjektAus(IDataRecord datensatz);
        IList<T> HoleAlle(ServerParameter serverParameter);
        IList<T> HoleKurzliste(ServerParameter serverParameter, params IDataParameter[] parameter);
        T HoleEinen(ServerParameter serverParameter, T schluessel);
        void Speichere(ServerParameter serverParameter, T element);
        void SpeichereListe(ServerParameter serverParameter, IList<T> elemente);
        void Loesche(ServerParameter serverParameter, T element);
        void LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);
        FehlerObjekt AktuelleFehlermeldungen { get; }
    }

    /// <summary>
    /// Erzeugt Elemente aus Datensätzen über die gesetzten Abfragen.
    /// </summary>
    public interface IDatenObjektErzeuger<T>
    {
        void SetAbfrage(AbfragenAusfuehrer abfragen);
        T ErzeugeDatenObjektAus(IDataRecord datensatz);
    }
}
