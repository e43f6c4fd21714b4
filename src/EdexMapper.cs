/*
 * Maps rows of dbo.EDEX to Edex objects, inserts them, and works out the next repeat counters for
 * a @KeyLief and @BestNr pair. Every SQL text, including the private counter query, is assigned in
 * _DefiniereGenerierteSqlStatements, which has to have run before ErmittleNaechsteWiederholungen
 * is called. Inserts take their values from _ErstelleParameterListeFuerSpeicherung, whose
 * parameter names match the placeholders of _SqlInsert one for one. Deletion binds no parameters,
 * and the error messages are reset to a new FehlerObjekt.
 */
using System;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
	public class EdexMapper : DatenMapper<Edex>, IEdexMapper
	{
		/// <summary>
		/// Assigned in _DefiniereGenerierteSqlStatements. Its single row holds the next
		/// edex_lief_wdh and edex_wdh.
		/// </summary>
		private string _SqlSelectNaechsteWdhSpaltenWerte;

		/// <summary>
		/// Unlike the Edem queries, this method does not call _PruefeServerParameter before
		/// building the parameters. The returned Edex carries the next counter values; the query
		/// returns no other columns.
		/// </summary>
		public Edex ErmittleNaechsteWiederholungen(ServerParameter serverParameter, int bestNr, int keyLief)
		{
			var dbParameter = new IDataParameter[]
			                  {
			                  	Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant),
			                  	Abfragen.ErzeugeParameter("@KeyLief", keyLief),
			                  	Abfragen.ErzeugeParameter("@BestNr", bestNr)
			                  };
			var result = _FuehreSqlStatementAus(serverParameter, dbParameter, _SqlSelectNaechsteWdhSpaltenWerte);

			// First() works here because the counter query always gives exactly one row. Both
			// subqueries aggregate without GROUP BY, and they are joined on the constant 1.
			return result.First();
		}

		/// <summary>
		/// Edex has no key check.
		/// </summary>
		protected override void _PruefeSchluesselFelder(Edex element)
		{
      // nichts zu tun
		}

		/// <summary>
		/// Of the value columns, only edex_Filialweise and edex_Gesendet are read as nullable
		/// types.
		/// </summary>
		public override Edex ErzeugeDatenObjektAus(IDataRecord datensatz)
		{
			return new Edex
			       {
			       		edex_key_fili = _ErmittleWert<int>(datensatz, "edex_key_fili"),
			       		edex_wdh = _ErmittleWert<byte>(datensatz, "edex_wdh"),
			       		edex_BestNr = _ErmittleWert<int>(datensatz, "edex_BestNr"),
			       		edex_mandant = _ErmittleWert<byte>(datensatz, "edex_mandant"),
			       		edex_fili_iln = _ErmittleWert<string>(datensatz, "edex_fili_iln"),
			       		edex_key_lief = _ErmittleWert<int>(datensatz, "edex_key_lief"),
			       		edex_edem = _ErmittleWert<decimal>(datensatz, "edex_edem"),
			       		edex_Format = _ErmittleWert<string>(datensatz, "edex_Format"),
			       		edex_Filialweise = _ErmittleWert<byte?>(datensatz, "edex_Filialweise"),
			       		edex_Datei = _ErmittleWert<string>(datensatz, "edex_Datei"),
			       		edex_Gesendet = _ErmittleWert<DateTime?>(datensatz, "edex_Gesendet"),
			       		edex_lief_wdh = _ErmittleWert<short>(datensatz, "edex_lief_wdh"),
			       		edex_Datei_Id = _ErmittleWert<string>(datensatz, "edex_Datei_Id"),
			       		edex_Nachricht_ID = _ErmittleWert<string>(datensatz, "edex_Nachricht_ID"),
			       		edex_Anlagedatum = _ErmittleWert<DateTime>(datensatz, "edex_Anlagedatum"),
			       		edex_anlageeditor = _ErmittleWert<short>(datensatz, "edex_anlageeditor"),
			       };
		}

    protected override void _DefiniereGenerierteSqlStatements()
    {
        _SqlSelectAlle = "SELECT * FROM dbo.EDEX WHERE edex_mandant=@Mandant";

        // Each subquery returns the highest stored counter plus 1, or 1 when no row matches,
        // because MAX then gives NULL. edex_lief_wdh counts across all rows for @KeyLief, while
        // edex_wdh counts only rows that also have the same @BestNr. For example, stored
        // edex_lief_wdh values 3 and 5 and no row for @BestNr give edex_lief_wdh 6 and edex_wdh 1.
        // The CONVERTs produce SMALLINT and TINYINT to match the short and byte properties.
        _SqlSelectNaechsteWdhSpaltenWerte =
          @"SELECT CONVERT(SMALLINT, edex_lief_wdh) edex_lief_wdh, CONVERT(TINYINT, edex_wdh) edex_wdh FROM (" +
          "SELECT ISNULL(MAX(edex_lief_wdh) + 1, 1)  AS edex_lief_wdh, 1 Mandant FROM dbo.EDEX WHERE edex_mandant=@Mandant AND edex_key_lief=@KeyLief" +
          ") liefWdh JOIN (" +
          "SELECT ISNULL(MAX(edex_wdh) + 1, 1)  AS edex_wdh, 1 Mandant FROM dbo.EDEX WHERE edex_mandant=@Mandant AND edex_key_lief=@KeyLief AND edex_BestNr=@BestNr" +
          ") wdh ON liefWdh.Mandant=wdh.Mandant";

        // The placeholders match the names built in _ErstelleParameterListeFuerSpeicherung,
        // including the spelling @EdexLiefWwdh. Renaming one side means changing the other as
        // well.
        _SqlInsert =
              @"INSERT INTO dbo.EDEX (edex_key_fili, edex_wdh, edex_BestNr, edex_mandant, edex_fili_iln, edex_key_lief, edex_edem, edex_Format, edex_Filialweise, edex_Datei, edex_Gesendet, edex_lief_wdh, edex_Datei_Id, edex_Nachricht_ID, edex_Anlagedatum, edex_anlageeditor) VALUES (@EdexKeyFili, @EdexWdh, @EdexBestNr, @EdexMandant, @EdexFiliIln, @EdexKeyLief, @EdexEdem, @EdexFormat, @EdexFilialweise, @EdexDatei, @EdexGesendet, @EdexLiefWwdh, @EdexDateiId, @EdexNachrichtID, @EdexAnlagedatum, @EdexAnlageeditor)";
    }
		/// <summary>
		/// Returns an empty array. No delete text is set for Edex.
		/// </summary>
		protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Edex element)
		{
			return new IDataParameter[0];
		}
        /// <summary>
        /// Builds one parameter per inserted column, all 16 taken straight from the element with no
        /// checks.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Edex element)
		{
			return new IDataParameter[]
			       {
			       	Abfragen.ErzeugeParameter("@EdexKeyFili", element.edex_key_fili),
			       	Abfragen.ErzeugeParameter("@EdexWdh", element.edex_wdh),
			       	Abfragen.ErzeugeParameter("@EdexBestNr", element.edex_BestNr),
			       	Abfragen.ErzeugeParameter("@EdexMandant", element.edex_mandant),
			       	Abfragen.ErzeugeParameter("@EdexFiliIln", element.edex_fili_iln),
			       	Abfragen.ErzeugeParameter("@EdexKeyLief", element.edex_key_lief),
			       	Abfragen.ErzeugeParameter("@EdexEdem", element.edex_edem),
			       	Abfragen.ErzeugeParameter("@EdexFormat", element.edex_Format),
			       	Abfragen.ErzeugeParameter("@EdexFilialweise", element.edex_Filialweise),
			       	Abfragen.ErzeugeParameter("@EdexDatei", element.edex_Datei),
			       	Abfragen.ErzeugeParameter("@EdexGesendet", element.edex_Gesendet),
			       	Abfragen.ErzeugeParameter("@EdexLiefWwdh", element.edex_lief_wdh),
			       	Abfragen.ErzeugeParameter("@EdexDateiId", element.edex_Datei_Id),
			       	Abfragen.ErzeugeParameter("@EdexNachrichtID", element.edex_Nachricht_ID),
			       	Abfragen.ErzeugeParameter("@EdexAnlagedatum", element.edex_Anlagedatum),
			       	Abfragen.ErzeugeParameter("@EdexAnlageeditor", element.edex_anlageeditor),
			       };
		}
		/// <summary>
		/// Resets the messages to a new FehlerObjekt without checking the element.
		/// </summary>
		protected override void _SetzeAktuelleFehlermeldungenFuer(Edex element)
		{
			AktuelleFehlermeldungen = new FehlerObjekt();
		}
	}
}
