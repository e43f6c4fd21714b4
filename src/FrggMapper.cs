/*
 * Maps rows of the dbo.frgg table to Frgg objects and back by filling the SQL fields inherited
 * from DatenMapper and overriding its hooks for key checks, row reading, parameter building and
 * validation. A row is identified by frgg_gg, frgg_refgg and frgg_pos_ref together, and the delete
 * and update statements and their parameter lists all use these three. Two extra queries look rows
 * up by frgg_gg: one groups rows and keeps only groups of an exact size, the other asks whether a
 * frgg_gg value occurs at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using GlobaleDefinitionen;
namespace ElvoNex.Datenzugriff
{
    public class FrggMapper : DatenMapper<Frgg>, IFrggMapper
    {
        private string _SqlSelectPassendeGroessengaenge;
        private string _SqlGibtEsDenGroessengang;

        protected override
        void _DefiniereZusaetzlicheSqlStatements()
        {
      _SqlSelectKurzliste = "SELECT * FROM dbo.frgg ";
			// Groups rows by frgg_gg, frgg_refgg and frgg_herkunft and keeps only groups whose row
			// count equals {0}. HolePassendeGroessengaenge replaces {0}, while the
			// <<PlatzhalterWhere>> marker stays in the text and is passed on with the filter
			// criteria to _HoleAlleFuerFilter.
			_SqlSelectPassendeGroessengaenge = @"
SELECT frgg_gg, frgg_refgg, frgg_herkunft, COUNT(*) FROM dbo.frgg
<<PlatzhalterWhere>>
GROUP BY frgg_gg, frgg_refgg, frgg_herkunft Having COUNT(*) = {0}
ORDER BY frgg_gg, frgg_refgg, frgg_herkunft
";
			// TOP 1 stops at the first match, because GibtEsDenGroessengang only needs to know
			// whether any row with this frgg_gg exists, not which one.
			_SqlGibtEsDenGroessengang = @"SELECT TOP 1 frgg_gg FROM dbo.frgg WHERE frgg_gg = @FrggGg";            
        }

        protected override
        void _DefiniereGenerierteSqlStatements()
        {
      _SqlSelectAlle = "SELECT * FROM dbo.frgg ";
      _SqlSelectEinen = "SELECT * FROM dbo.frgg WHERE frgg_gg = @FrggGg   AND frgg_refgg = @FrggRefgg   AND frgg_pos_ref = @FrggPosRef";
      _SqlDelete = "DELETE FROM dbo.frgg WHERE frgg_gg = @FrggGg   AND frgg_refgg = @FrggRefgg   AND frgg_pos_ref = @FrggPosRef";
      // Only frgg_druckgroesse and frgg_herkunft are written. frgg_editdat takes the database
      // server's clock through GETDATE(), so no edit-date parameter is needed, and
      // frgg_eingabegroesse is left untouched by an update.
      _SqlUpdate = @"
UPDATE dbo.frgg
   SET frgg_druckgroesse = @FrggDruckgroesse,
       frgg_herkunft = @FrggHerkunft,
       frgg_editdat = GETDATE()
 WHERE frgg_gg = @FrggGg
   AND frgg_refgg = @FrggRefgg
   AND frgg_pos_ref = @FrggPosRef";
      _SqlInsert = "";
      _SqlDeleteFuerFilter = "DELETE FROM dbo.frgg ";              
        }

        protected override
        void _PruefeSchluesselFelder(Frgg element)
        {
            // Throws an ArgumentException with no message when either text key part is null, empty
            // or whitespace, or when the position is zero or below; all three are needed by the
            // WHERE clauses above.
            if (String.IsNullOrWhiteSpace(
                    element.frgg_gg) || 
                String.IsNullOrWhiteSpace(
                    element.frgg_refgg) || 
                    element.frgg_pos_ref <= 0)
                throw new ArgumentException();
           
        }
        
        public override
        Frgg ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
      // Column names must match dbo.frgg; frgg_pos_ref and frgg_herkunft are read as byte, and the
      // other four columns as string.
      Frgg loTemp = 
                 new Frgg();
            loTemp.frgg_gg = 
                _ErmittleWert<string>(datensatz, "frgg_gg");
            loTemp.frgg_refgg = 
                _ErmittleWert<string>(datensatz, "frgg_refgg");
            loTemp.frgg_pos_ref = 
                _ErmittleWert<byte>(datensatz, "frgg_pos_ref");
            loTemp.frgg_druckgroesse = 
                _ErmittleWert<string>(datensatz, "frgg_druckgroesse");
            loTemp.frgg_eingabegroesse = 
                _ErmittleWert<string>(datensatz, "frgg_eingabegroesse");
            loTemp.frgg_herkunft = 
                _ErmittleWert<byte>(datensatz, "frgg_herkunft");
      // Marks the loaded object as unchanged, so a freshly read row starts out without pending
      // edits.
      loTemp.Status = ElementStatus.Unverändert;
      return loTemp;
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Frgg element)
        {
      // The names match the placeholders of _SqlUpdate. frgg_eingabegroesse gets no parameter
      // because no statement here writes it.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@FrggGg", element.frgg_gg),
        Abfragen.ErzeugeParameter("@FrggRefgg", element.frgg_refgg),
        Abfragen.ErzeugeParameter("@FrggPosRef", element.frgg_pos_ref),
        Abfragen.ErzeugeParameter("@FrggDruckgroesse", element.frgg_druckgroesse),
        Abfragen.ErzeugeParameter("@FrggHerkunft", element.frgg_herkunft)
        };
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerLoeschung(Frgg element)
        {
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@FrggGg", element.frgg_gg),
        Abfragen.ErzeugeParameter("@FrggRefgg", element.frgg_refgg),
        Abfragen.ErzeugeParameter("@FrggPosRef", element.frgg_pos_ref)
        };
        }

        protected override
        void _SetzeAktuelleFehlermeldungenFuer(Frgg element)
        {
            // Each call replaces AktuelleFehlermeldungen with the result of a new FrggPruefung, so
            // messages from an earlier element do not carry over.
            AktuelleFehlermeldungen = new FrggPruefung().Pruefe(element);
        }

        public 
        IList<Frgg> HolePassendeGroessengaenge(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, int anzahlGroessen)
        {
            // Invariant culture keeps the count as plain digits. For anzahlGroessen = 5 the clause
            // becomes Having COUNT(*) = 5, so only combinations with exactly five rows come back.
            var sql = _SqlSelectPassendeGroessengaenge.Replace("{0}", anzahlGroessen.ToString(CultureInfo.InvariantCulture));
	        return _HoleAlleFuerFilter(serverParameter, filterkriterien, sql);
        }

		public
		bool GibtEsDenGroessengang(ServerParameter serverParameter, string groessengang)
		{
			IDataParameter[] llParameterListe = { 
										Abfragen.ErzeugeParameter("@FrggGg", groessengang)
									};
			var ergebnis = Abfragen.ErmittleWertAusStatement(serverParameter, _SqlGibtEsDenGroessengang, llParameterListe, CommandType.Text);
		// Only whether the lookup returned something non-null matters; the frgg_gg value it
		// carries is not used.
		return ergebnis != null;
		}

    }
}
