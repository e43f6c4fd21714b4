using ElvoNex.Backend;
using GlobaleDefinitionen;
using System;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenmapper für Sarz
    /// </summary>
    public class SarzZuordnungsMapper : DatenMapper<Sarz>, ISarzZuordnungsMapper
    {

        // ==========================================================
        // Konstruktor(en)
        // ==========================================================
        /// <summary>
        /// Legt eine neue Instanz an
        /// </summary>
        public SarzZuordnungsMapper() : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>())
        {
        }

        /// <summary>
        /// Legt eine neue Instanz an
        /// </summary>
        /// <param name="dbZugriff">Der zu benutzende Datenzugriff</param>
        public SarzZuordnungsMapper( IDbZugriff dbZugriff )
        {
            InitialisiereMapper(dbZugriff);
        }

        // ==========================================================
        // Private Felder
        // ==========================================================
        private String _SqlOrdneArtikelZu;
        private String _SqlEntferneWeitereEans;
        private String _SqlEntferneDoppelteEans;
        private String _SqlSetzeArtikelStatus;

        // ==========================================================
        // Überschriebene Methoden
        // ==========================================================
        /// <summary>
        /// Initialisiert einen Datenmapper.
        /// </summary>
        /// <param name="dbZugriff">Der zu verwendende Datenzugriff</param>
        public override void InitialisiereMapper( IDbZugriff dbZugriff )
        {
            // Builds the statement texts itself instead of using the generated ones, so the
            // standard mapper SQL stays unset here.
            Abfragen = new AbfragenAusfuehrer(dbZugriff);
            _GeneriereSqlStatements();
        }

        /// <summary>
        /// Stößt die Artikelzuordnung an
        /// </summary>
        /// <param name="serverParameter">Serverparameter, mit denen der Server aufgerufen werden soll.</param>
        public FehlerObjekt OrdneZu(ServerParameter serverParameter)
        {
            // Kept in a field because the statement helper reads it; concurrent calls on one
            // instance would overwrite each other's parameters.
            _ServerParameter = serverParameter;
            AktuelleFehlermeldungen = new FehlerObjekt();

            // SARZ Records den AGRU-Sätzen zuordnen
            _FuehreStatementAus(_SqlOrdneArtikelZu);
            // Each step relies on the one before it, so the first reported error stops the run
            // before any later delete or flag step runs.
            if (AktuelleFehlermeldungen != null && AktuelleFehlermeldungen.HatFehler())
            { return AktuelleFehlermeldungen; }

            // ggf. Zuordnung von SARZ Records zu AGRU-Sätzen entfernen (wenn der AGRU-Satz bereits einen Eintrag hat)
            _FuehreStatementAus(_SqlEntferneWeitereEans);
            if (AktuelleFehlermeldungen != null && AktuelleFehlermeldungen.HatFehler())
            { return AktuelleFehlermeldungen; }

            _FuehreStatementAus(_SqlEntferneDoppelteEans);
            if (AktuelleFehlermeldungen != null && AktuelleFehlermeldungen.HatFehler())
            { return AktuelleFehlermeldungen; }

            // für AGRU mit gültigem SARZ Record den Status setzen
            _FuehreStatementAus(_SqlSetzeArtikelStatus);

            return AktuelleFehlermeldungen;
        }

        /// <summary>
        /// Führt ein SQL-Statement aus.
        /// </summary>
        /// <param name="sqlStatement">Das SqlStatement</param>
        private void _FuehreStatementAus(String sqlStatement)
        {
            Abfragen.FuehreStatementAus(_ServerParameter, sqlStatement, null, CommandType.Text);
        }

        /// <summary>
        /// Generiert die SQL-Statements für die Attributart
        /// </summary>
        private void _GeneriereSqlStatements()
        {
            // Only unlinked rows are touched, so existing links are never overwritten. If a
            // barcode matches several rows in AEAN, the update join picks one of them.
            _SqlOrdneArtikelZu =
              @"
UPDATE DBO.SARZ SET SARZ_KEY_AGRU = AEAN_KEY_AGRU , SARZ_EDITDAT = GETDATE()
  FROM DBO.SARZ
  JOIN AEAN ON AEAN_EAN13 = SARZ_EAN
 WHERE SARZ_KEY_AGRU IS NULL
";

            // Keeps one linked barcode per showcase article. Example: showcase article 7 with
            // linked barcodes A and B keeps whichever one TOP 1 returns, and since there is no
            // ORDER BY, which one survives is not fixed.
            _SqlEntferneWeitereEans =
              @"
DELETE FROM dbo.sarz
  WHERE SARZ_KEY_AGRU IS NOT NULL
   AND SARZ_EAN <> (SELECT TOP 1 E.SARZ_EAN 
                      FROM DBO.SARZ E 
                     WHERE E.SARZ_KEY_WART = SARZ.SARZ_KEY_WART
                       AND sarz_key_agru IS NOT NULL) 
";

            // Runs after the barcode cleanup and keeps one showcase article per real article. Two
            // showcase articles that point to the same article lose all but one link.
            _SqlEntferneDoppelteEans =
              @"
DELETE FROM DBO.SARZ
 WHERE SARZ_KEY_AGRU IS NOT NULL
   AND SARZ_KEY_WART <> (SELECT TOP 1 K.SARZ_KEY_WART 
							FROM DBO.SARZ K
						   WHERE K.SARZ_KEY_AGRU IS NOT NULL
						      AND K.SARZ_KEY_AGRU = sarz.sarz_key_agru)
";

            // Only articles still at 0 are flagged, so repeated runs do not keep moving the edit
            // date. Flags are never reset here when a link was removed.
            _SqlSetzeArtikelStatus =
              @"
UPDATE DBO.AGRU SET AGRU_SCHAUFENSTERARTIKEL = 1 , AGRU_EDITDAT = GETDATE(), AGRU_EDITOR = 0
  FROM DBO.AGRU
  JOIN SARZ ON SARZ_KEY_AGRU = AGRU_KEY_AGRU
 WHERE AGRU_SCHAUFENSTERARTIKEL = 0
";
        }

    }

}
