using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für einen Datenmapper für Artikelzuordnungen
    /// </summary>
    public interface ISarzZuordnungsMapper : IDatenMapper<Sarz>
    {
        /// <summary>
        /// Stößt die Artikelzuordnung an
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        FehlerObjekt OrdneZu(ServerParameter serverParameter);
    }
}
