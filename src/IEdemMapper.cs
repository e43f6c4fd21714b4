using GlobaleDefinitionen;
using System.Collections.ObjectModel;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schnittstelle für Datenmapper für Edem
    /// </summary>
    public interface IEdemMapper : IDatenMapper<Edem>
    {
        /// <summary>
        /// Die Ftp-Daten für die Dcc-lieferanten ermitteln.
        /// </summary>
        /// <param name="serverParameter">Die Serverparameter</param>
        /// <returns>Die Edem-Sätze mit der FTP-Login-Daten</returns>
        ObservableCollection<Edem> ErmittleFtpDatenFuerDcc(ServerParameter serverParameter);

        /// <summary>
        /// Die Ftp-Daten für die Lieferanten, die das gewünschte Edifct haben ermitteln.
        /// </summary>
        /// <param name="parameter">Die Server-Parameter.</param>
        /// <param name="edemFormat">Das gewünschte EDIFACT</param>
        /// <returns>Die Edem-Sätze mit den FTP-Logindaten</returns>
        ObservableCollection<Edem> ErmittleFtpDatenFuer(ServerParameter parameter, string edemFormat);
    }
}
