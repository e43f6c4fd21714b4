/*
 * Maps rows of the ordc table to Ordc objects and back. Each row is identified by an eight-column
 * key of client, bestnr, lfd_nr, key_fili, key_agru, key_aaus, pos_ref and key_ordk. The SQL
 * statements set in the two _Definiere methods name their parameters @Ordc..., and the two
 * parameter builders produce exactly those names: all 19 columns for insert and update, and the
 * eight key columns for select-one and delete. Validation messages come from OrdcPruefung. Unlike
 * LeinMapper, this class does not override Speichere to stamp the editor and edit time.
 */
using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public class OrdcMapper : DatenMapper<Ordc>, IOrdcMapper
    {
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // The short list returns only ordc_mandant for each row of the client.
            _SqlSelectKurzliste =
            @"SELECT ordc_mandant
      FROM dbo.ordc
     WHERE ordc_mandant = @Mandant";

        }
        protected override void _DefiniereGenerierteSqlStatements()
        {
            _SqlSelectAlle =
            @"SELECT * FROM dbo.ordc WHERE ordc_mandant = @Mandant";
            
			// Any single row is addressed by all eight key columns together; a key built from
			// fewer columns does not fit these statements.
			_SqlSelectEinen = 
			@"SELECT * FROM dbo.ordc
			WHERE ordc_mandant = @OrdcMandant
			  AND ordc_bestnr = @OrdcBestnr
			  AND ordc_lfd_nr = @OrdcLfdNr
			  AND ordc_key_fili = @OrdcKeyFili
			  AND ordc_key_agru = @OrdcKeyAgru
			  AND ordc_key_aaus = @OrdcKeyAaus
			  AND ordc_pos_ref = @OrdcPosRef
			  AND ordc_key_ordk = @OrdcKeyOrdk";
            
			// All eight key columns appear in the WHERE clause, the same set
			// _ErstelleParameterListeFuerLoeschung supplies.
			_SqlDelete = 
			@"DELETE FROM dbo.ordc
			WHERE ordc_mandant = @OrdcMandant
			  AND ordc_bestnr = @OrdcBestnr
			  AND ordc_lfd_nr = @OrdcLfdNr
			  AND ordc_key_fili = @OrdcKeyFili
			  AND ordc_key_agru = @OrdcKeyAgru
			  AND ordc_key_aaus = @OrdcKeyAaus
			  AND ordc_pos_ref = @OrdcPosRef
			  AND ordc_key_ordk = @OrdcKeyOrdk";
            
			// Eleven value columns are overwritten, and the key columns appear only in the WHERE
			// clause, so an update never changes a row's key. ordc_anlagedatum is among the
			// overwritten columns, so it takes whatever value the element holds.
			_SqlUpdate = 
			@" UPDATE dbo.ordc
   SET ordc_menge = @OrdcMenge,
       ordc_liefertermin = @OrdcLiefertermin,
       ordc_ek_netto = @OrdcEkNetto,
       ordc_ek_brutto = @OrdcEkBrutto,
       ordc_vk_soll = @OrdcVkSoll,
       ordc_ek_lief = @OrdcEkLief,
       ordc_waer = @OrdcWaer,
       ordc_kurs = @OrdcKurs,
       ordc_anlagedatum = @OrdcAnlagedatum,
       ordc_editor = @OrdcEditor,
       ordc_editdat = @OrdcEditdat
 WHERE ordc_mandant = @OrdcMandant
   AND ordc_bestnr = @OrdcBestnr
   AND ordc_lfd_nr = @OrdcLfdNr
   AND ordc_key_fili = @OrdcKeyFili
   AND ordc_key_agru = @OrdcKeyAgru
   AND ordc_key_aaus = @OrdcKeyAaus
   AND ordc_pos_ref = @OrdcPosRef
   AND ordc_key_ordk = @OrdcKeyOrdk";
            
			_SqlInsert = 
			@"INSERT dbo.ordc (ordc_mandant, ordc_bestnr, ordc_lfd_nr, ordc_key_fili,
  ordc_key_agru, ordc_key_aaus, ordc_pos_ref, ordc_key_ordk,
  ordc_menge, ordc_liefertermin, ordc_ek_netto, ordc_ek_brutto,
  ordc_vk_soll, ordc_ek_lief, ordc_waer, ordc_kurs,
  ordc_anlagedatum, ordc_editor, ordc_editdat)
VALUES (@OrdcMandant, @OrdcBestnr, @OrdcLfdNr, @OrdcKeyFili,
  @OrdcKeyAgru, @OrdcKeyAaus, @OrdcPosRef, @OrdcKeyOrdk,
  @OrdcMenge, @OrdcLiefertermin, @OrdcEkNetto, @OrdcEkBrutto,
  @OrdcVkSoll, @OrdcEkLief, @OrdcWaer, @OrdcKurs,
  @OrdcAnlagedatum, @OrdcEditor, @OrdcEditdat
)";

            // Deletes every ordc row of the client given by @Mandant.
            _SqlDeleteFuerFilter =
            @"DELETE FROM dbo.ordc WHERE ordc_mandant = @Mandant";
        }

        protected override void _PruefeSchluesselFelder(Ordc element)
        {
            // The client, lfd_nr and key_aaus must be positive and pos_ref must not be negative;
            // bestnr, key_fili, key_agru and key_ordk are not checked. Example: client 1 with
            // lfd_nr 0 throws ArgumentException, while lfd_nr 1 with pos_ref 0 passes.
            if (element.ordc_mandant <= 0 ||
                element.ordc_lfd_nr <= 0 ||
                element.ordc_key_aaus <= 0 ||
                element.ordc_pos_ref < 0)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// The quantity, delivery date, the four prices and the exchange rate are read as nullable
        /// values. ordc_anlagedatum, ordc_editor and ordc_editdat are read as non-nullable values.
        /// </summary>
        public override Ordc ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            Ordc _Ergebnis = new Ordc();
            _Ergebnis.ordc_mandant = _ErmittleWert<byte>(datensatz, "ordc_mandant");
            _Ergebnis.ordc_bestnr = _ErmittleWert<Int32>(datensatz, "ordc_bestnr");
            _Ergebnis.ordc_lfd_nr = _ErmittleWert<Int16>(datensatz, "ordc_lfd_nr");
            _Ergebnis.ordc_key_fili = _ErmittleWert<Int32>(datensatz, "ordc_key_fili");
            _Ergebnis.ordc_key_agru = _ErmittleWert<Int32>(datensatz, "ordc_key_agru");
            _Ergebnis.ordc_key_aaus = _ErmittleWert<byte>(datensatz, "ordc_key_aaus");
            _Ergebnis.ordc_pos_ref = _ErmittleWert<byte>(datensatz, "ordc_pos_ref");
            _Ergebnis.ordc_key_ordk = _ErmittleWert<Int32>(datensatz, "ordc_key_ordk");
            _Ergebnis.ordc_menge = _ErmittleWert<Int32?>(datensatz, "ordc_menge");
            _Ergebnis.ordc_liefertermin = _ErmittleWert<DateTime?>(datensatz, "ordc_liefertermin");
            _Ergebnis.ordc_ek_netto = _ErmittleWert<decimal?>(datensatz, "ordc_ek_netto");
            _Ergebnis.ordc_ek_brutto = _ErmittleWert<decimal?>(datensatz, "ordc_ek_brutto");
            _Ergebnis.ordc_vk_soll = _ErmittleWert<decimal?>(datensatz, "ordc_vk_soll");
            _Ergebnis.ordc_ek_lief = _ErmittleWert<decimal?>(datensatz, "ordc_ek_lief");
            _Ergebnis.ordc_waer = _ErmittleWert<string>(datensatz, "ordc_waer");
            _Ergebnis.ordc_kurs = _ErmittleWert<decimal?>(datensatz, "ordc_kurs");
            _Ergebnis.ordc_anlagedatum = _ErmittleWert<DateTime>(datensatz, "ordc_anlagedatum");
            _Ergebnis.ordc_editor = _ErmittleWert<Int16>(datensatz, "ordc_editor");
            _Ergebnis.ordc_editdat = _ErmittleWert<DateTime>(datensatz, "ordc_editdat");

            // Marks the loaded object as unchanged, matching the row it came from.
            _Ergebnis.Status = ElementStatus.Unveraendert;
            return _Ergebnis;
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Ordc element)
        {
            // 19 entries, in the same order as the columns of _SqlInsert. _SqlUpdate uses all of
            // them, with eight in its WHERE clause.
            IDataParameter[] _Parameter = new IDataParameter[19];

            _Parameter[0] = Abfragen.ErzeugeParameter("@OrdcMandant", element.ordc_mandant);
            _Parameter[1] = Abfragen.ErzeugeParameter("@OrdcBestnr", element.ordc_bestnr);
            _Parameter[2] = Abfragen.ErzeugeParameter("@OrdcLfdNr", element.ordc_lfd_nr);
            _Parameter[3] = Abfragen.ErzeugeParameter("@OrdcKeyFili", element.ordc_key_fili);
            _Parameter[4] = Abfragen.ErzeugeParameter("@OrdcKeyAgru", element.ordc_key_agru);
            _Parameter[5] = Abfragen.ErzeugeParameter("@OrdcKeyAaus", element.ordc_key_aaus);
            _Parameter[6] = Abfragen.ErzeugeParameter("@OrdcPosRef", element.ordc_pos_ref);
            _Parameter[7] = Abfragen.ErzeugeParameter("@OrdcKeyOrdk", element.ordc_key_ordk);
            _Parameter[8] = Abfragen.ErzeugeParameter("@OrdcMenge", element.ordc_menge);
            _Parameter[9] = Abfragen.ErzeugeParameter("@OrdcLiefertermin", element.ordc_liefertermin);
            _Parameter[10] = Abfragen.ErzeugeParameter("@OrdcEkNetto", element.ordc_ek_netto);
            _Parameter[11] = Abfragen.ErzeugeParameter("@OrdcEkBrutto", element.ordc_ek_brutto);
            _Parameter[12] = Abfragen.ErzeugeParameter("@OrdcVkSoll", element.ordc_vk_soll);
            _Parameter[13] = Abfragen.ErzeugeParameter("@OrdcEkLief", element.ordc_ek_lief);
            _Parameter[14] = Abfragen.ErzeugeParameter("@OrdcWaer", element.ordc_waer);
            _Parameter[15] = Abfragen.ErzeugeParameter("@OrdcKurs", element.ordc_kurs);
            _Parameter[16] = Abfragen.ErzeugeParameter("@OrdcAnlagedatum", element.ordc_anlagedatum);
            _Parameter[17] = Abfragen.ErzeugeParameter("@OrdcEditor", element.ordc_editor);
            _Parameter[18] = Abfragen.ErzeugeParameter("@OrdcEditdat", element.ordc_editdat);

            return _Parameter;
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Ordc element)
        {
            // Holds only the eight key columns, matching _SqlDelete and _SqlSelectEinen.
            IDataParameter[] _Parameter = new IDataParameter[8];


            _Parameter[0] = Abfragen.ErzeugeParameter("@OrdcMandant", element.ordc_mandant);
            _Parameter[1] = Abfragen.ErzeugeParameter("@OrdcBestnr", element.ordc_bestnr);
            _Parameter[2] = Abfragen.ErzeugeParameter("@OrdcLfdNr", element.ordc_lfd_nr);
            _Parameter[3] = Abfragen.ErzeugeParameter("@OrdcKeyFili", element.ordc_key_fili);
            _Parameter[4] = Abfragen.ErzeugeParameter("@OrdcKeyAgru", element.ordc_key_agru);
            _Parameter[5] = Abfragen.ErzeugeParameter("@OrdcKeyAaus", element.ordc_key_aaus);
            _Parameter[6] = Abfragen.ErzeugeParameter("@OrdcPosRef", element.ordc_pos_ref);
            _Parameter[7] = Abfragen.ErzeugeParameter("@OrdcKeyOrdk", element.ordc_key_ordk);

            return _Parameter;
        }

        protected override void _SetzeAktuelleFehlermeldungenFuer(Ordc element)
        {
            // Replaces AktuelleFehlermeldungen with the OrdcPruefung result for this element.
            AktuelleFehlermeldungen = new OrdcPruefung().Pruefe(element);
        }
    }
}
