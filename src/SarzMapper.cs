using ElvoNex.Backend;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenmapper für Sarz
    /// </summary>
    public class SarzMapper : DatenMapper<Sarz>, ISarzMapper
    {

        // ==========================================================
        // Private Felder
        // ==========================================================
        private String _SqlSelectZugeordneteArtikel;

        // ==========================================================
        // Überschriebene Methoden
        // ==========================================================
        /// <summary>
        /// Zusätzliche SQL-Statements definieren
        /// </summary>
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            _SqlSelectKurzliste = "SELECT * " +
                                   "FROM dbo.sarz ";

            // Only rows already linked to a real article, with a key above zero, are returned, and
            // DISTINCT collapses several barcodes of one showcase article that point to the same
            // article into one pair.
            _SqlSelectZugeordneteArtikel = "SELECT DISTINCT sarz_key_wart, sarz_key_agru " +
                                             "FROM dbo.sarz " +
                                            "WHERE sarz_key_agru IS NOT NULL " +
                                              "AND sarz_key_agru > 0";

            // Replaces the generated plain INSERT only if this method runs after
            // _DefiniereGenerierteSqlStatements; otherwise the plain INSERT there wins. The
            // IF NOT EXISTS makes a repeated save of the same article key and barcode a no-op
            // instead of a key conflict.
            _SqlInsert =
              @"IF NOT EXISTS(select sarz_ean from dbo.sarz WHERE sarz_key_wart = @SarzKeyWart AND sarz_ean = @SarzEan)
                 INSERT dbo.sarz (sarz_key_wart, sarz_ean, sarz_key_agru, sarz_editdat, sarz_anlagedatum)
                          VALUES (@SarzKeyWart, @SarzEan, @SarzKeyAgru, @SarzEditdat, @SarzAnlagedatum)";
        }

        /// <summary>
        /// Ermittelt die Artikel, die dem Schaufensterartikel zugewiesen wurden
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        /// <returns>Gefundene Sarz-Datensätze</returns>
        public IList<Sarz> HoleZugeordneteArtikel(ServerParameter serverParameter)
        {
            return _HoleElementeFuer(serverParameter, _SqlSelectZugeordneteArtikel);
        }

        /// <summary>
        /// Generierte SQL-Statements definieren
        /// </summary>
        protected override void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle = "SELECT * " +
                             "FROM dbo.sarz ";

            _SqlSelectEinen = "SELECT * " +
                              "FROM dbo.sarz " +
                              "WHERE sarz_key_wart = @SarzKeyWart " +
                              "  AND sarz_ean = @SarzEan";

            _SqlDelete = "DELETE FROM dbo.sarz " +
                         "WHERE sarz_key_wart = @SarzKeyWart " +
                         "  AND sarz_ean = @SarzEan";

            _SqlUpdate = " UPDATE dbo.sarz " +
                         "   SET sarz_key_agru = @SarzKeyAgru, " +
                         "       sarz_editdat = @SarzEditdat, " +
                         "       sarz_anlagedatum = @SarzAnlagedatum " +
                         "WHERE sarz_key_wart = @SarzKeyWart " +
                         "  AND sarz_ean = @SarzEan";

            _SqlInsert = "INSERT dbo.sarz (sarz_key_wart, sarz_ean, sarz_key_agru, sarz_editdat, " +
                         "  sarz_anlagedatum) " +
                         "VALUES (@SarzKeyWart, @SarzEan, @SarzKeyAgru, @SarzEditdat, " +
                         "  @SarzAnlagedatum)";

            // Has no WHERE clause of its own, so without a filter it empties the whole table.
            _SqlDeleteFuerFilter =
                "DELETE FROM dbo.sarz ";
        }

        /// <summary>
        /// Prüft ob alle Schlüsselfelder gefüllt sind.
        /// </summary>
        /// <param name="element">Das zu prüfende Element.</param>
        protected override void _PruefeSchluesselFelder( Sarz element )
        {
            // The barcode is part of the row key together with the showcase article key; an empty
            // or blank barcode is rejected before any statement runs.
            if (String.IsNullOrWhiteSpace(element.sarz_ean))
            { throw new ArgumentException(); }
        }

        /// <summary>
        /// Erzeugt ein Objekt mit Datenbankwerten aus dem Datensatz.
        /// </summary>
        /// <param name="datensatz">Der Datensatz mit den Datenbankwerten.</param>
        /// <returns>Das Datenobjekt.</returns>
        public override Sarz ErzeugeDatenObjektAus( IDataRecord datensatz )
        {
            Sarz ergebnis = new Sarz();

            ergebnis.sarz_key_wart = _ErmittleWert<Int32>(datensatz, "sarz_key_wart");
            ergebnis.sarz_ean = _ErmittleWert<String>(datensatz, "sarz_ean");
            // The article key is nullable because a row stays unlinked until the assignment run
            // finds a matching barcode.
            ergebnis.sarz_key_agru = _ErmittleWert<Int32?>(datensatz, "sarz_key_agru");
            ergebnis.sarz_editdat = _ErmittleWert<DateTime>(datensatz, "sarz_editdat");
            ergebnis.sarz_anlagedatum = _ErmittleWert<DateTime>(datensatz, "sarz_anlagedatum");

            // Rows read from the database are marked as changed, so a later save of this object
            // goes down the update path rather than the insert path.
            ergebnis.Status = ElementStatus.Geaendert;
            return ergebnis;
        }

        /// <summary>
        /// Erzeugt die Parameter-Liste für die Datensatz-Speicherung
        /// </summary>
        /// <param name="element">Das Element das gespeichert werden soll</param>
        /// <returns>Die erstellte Parameterliste</returns>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung( Sarz element )
        {
            return new IDataParameter[] {
                Abfragen.ErzeugeParameter("@SarzKeyWart", element.sarz_key_wart),
                Abfragen.ErzeugeParameter("@SarzEan", element.sarz_ean),
                Abfragen.ErzeugeParameter("@SarzKeyAgru", element.sarz_key_agru),
                Abfragen.ErzeugeParameter("@SarzEditdat", element.sarz_editdat),
                Abfragen.ErzeugeParameter("@SarzAnlagedatum", element.sarz_anlagedatum)
            };
        }

        /// <summary>
        /// Erzeugt die Parameter-Liste für die Datensatz-Loeschung
        /// </summary>
        /// <param name="element">Das Element das geloescht werden soll</param>
        /// <returns>Die erstellte Parameterliste</returns>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung( Sarz element )
        {
            return new IDataParameter[] {
                Abfragen.ErzeugeParameter("@SarzKeyWart", element.sarz_key_wart),
                Abfragen.ErzeugeParameter("@SarzEan", element.sarz_ean)
            };
        }

        /// <summary>
        /// Setzt die möglichen Fehlermeldungen
        /// </summary>
        /// <param name="element">Das zu prüfende Element</param>
        protected override void _SetzeAktuelleFehlermeldungenFuer( Sarz element )
        {
            AktuelleFehlermeldungen = (new SarzPruefung()).Pruefe(element);
        }

    }
}
