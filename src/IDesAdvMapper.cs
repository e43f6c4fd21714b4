using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für einen Datenmapper für Desadv
    /// </summary>
    public interface IDesAdvMapper : IDatenMapper<DesAdv>
    {
        /// <summary>
        /// Ermittelt den DES.ADV zu der übergebenen Iln und der Dokument Id.
        /// </summary>
        DesAdv HoleFuer(ServerParameter parameter, string lieferantenIln, string dokumentId);
    }
}
