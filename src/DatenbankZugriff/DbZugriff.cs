using System;
using System.Data;
using System.Data.SqlClient;
using ElvoNex.Datenzugriff;

namespace DatenbankZugriff
{
    /// <summary>
    /// Zugriff auf SQL Server über eine eigene Verbindung, die beim ersten Befehl geöffnet wird und
    /// offen bleibt.
    /// </summary>
    public class DbZugriff : IDbZugriff
    {
        private readonly SqlConnection _Verbindung;

        public DbZugriff(string verbindung)
        {
            _Verbindung = new SqlConnection(verbindung);
        }

        public IDbCommand ErzeugeBefehl(string sqlStatement)
        {
            if (_Verbindung.State != ConnectionState.Open) { _Verbindung.Open(); }
            return new SqlCommand(sqlStatement, _Verbindung);
        }

        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return new SqlParameter(name, wert ?? DBNull.Value);
        }
    }
}
