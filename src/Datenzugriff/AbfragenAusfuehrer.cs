/*
 * Wraps an IDbZugriff. Each call builds a command through it, sets the command type, adds the
 * given parameters and runs the command as a reader, a scalar or a non-query. Parameters are also
 * created through the same access object, so they match the kind of command it builds.
 */
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Führt SQL-Statements über einen Datenzugriff aus.
    /// </summary>
    public class AbfragenAusfuehrer
    {
        private readonly IDbZugriff _DbZugriff;

        public AbfragenAusfuehrer(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return _DbZugriff.ErzeugeParameter(name, wert);
        }

        /// <summary>
        /// The reader is returned open, and the caller has to dispose it; _HoleElementeFuer does
        /// this with using.
        /// </summary>
        public IDataReader ErstelleReader(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            return _ErzeugeBefehl(sqlStatement, parameter, commandType).ExecuteReader();
        }

        /// <summary>
        /// Der erste Wert der ersten Zeile; null, wenn es keine Zeile gibt.
        /// </summary>
        public object ErmittleWertAusStatement(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            // ExecuteScalar yields null when there is no row and DBNull.Value when the first
            // column is NULL, so a caller has to tell these two cases apart.
            using (IDbCommand befehl = _ErzeugeBefehl(sqlStatement, parameter, commandType))
            {
                return befehl.ExecuteScalar();
            }
        }

        public void FuehreStatementAus(ServerParameter serverParameter, string sqlStatement, IDataParameter[] parameter, CommandType commandType = CommandType.Text)
        {
            using (IDbCommand befehl = _ErzeugeBefehl(sqlStatement, parameter, commandType))
            {
                befehl.ExecuteNonQuery();
            }
        }

        private IDbCommand _ErzeugeBefehl(string sqlStatement, IDataParameter[] parameter, CommandType commandType)
        {
            // With DbZugriff, the connection is opened here if it is not open yet, and it stays
            // open for later commands.
            IDbCommand befehl = _DbZugriff.ErzeugeBefehl(sqlStatement);
            befehl.CommandType = commandType;
            // A null parameter array adds nothing, so statements without parameters may pass null.
            foreach (IDataParameter einzelParameter in parameter ?? new IDataParameter[0])
            {
                befehl.Parameters.Add(einzelParameter);
            }
            return befehl;
        }
    }
}
