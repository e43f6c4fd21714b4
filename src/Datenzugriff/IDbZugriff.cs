using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Der Zugang zur Datenbank: Befehle auf einer eigenen Verbindung, die offen bleibt, und
    /// Parameter dazu.
    /// </summary>
    public interface IDbZugriff
    {
        IDbCommand ErzeugeBefehl(string sqlStatement);

        /// <summary>
        /// null wird DBNull.
        /// </summary>
        IDataParameter ErzeugeParameter(string name, object wert);
    }
}
