/*
 * Reads edem rows for one Mandant and turns them into Edem objects, with two extra queries that
 * pick the server, login and format columns. Both query texts are assigned in
 * _DefiniereZusaetzlicheSqlStatements and kept in protected fields, so that method has to have run
 * before ErmittleFtpDatenFuerDcc or ErmittleFtpDatenFuer is called. Each public method first
 * checks the server parameter and then hands its SQL to the inherited _FuehreSqlStatementAus,
 * which returns a collection of Edem objects. Saving and deleting get empty parameter lists, and
 * the error messages are reset to a new FehlerObjekt without any check.
 */
using System.Collections.ObjectModel;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{    
    public class EdemMapper : DatenMapper<Edem>, IEdemMapper
    {
       
        /// <summary>
        /// Holds the DCC, ECC and FUN query. It stays null until
        /// _DefiniereZusaetzlicheSqlStatements assigns it.
        /// </summary>
        protected string _SqlSelectFtpDatenFuerDcc;
        protected string _SqlSelectFtpDatenFuer;
              
        /// <summary>
        /// Edem has no key check, so every element passes.
        /// </summary>
        protected override void _PruefeSchluesselFelder(Edem element)
        {
            // nichts zu tun
        }

        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // Keeps edem rows with edem_transferart 2, edem_expimp 2 and format DCC, ECC or FUN. A
            // failed LEFT JOIN leaves lief_deldat and lief_deleditor NULL, so those tests never
            // drop a row by themselves. The final OR decides: DCC and ECC rows need a matching
            // lief row that has no deletion marks, while FUN rows also pass with no lief row at
            // all. DISTINCT merges the copies that appear when several lief rows point to the same
            // edem_edem.
            _SqlSelectFtpDatenFuerDcc = @"SELECT DISTINCT edem_edem, edem_bez, edem_Server1, edem_Login, edem_Password_private, edem_format
                                        FROM dbo.edem
                                          LEFT JOIN dbo.lief
                                            ON edem_mandant = lief_mandant
                                           AND edem_edem    = lief_edem_abse
                                         WHERE edem_mandant     = @Mandant
                                           AND edem_transferart = 2
                                           AND edem_expimp      = 2
                                           AND edem_format IN ('DCC', 'ECC', 'FUN')
                                           AND lief_deldat     IS NULL
                                           AND lief_deleditor  IS NULL
                                           AND (lief_lief IS NOT NULL OR edem_format = 'FUN')";
            // Uses the same transfer and expimp filters as the DCC query but has no join. The
            // format must equal @EdemFormat exactly, and no lief row is required.
            _SqlSelectFtpDatenFuer = @"SELECT edem_edem, edem_Server1, edem_Login, edem_Password_private, edem_format
                                             FROM dbo.edem
                                            WHERE edem_mandant     = @Mandant
                                              AND edem_transferart = 2
                                              AND edem_expimp      = 2
                                              AND edem_format      = @EdemFormat";
        }

        public ObservableCollection<Edem> ErmittleFtpDatenFuerDcc(ServerParameter parameter)
        {
            _PruefeServerParameter(parameter);
            return _FuehreSqlStatementAus(parameter, _SqlSelectFtpDatenFuerDcc);
        }

        public ObservableCollection<Edem> ErmittleFtpDatenFuer(ServerParameter parameter, string edemFormat)
        {
            _PruefeServerParameter(parameter);
            // Binds both placeholders of _SqlSelectFtpDatenFuer. @Mandant comes from the server
            // parameter and @EdemFormat from the caller, so passing "DCC" returns only rows whose
            // edem_format is DCC.
            var parameterList = new IDataParameter[]
                         {
                             Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                             Abfragen.ErzeugeParameter("@EdemFormat", edemFormat)
                         };
            return _FuehreSqlStatementAus(parameter, parameterList, _SqlSelectFtpDatenFuer);
        }
        /// <summary>
        /// Builds an Edem from one record by reading each column by name through _ErmittleWert,
        /// using the type of the target property.
        /// </summary>
        public override Edem ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            return new Edem
                              {
                                  edem_edem = _ErmittleWert<decimal>(datensatz, "edem_edem"),
                                  edem_mandant = _ErmittleWert<byte>(datensatz, "edem_mandant"),
                                  edem_bez = _ErmittleWert<string>(datensatz, "edem_bez"),
                                  edem_Transferart = _ErmittleWert<byte>(datensatz, "edem_Transferart"),
                                  edem_Server1 = _ErmittleWert<string>(datensatz, "edem_Server1"),
                                  edem_Server2 = _ErmittleWert<string>(datensatz, "edem_Server2"),
                                  edem_Login = _ErmittleWert<string>(datensatz, "edem_Login"),
                                  edem_Password_private = _ErmittleWert<string>(datensatz, "edem_Password_private"),
                                  edem_Password_public = _ErmittleWert<string>(datensatz, "edem_Password_public"),
                                  edem_format = _ErmittleWert<string>(datensatz, "edem_format"),
                                  edem_Pfad_Order = _ErmittleWert<string>(datensatz, "edem_Pfad_Order"),
                                  edem_Pfad_Kataloge = _ErmittleWert<string>(datensatz, "edem_Pfad_Kataloge"),
                                  edem_Pfad_bilder = _ErmittleWert<string>(datensatz, "edem_Pfad_bilder"),
                                  edem_edi_Keine_Zuordnung = _ErmittleWert<string>(datensatz, "edem_edi_Keine_Zuordnung"),
                                  edem_Filialweise = _ErmittleWert<byte>(datensatz, "edem_Filialweise"),
                                  edem_ExpImp = _ErmittleWert<byte>(datensatz, "edem_ExpImp"),
                                  edem_Passives_Ftp = _ErmittleWert<bool>(datensatz, "edem_Passives_Ftp"),
                                  edem_Pfad_DesAdv = _ErmittleWert<string>(datensatz, "edem_Pfad_DesAdv")
                              };
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // This is the only generated statement. No insert, update or delete text is set, which
            // fits the empty parameter lists below.
            _SqlSelectAlle = "SELECT * FROM dbo.edem WHERE edem_mandant = @Mandant";
        }
        /// <summary>
        /// Returns an empty array, so no values are bound for a deletion.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Edem element)
        {
            return new IDataParameter[0];
        }
        /// <summary>
        /// Returns an empty array, so no values are bound for a save.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Edem element)
        {
            return new IDataParameter[0];
        }
		/// <summary>
		/// Sets AktuelleFehlermeldungen to a new FehlerObjekt without running any check on the
		/// element.
		/// </summary>
		protected override void _SetzeAktuelleFehlermeldungenFuer(Edem element)
        {
            AktuelleFehlermeldungen = new FehlerObjekt();
        }
    }    
}
