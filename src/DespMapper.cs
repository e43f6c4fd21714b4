/*
 * Maps rows of the dbo.desp table to Desp objects and back through the hooks of the generic
 * DatenMapper base, following the same pattern as the desk mapper. A single row is identified by
 * four columns together: desp_Position, desp_Key_desp, desp_key_desk and desp_mandant. The SQL
 * texts, the row reader and the two parameter builders have to agree on these column and
 * placeholder names. Validation is handed to DespPruefung.
 */
using DatenbankZugriff;
using ElvoNex.Interfaces.Datenzugriff;
using GlobaleDefinitionen;
using System;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Klasse für die Abbildung der Datenbanktabelle DESP
    /// </summary>
    public class DespMapper : DatenMapper<Desp>, IDespMapper
    {
        #region Abgeleitete Methoden

        /// <inheritdoc cref="DatenMapper{Desp}._DefiniereZusaetzlicheSqlStatements"/>
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            //Select für Kurzliste definieren
            _SqlSelectKurzliste = "SELECT " +
                                      "desp_mandant " +
                                  "FROM " +
                                      "dbo.desp " +
                                  "WHERE " +
                                      "desp_mandant = @Mandant";
        }

        /// <inheritdoc cref="DatenMapper{Desp}._DefiniereGenerierteSqlStatements"/>
        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The list query uses @Mandant, as the short-list query above does. None of the
            // parameter arrays below create that name, so it has to be supplied from outside these
            // methods.
            _SqlSelectAlle = "SELECT * FROM dbo.desp WHERE desp_mandant = @Mandant";
            // Selecting and deleting one row both need all four key values; leaving one out of the
            // WHERE clause could make the statement match several positions.
            _SqlSelectEinen = "SELECT * FROM dbo.desp WHERE desp_Position = @DespPosition   AND desp_Key_desp = @DespKeyDesp   AND desp_key_desk = @DespKeyDesk   AND desp_mandant = @DespMandant";
            _SqlDelete = "DELETE FROM dbo.desp WHERE desp_Position = @DespPosition   AND desp_Key_desp = @DespKeyDesp   AND desp_key_desk = @DespKeyDesk   AND desp_mandant = @DespMandant";
            // None of the four key columns is in SET. Their parameters take the element's current
            // values, so changing desp_position or any other key field on a loaded object points
            // the update at a different row instead of renumbering the existing one.
            _SqlUpdate = " UPDATE dbo.desp    SET desp_eannr = @DespEannr,        desp_ECC_ID = @DespECCID,        desp_ECC_Groesse = @DespECCGroesse,        desp_pos_ref = @DespPosRef,        desp_key_agru = @DespKeyAgru,        desp_key_aaus = @DespKeyAaus,        desp_Menge_Versand = @DespMengeVersand,        desp_Menge_Eingang = @DespMengeEingang,        desp_Auftragsnummer_Lieferant = @DespAuftragsnummerLieferant,        desp_Auftragsnummer_Kunde = @DespAuftragsnummerKunde,        desp_Kundenreferenz = @DespKundenreferenz,        desp_Paketnummer = @DespPaketnummer,        desp_Status = @DespStatus,        desp_editor = @DespEditor,        desp_Editdat = @DespEditdat WHERE desp_Position = @DespPosition   AND desp_Key_desp = @DespKeyDesp   AND desp_key_desk = @DespKeyDesk   AND desp_mandant = @DespMandant";
            // All four key columns are inserted from the element, so every one of them, including
            // the position, has to be set before saving.
            _SqlInsert = "INSERT dbo.desp (desp_eannr, desp_ECC_ID, desp_ECC_Groesse, desp_pos_ref,   desp_key_agru, desp_key_aaus, desp_Menge_Versand, desp_Menge_Eingang,   desp_Auftragsnummer_Lieferant, desp_Auftragsnummer_Kunde, desp_Kundenreferenz, desp_Paketnummer,   desp_Status, desp_editor, desp_Editdat, desp_Position, desp_Key_desp, desp_key_desk, desp_mandant) VALUES (@DespEannr, @DespECCID, @DespECCGroesse, @DespPosRef,   @DespKeyAgru, @DespKeyAaus, @DespMengeVersand, @DespMengeEingang,   @DespAuftragsnummerLieferant, @DespAuftragsnummerKunde, @DespKundenreferenz, @DespPaketnummer,   @DespStatus, @DespEditor, @DespEditdat, @DespPosition, @DespKeyDesp, @DespKeyDesk, @DespMandant)";
        }
        
        /// <inheritdoc cref="DatenMapper{C}._PruefeSchluesselFelder"/>
        protected override void _PruefeSchluesselFelder(Desp element)
        {
            // Only the tenant is validated. Position and the two integer keys are not checked, so
            // 0 passes for each of them.
            if (element.desp_mandant <= 0)
                throw new ArgumentException();
        }

        /// <inheritdoc cref="IDatenMapper{T}.ErzeugeDatenObjektAus"/>
        public override Desp ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // The new object is filled from the current record only; advancing the reader is left
            // to the caller.
            Desp ergebnis = new Desp();

            // The four key columns are read first with non-nullable types.
            ergebnis.desp_position = _ErmittleWert<Int32>(datensatz, "desp_Position");
            ergebnis.desp_key_desp = _ErmittleWert<Int32>(datensatz, "desp_Key_desp");
            ergebnis.desp_key_desk = _ErmittleWert<Int32>(datensatz, "desp_key_desk");
            ergebnis.desp_mandant = _ErmittleWert<Byte>(datensatz, "desp_mandant");
            ergebnis.desp_eannr = _ErmittleWert<String>(datensatz, "desp_eannr");
            ergebnis.desp_ecc_id = _ErmittleWert<String>(datensatz, "desp_ECC_ID");
            ergebnis.desp_ecc_groesse = _ErmittleWert<String>(datensatz, "desp_ECC_Groesse");
            // desp_pos_ref, desp_key_agru, desp_key_aaus and desp_Menge_Eingang use nullable type
            // arguments. desp_Menge_Versand is read as a plain Int32.
            ergebnis.desp_pos_ref = _ErmittleWert<Byte?>(datensatz, "desp_pos_ref");
            ergebnis.desp_key_agru = _ErmittleWert<Int32?>(datensatz, "desp_key_agru");
            ergebnis.desp_key_aaus = _ErmittleWert<Byte?>(datensatz, "desp_key_aaus");
            ergebnis.desp_menge_versand = _ErmittleWert<Int32>(datensatz, "desp_Menge_Versand");
            ergebnis.desp_menge_eingang = _ErmittleWert<Int32?>(datensatz, "desp_Menge_Eingang");
            ergebnis.desp_auftragsnummer_lieferant = _ErmittleWert<String>(datensatz, "desp_Auftragsnummer_Lieferant");
            ergebnis.desp_auftragsnummer_kunde = _ErmittleWert<String>(datensatz, "desp_Auftragsnummer_Kunde");
            ergebnis.desp_kundenreferenz = _ErmittleWert<String>(datensatz, "desp_Kundenreferenz");
            ergebnis.desp_paketnummer = _ErmittleWert<String>(datensatz, "desp_Paketnummer");
            // desp_Status and desp_editor use the narrow types Byte and Int16, so the properties
            // they fill have to accept those types.
            ergebnis.desp_status = _ErmittleWert<Byte>(datensatz, "desp_Status");
            ergebnis.desp_editor = _ErmittleWert<Int16>(datensatz, "desp_editor");
            ergebnis.desp_editdat = _ErmittleWert<DateTime>(datensatz, "desp_Editdat");

            // Marks the freshly read object as matching its stored row once every field is set.
            ergebnis.Status = ElementStatus.Unveraendert;

            return ergebnis;
        }

        /// <inheritdoc cref="DatenMapper{Desp}._ErstelleParameterListeFuerSpeicherung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Desp element)
        {

            // One array serves both the insert and the update. Its 19 entries cover every insert
            // placeholder, and the update's 15 SET values plus 4 key values are a subset of them.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DespEannr", element.desp_eannr),
                Abfragen.ErzeugeParameter("@DespECCID", element.desp_ecc_id),
                Abfragen.ErzeugeParameter("@DespECCGroesse", element.desp_ecc_groesse),
                Abfragen.ErzeugeParameter("@DespPosRef", element.desp_pos_ref),
                Abfragen.ErzeugeParameter("@DespKeyAgru", element.desp_key_agru),
                Abfragen.ErzeugeParameter("@DespKeyAaus", element.desp_key_aaus),
                Abfragen.ErzeugeParameter("@DespMengeVersand", element.desp_menge_versand),
                Abfragen.ErzeugeParameter("@DespMengeEingang", element.desp_menge_eingang),
                Abfragen.ErzeugeParameter("@DespAuftragsnummerLieferant", element.desp_auftragsnummer_lieferant),
                Abfragen.ErzeugeParameter("@DespAuftragsnummerKunde", element.desp_auftragsnummer_kunde),
                Abfragen.ErzeugeParameter("@DespKundenreferenz", element.desp_kundenreferenz),
                Abfragen.ErzeugeParameter("@DespPaketnummer", element.desp_paketnummer),
                Abfragen.ErzeugeParameter("@DespStatus", element.desp_status),
                Abfragen.ErzeugeParameter("@DespEditor", element.desp_editor),
                Abfragen.ErzeugeParameter("@DespEditdat", element.desp_editdat),
                Abfragen.ErzeugeParameter("@DespPosition", element.desp_position),
                Abfragen.ErzeugeParameter("@DespKeyDesp", element.desp_key_desp),
                Abfragen.ErzeugeParameter("@DespKeyDesk", element.desp_key_desk),
                Abfragen.ErzeugeParameter("@DespMandant", element.desp_mandant),
            };
        }

        /// <inheritdoc cref="DatenMapper{Desp}._ErstelleParameterListeFuerLoeschung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Desp element)
        {

            // The four key values match the WHERE clauses of both the delete and the single-row
            // select.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DespPosition", element.desp_position),
                Abfragen.ErzeugeParameter("@DespKeyDesp", element.desp_key_desp),
                Abfragen.ErzeugeParameter("@DespKeyDesk", element.desp_key_desk),
                Abfragen.ErzeugeParameter("@DespMandant", element.desp_mandant),
            };
        }

        /// <inheritdoc cref="DatenMapper{Desp}._SetzeAktuelleFehlermeldungenFuer"/>
        protected override void _SetzeAktuelleFehlermeldungenFuer(Desp element)
        {
             // A new DespPruefung is created on each call, and its result replaces the previous
             // AktuelleFehlermeldungen entirely.
             AktuelleFehlermeldungen = new DespPruefung().Pruefe(element);
        }

        #endregion
    }
}
