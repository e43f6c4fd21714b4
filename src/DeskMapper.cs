/*
 * Maps rows of the dbo.desk table to Desk objects and back by overriding the hooks of the generic
 * DatenMapper base. One override supplies the SQL texts and another rejects elements without a
 * tenant value. ErzeugeDatenObjektAus builds a Desk from a data record. Two further overrides turn
 * an element into parameter arrays whose names match the placeholders in those SQL texts, and
 * validation is handed to DeskPruefung. Every statement that targets a single row identifies it by
 * the pair desk_key_desk and desk_mandant.
 */
using DatenbankZugriff;
using ElvoNex.Interfaces.Datenzugriff;
using GlobaleDefinitionen;
using System;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Klasse für die Abbildung der Datenbanktabelle DESK
    /// </summary>
    public class DeskMapper : DatenMapper<Desk>, IDeskMapper
    {
        #region Abgeleitete Methoden

        /// <inheritdoc cref="DatenMapper{Desk}._DefiniereZusaetzlicheSqlStatements"/>
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            //Select für Kurzliste definieren
            _SqlSelectKurzliste = "SELECT " +
                                      "desk_mandant " +
                                  "FROM " +
                                      "dbo.desk " +
                                  "WHERE " +
                                      "desk_mandant = @Mandant";
        }

        /// <inheritdoc cref="DatenMapper{Desk}._DefiniereGenerierteSqlStatements"/>
        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The list query filters only by tenant and uses the placeholder @Mandant, as the
            // short-list query above does. None of the parameter arrays in this class create
            // @Mandant, so that value has to come from outside these methods.
            _SqlSelectAlle = "SELECT * FROM dbo.desk WHERE desk_mandant = @Mandant";
            // Selecting one row and deleting one row use the same two placeholders, so the array
            // from _ErstelleParameterListeFuerLoeschung fits both statements.
            _SqlSelectEinen = "SELECT * FROM dbo.desk WHERE desk_key_desk = @DeskKeyDesk   AND desk_mandant = @DeskMandant";
            _SqlDelete = "DELETE FROM dbo.desk WHERE desk_key_desk = @DeskKeyDesk   AND desk_mandant = @DeskMandant";
            // The key columns appear only in the WHERE clause, not in SET. Their parameters take
            // the element's current values, so if desk_key_desk or desk_mandant is changed on a
            // loaded object, the update targets the row with the new key rather than the one it
            // was read from. desk_editor, desk_Editdat and desk_Anlagedatum are written from the
            // element as they stand, and nothing in this class sets them.
            _SqlUpdate = " UPDATE dbo.desk    SET desk_Dateiname = @DeskDateiname,        desk_Datum_Versand = @DeskDatumVersand,        desk_Datum_Eingang = @DeskDatumEingang,        desk_Dokument_ID = @DeskDokumentID,        desk_Dokument_Datum = @DeskDokumentDatum,        desk_key_fili = @DeskKeyFili,        desk_ILN_Lieferant = @DeskILNLieferant,        desk_key_lief = @DeskKeyLief,        desk_ILN_Hersteller = @DeskILNHersteller,        desk_key_herst = @DeskKeyHerst,        desk_iln_kunde = @DeskIlnKunde,        desk_iln_Lieferort = @DeskIlnLieferort,        desk_iln_empfaenger = @DeskIlnEmpfaenger,        desk_Sendungsnummer = @DeskSendungsnummer,        desk_Auftragsnummer_Lieferant = @DeskAuftragsnummerLieferant,        desk_Auftragsnummer_Kunde = @DeskAuftragsnummerKunde,        desk_Kundenreferenz = @DeskKundenreferenz,        desk_Pakete = @DeskPakete,        desk_Status = @DeskStatus,        desk_editor = @DeskEditor,        desk_Editdat = @DeskEditdat,        desk_Anlagedatum = @DeskAnlagedatum WHERE desk_key_desk = @DeskKeyDesk   AND desk_mandant = @DeskMandant";
            // The insert lists desk_key_desk and desk_mandant as ordinary columns. Their values
            // come from the element, so the key has to be set before saving.
            _SqlInsert = "INSERT dbo.desk (desk_Dateiname, desk_Datum_Versand,   desk_Datum_Eingang, desk_Dokument_ID, desk_Dokument_Datum, desk_key_fili,   desk_ILN_Lieferant, desk_key_lief, desk_ILN_Hersteller, desk_key_herst,   desk_iln_kunde, desk_iln_Lieferort, desk_iln_empfaenger, desk_Sendungsnummer,   desk_Auftragsnummer_Lieferant, desk_Auftragsnummer_Kunde, desk_Kundenreferenz, desk_Pakete,   desk_Status, desk_editor, desk_Editdat, desk_Anlagedatum, desk_key_desk, desk_mandant) VALUES (@DeskDateiname, @DeskDatumVersand,   @DeskDatumEingang, @DeskDokumentID, @DeskDokumentDatum, @DeskKeyFili,   @DeskILNLieferant, @DeskKeyLief, @DeskILNHersteller, @DeskKeyHerst,   @DeskIlnKunde, @DeskIlnLieferort, @DeskIlnEmpfaenger, @DeskSendungsnummer,   @DeskAuftragsnummerLieferant, @DeskAuftragsnummerKunde, @DeskKundenreferenz, @DeskPakete,   @DeskStatus, @DeskEditor, @DeskEditdat, @DeskAnlagedatum, @DeskKeyDesk, @DeskMandant)";
        }
        
        /// <inheritdoc cref="DatenMapper{C}._PruefeSchluesselFelder"/>
        protected override void _PruefeSchluesselFelder(Desk element)
        {
            // Only the tenant is checked; desk_key_desk is not, so an element with key 0 passes.
            // The tenant is read from the database as a Byte, so for a loaded element 0 is the
            // only value this condition rejects.
            if (element.desk_mandant <= 0)
                throw new ArgumentException();
        }

        /// <inheritdoc cref="IDatenMapper{T}.ErzeugeDatenObjektAus"/>
        public override Desk ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // A fresh object is filled field by field from the current record; the record itself
            // is not advanced here, so the caller controls the reader's position.
            Desk ergebnis = new Desk();

            // The column names keep the table's own spelling (for example desk_Dateiname), while
            // the properties are all lower case. Each read goes through the base helper
            // _ErmittleWert with the type the property expects.
            ergebnis.desk_key_desk = _ErmittleWert<Int32>(datensatz, "desk_key_desk");
            ergebnis.desk_mandant = _ErmittleWert<Byte>(datensatz, "desk_mandant");
            ergebnis.desk_dateiname = _ErmittleWert<String>(datensatz, "desk_Dateiname");
            ergebnis.desk_datum_versand = _ErmittleWert<DateTime>(datensatz, "desk_Datum_Versand");
            // The nullable type arguments are used only for desk_Datum_Eingang and for
            // desk_key_fili, desk_key_lief and desk_key_herst; every other column is read with a
            // non-nullable type or as String.
            ergebnis.desk_datum_eingang = _ErmittleWert<DateTime?>(datensatz, "desk_Datum_Eingang");
            ergebnis.desk_dokument_id = _ErmittleWert<String>(datensatz, "desk_Dokument_ID");
            ergebnis.desk_dokument_datum = _ErmittleWert<DateTime>(datensatz, "desk_Dokument_Datum");
            ergebnis.desk_key_fili = _ErmittleWert<Int32?>(datensatz, "desk_key_fili");
            ergebnis.desk_iln_lieferant = _ErmittleWert<String>(datensatz, "desk_ILN_Lieferant");
            ergebnis.desk_key_lief = _ErmittleWert<Int32?>(datensatz, "desk_key_lief");
            ergebnis.desk_iln_hersteller = _ErmittleWert<String>(datensatz, "desk_ILN_Hersteller");
            ergebnis.desk_key_herst = _ErmittleWert<Int32?>(datensatz, "desk_key_herst");
            ergebnis.desk_iln_kunde = _ErmittleWert<String>(datensatz, "desk_iln_kunde");
            ergebnis.desk_iln_lieferort = _ErmittleWert<String>(datensatz, "desk_iln_Lieferort");
            ergebnis.desk_iln_empfaenger = _ErmittleWert<String>(datensatz, "desk_iln_empfaenger");
            ergebnis.desk_sendungsnummer = _ErmittleWert<String>(datensatz, "desk_Sendungsnummer");
            ergebnis.desk_auftragsnummer_lieferant = _ErmittleWert<String>(datensatz, "desk_Auftragsnummer_Lieferant");
            ergebnis.desk_auftragsnummer_kunde = _ErmittleWert<String>(datensatz, "desk_Auftragsnummer_Kunde");
            ergebnis.desk_kundenreferenz = _ErmittleWert<String>(datensatz, "desk_Kundenreferenz");
            ergebnis.desk_pakete = _ErmittleWert<Int32>(datensatz, "desk_Pakete");
            ergebnis.desk_status = _ErmittleWert<Byte>(datensatz, "desk_Status");
            ergebnis.desk_editor = _ErmittleWert<Int16>(datensatz, "desk_editor");
            ergebnis.desk_editdat = _ErmittleWert<DateTime>(datensatz, "desk_Editdat");
            ergebnis.desk_anlagedatum = _ErmittleWert<DateTime>(datensatz, "desk_Anlagedatum");

            // Set after all fields have been assigned, so the new object is marked as matching the
            // row it was read from.
            ergebnis.Status = ElementStatus.Unveraendert;

            return ergebnis;
        }

        /// <inheritdoc cref="DatenMapper{Desk}._ErstelleParameterListeFuerSpeicherung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Desk element)
        {

            // One array serves both the insert and the update. It holds all 24 placeholders of the
            // insert, and these include every placeholder the update uses. If a placeholder in the
            // SQL text is renamed, its entry here has to be renamed too.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DeskDateiname", element.desk_dateiname),
                Abfragen.ErzeugeParameter("@DeskDatumVersand", element.desk_datum_versand),
                Abfragen.ErzeugeParameter("@DeskDatumEingang", element.desk_datum_eingang),
                Abfragen.ErzeugeParameter("@DeskDokumentID", element.desk_dokument_id),
                Abfragen.ErzeugeParameter("@DeskDokumentDatum", element.desk_dokument_datum),
                Abfragen.ErzeugeParameter("@DeskKeyFili", element.desk_key_fili),
                Abfragen.ErzeugeParameter("@DeskILNLieferant", element.desk_iln_lieferant),
                Abfragen.ErzeugeParameter("@DeskKeyLief", element.desk_key_lief),
                Abfragen.ErzeugeParameter("@DeskILNHersteller", element.desk_iln_hersteller),
                Abfragen.ErzeugeParameter("@DeskKeyHerst", element.desk_key_herst),
                Abfragen.ErzeugeParameter("@DeskIlnKunde", element.desk_iln_kunde),
                Abfragen.ErzeugeParameter("@DeskIlnLieferort", element.desk_iln_lieferort),
                Abfragen.ErzeugeParameter("@DeskIlnEmpfaenger", element.desk_iln_empfaenger),
                Abfragen.ErzeugeParameter("@DeskSendungsnummer", element.desk_sendungsnummer),
                Abfragen.ErzeugeParameter("@DeskAuftragsnummerLieferant", element.desk_auftragsnummer_lieferant),
                Abfragen.ErzeugeParameter("@DeskAuftragsnummerKunde", element.desk_auftragsnummer_kunde),
                Abfragen.ErzeugeParameter("@DeskKundenreferenz", element.desk_kundenreferenz),
                Abfragen.ErzeugeParameter("@DeskPakete", element.desk_pakete),
                Abfragen.ErzeugeParameter("@DeskStatus", element.desk_status),
                Abfragen.ErzeugeParameter("@DeskEditor", element.desk_editor),
                Abfragen.ErzeugeParameter("@DeskEditdat", element.desk_editdat),
                Abfragen.ErzeugeParameter("@DeskAnlagedatum", element.desk_anlagedatum),
                Abfragen.ErzeugeParameter("@DeskKeyDesk", element.desk_key_desk),
                Abfragen.ErzeugeParameter("@DeskMandant", element.desk_mandant),
            };
        }

        /// <inheritdoc cref="DatenMapper{Desk}._ErstelleParameterListeFuerLoeschung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Desk element)
        {

            // Only the two key fields are passed, matching the WHERE clauses of the delete and the
            // single-row select.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DeskKeyDesk", element.desk_key_desk),
                Abfragen.ErzeugeParameter("@DeskMandant", element.desk_mandant),
            };
        }

        /// <inheritdoc cref="DatenMapper{Desk}._SetzeAktuelleFehlermeldungenFuer"/>
        protected override void _SetzeAktuelleFehlermeldungenFuer(Desk element)
        {
             // Each call builds a new DeskPruefung and replaces AktuelleFehlermeldungen with its
             // result, so messages left from an earlier element are not kept.
             AktuelleFehlermeldungen = new DeskPruefung().Pruefe(element);
        }

        #endregion
    }
}
