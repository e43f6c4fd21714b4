/*
 * Maps rows of the lein table, one per client and supplier key, to Lein objects and back, and
 * looks up the settings that apply to a supplier GLN. The SQL text for each operation is set in
 * the two _Definiere methods. The two parameter list builders supply the names those statements
 * use: @LeinMandant and @LeinKeyLief for the key, plus every setting column for insert and update.
 * Speichere and SpeichereListe stamp the editor and edit time on each element before handing it to
 * the base save, and validation messages come from LeinPruefung.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Basis.Backend;
using ElvoNex.Backend.Basis;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;

namespace ElvoNex.Datenzugriff
{
    public class LeinMapper : DatenMapper<Lein>, ILeinMapper
    {
        /// <summary>
        /// The short list carries only lein_mandant, so its rows identify the client and nothing
        /// else.
        /// </summary>
        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            _SqlSelectKurzliste = 
            @"SELECT lein_mandant
      FROM dbo.lein
     WHERE lein_mandant = @Mandant";
        }

        /// <summary>
        /// Abfrage zur Selektion der EDI-Konfiguration für eine GLN
        /// </summary>
        private const string _SelectFuerGln =
            @"
SELECT TOP 1 lein.* 
      FROM dbo.lein 
 LEFT JOIN dbo.lief 
        ON lief_mandant  = lein_mandant 
       AND lief_key_lief = lein_key_lief 
     WHERE lein_mandant = @Mandant
       AND (lein_key_lief = 0 OR lief_ilnummer = @Gln )
  ORDER BY lein_key_lief DESC";

        /// <summary>
        /// Matches the general row with lein_key_lief 0 and any row whose supplier has
        /// lief_ilnummer equal to gln, then keeps the one with the highest key, so a
        /// supplier-specific row wins over the general one. Example: rows with keys 0 and 17, where
        /// supplier 17 has this GLN, give key 17. An unknown GLN gives key 0, and with no key 0 row
        /// and no match the list is empty. The LEFT JOIN keeps a key 0 row even when no lief row
        /// joins to it. The list never holds more than one element.
        /// </summary>
        public IList<Lein> HoleFuerGln(ServerParameter parameter, string gln)
        {
            IDataParameter[] _SqlParameter = new IDataParameter[]
            {
                Abfragen.ErzeugeParameter( "@Mandant", parameter.Mandant ),
                Abfragen.ErzeugeParameter( "@Gln", gln ),
            };
            // Runs _SelectFuerGln through the base helper, using the client from the server
            // parameters rather than one taken from a Lein.
            return this._FuehreSqlStatementAus(parameter, _SqlParameter, _SelectFuerGln);
        }

        public override void Speichere(ServerParameter serverParameter, Lein element)
        {
            // Stamping must come first so the parameters built during the base save carry the new
            // editor and time. LieferantEinstellungMapper.Speichere also reaches this path through
            // its Lein mapper.
            _SetzeEditDaten(serverParameter, element);
            base.Speichere(serverParameter, element);
        }

        public override void SpeichereListe(ServerParameter serverParameter, IList<Lein> elemente)
        {
            // Each element gets the same editor but its own DatumsHelper.Jetzt() call, so times
            // within one list can differ slightly.
            foreach (Lein _Element in elemente)
            {
                _SetzeEditDaten(serverParameter, _Element);
            }
            base.SpeichereListe(serverParameter, elemente);
        }

        /// <summary>
        /// Writes lein_editdat and lein_editor on the element itself, so the caller's object keeps
        /// the stamp after saving.
        /// </summary>
        private void _SetzeEditDaten(ServerParameter serverParameter, Lein element)
        {
            element.lein_editdat = DatumsHelper.Jetzt();
            element.lein_editor = serverParameter.Editor;
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // Select all uses @Mandant. The single-row, update and delete statements use
            // @LeinMandant and @LeinKeyLief, the names produced by the two parameter builders.
            _SqlSelectAlle = 
			@"SELECT * FROM dbo.lein WHERE lein_mandant = @Mandant";
            
			_SqlSelectEinen = 
			@"SELECT * FROM dbo.lein
			WHERE lein_mandant = @LeinMandant
			  AND lein_key_lief = @LeinKeyLief";
            
			// lein_mandant plus lein_key_lief identify one row in the select-one, delete and
			// update statements alike.
			_SqlDelete = 
			@"DELETE FROM dbo.lein
			WHERE lein_mandant = @LeinMandant
			  AND lein_key_lief = @LeinKeyLief";
            
			// The key columns appear only in the WHERE clause, so an update cannot move a row to
			// another client or supplier key. The other 31 columns are all overwritten from the
			// element.
			_SqlUpdate = 
			@" UPDATE dbo.lein
   SET lein_manuelle_artikelanlage = @LeinManuelleArtikelanlage,
       lein_bestnr_modell_tausch = @LeinBestnrModellTausch,
       lein_doppelte_bestnr = @LeinDoppelteBestnr,
       lein_doppelte_modellnamen = @LeinDoppelteModellnamen,
       lein_eans_nach_x_monaten_loeschen = @LeinEansNachXMonatenLoeschen,
       lein_stellen_farbid = @LeinStellenFarbid,
       lein_default_farb = @LeinDefaultFarb,
       lein_default_matr = @LeinDefaultMatr,
       lein_default_wgru_setzen = @LeinDefaultWgruSetzen,
       lein_mapping_fedas_auf_eas = @LeinMappingFedasAufEas,
       lein_vksoll_aus_pricat = @LeinVksollAusPricat,
       lein_vksoll_in_vkmond = @LeinVksollInVkmond,
       lein_eckpreisrundung = @LeinEckpreisrundung,
       lein_ek_uebernehmen = @LeinEkUebernehmen,
       lein_farbid_lief_hinter_bestnr = @LeinFarbidLiefHinterBestnr,
       lein_ist_bonusfaehig = @LeinIstBonusfaehig,
       lein_default_wgru = @LeinDefaultWgru,
       lein_editor = @LeinEditor,
       lein_editdat = @LeinEditdat,
       lein_benutze_sortiment_ean = @LeinBenutzeSortimentEan,
       lein_auftragssplitting = @LeinAuftragssplitting,
       lein_keine_OrdRsp = @LeinKeineOrdRsp,
       lein_keine_OrdRspAenderung = @LeinKeineOrdRspAenderung,
       lein_wgru_keine_Umsetzung = @LeinWgruKeineUmsetzung,
       lein_Bemerkungsfeld = @LeinBemerkungsfeld,
       lein_key_vert = @LeinKeyVert,
       lein_keine_ekbrutto_aenderung = @LeinKeineEkbruttoAenderung,
       lein_keine_eknetto_aenderung = @LeinKeineEknettoAenderung,
       lein_einheitlicher_liefertermin = @LeinEinheitlicherLiefertermin,
       lein_lieferort = @LeinLieferort,
       lein_rechnungsempfaenger_filialebene = @LeinRechnungsempfaengerFilialebene
 WHERE lein_mandant = @LeinMandant
   AND lein_key_lief = @LeinKeyLief";
            
			// Column order here matches the parameter array of
			// _ErstelleParameterListeFuerSpeicherung. A new column needs an entry in this list, in
			// _SqlUpdate and in ErzeugeDatenObjektAus, plus a larger parameter array.
			_SqlInsert = 
			@"INSERT dbo.lein (lein_mandant, lein_key_lief, lein_manuelle_artikelanlage, lein_bestnr_modell_tausch,
  lein_doppelte_bestnr, lein_doppelte_modellnamen, lein_eans_nach_x_monaten_loeschen, lein_stellen_farbid,
  lein_default_farb, lein_default_matr, lein_default_wgru_setzen, lein_mapping_fedas_auf_eas,
  lein_vksoll_aus_pricat, lein_vksoll_in_vkmond, lein_eckpreisrundung, lein_ek_uebernehmen,
  lein_farbid_lief_hinter_bestnr, lein_ist_bonusfaehig, lein_default_wgru, lein_editor,
  lein_editdat, lein_benutze_sortiment_ean, lein_auftragssplitting, lein_keine_OrdRsp,
  lein_keine_OrdRspAenderung, lein_wgru_keine_Umsetzung, lein_Bemerkungsfeld, lein_key_vert,
  lein_keine_ekbrutto_aenderung, lein_keine_eknetto_aenderung, lein_einheitlicher_liefertermin, lein_lieferort, lein_rechnungsempfaenger_filialebene)
VALUES (@LeinMandant, @LeinKeyLief, @LeinManuelleArtikelanlage, @LeinBestnrModellTausch,
  @LeinDoppelteBestnr, @LeinDoppelteModellnamen, @LeinEansNachXMonatenLoeschen, @LeinStellenFarbid,
  @LeinDefaultFarb, @LeinDefaultMatr, @LeinDefaultWgruSetzen, @LeinMappingFedasAufEas,
  @LeinVksollAusPricat, @LeinVksollInVkmond, @LeinEckpreisrundung, @LeinEkUebernehmen,
  @LeinFarbidLiefHinterBestnr, @LeinIstBonusfaehig, @LeinDefaultWgru, @LeinEditor,
  @LeinEditdat, @LeinBenutzeSortimentEan, @LeinAuftragssplitting, @LeinKeineOrdRsp,
  @LeinKeineOrdRspAenderung, @LeinWgruKeineUmsetzung, @LeinBemerkungsfeld, @LeinKeyVert,
  @LeinKeineEkbruttoAenderung, @LeinKeineEknettoAenderung, @LeinEinheitlicherLiefertermin, @LeinLieferort, @LeinRechnungsempfaengerFilialebene
)";
            
			// Removes every lein row of the client given by @Mandant, including the general row
			// with key 0.
			_SqlDeleteFuerFilter = 
			@"DELETE FROM dbo.lein WHERE lein_mandant = @Mandant";
        }

        protected override void _PruefeSchluesselFelder(Lein element)
        {
            // Only the client is checked. lein_key_lief is not checked, so 0 passes, which is the
            // value the GLN lookup treats as the general row.
            if (element.lein_mandant <= 0)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Columns are read with their database spelling, for example lein_keine_OrdRsp into
        /// lein_keine_ordrsp. lein_key_vert and lein_lieferort are read as nullable ints, the only
        /// two settings here that can be empty.
        /// </summary>
        public override Lein ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            Lein _Ergebnis = new Lein();
            _Ergebnis.lein_mandant = _ErmittleWert<byte>(datensatz, "lein_mandant");
            _Ergebnis.lein_key_lief = _ErmittleWert<Int32>(datensatz, "lein_key_lief");
            _Ergebnis.lein_manuelle_artikelanlage = _ErmittleWert<Boolean>(datensatz, "lein_manuelle_artikelanlage");
            _Ergebnis.lein_bestnr_modell_tausch = _ErmittleWert<Boolean>(datensatz, "lein_bestnr_modell_tausch");
            _Ergebnis.lein_doppelte_bestnr = _ErmittleWert<Boolean>(datensatz, "lein_doppelte_bestnr");
            _Ergebnis.lein_doppelte_modellnamen = _ErmittleWert<Boolean>(datensatz, "lein_doppelte_modellnamen");
            _Ergebnis.lein_eans_nach_x_monaten_loeschen = _ErmittleWert<byte>(datensatz, "lein_eans_nach_x_monaten_loeschen");
            _Ergebnis.lein_stellen_farbid = _ErmittleWert<byte>(datensatz, "lein_stellen_farbid");
            _Ergebnis.lein_default_farb = _ErmittleWert<string>(datensatz, "lein_default_farb");
            _Ergebnis.lein_default_matr = _ErmittleWert<string>(datensatz, "lein_default_matr");
            _Ergebnis.lein_default_wgru_setzen = _ErmittleWert<Boolean>(datensatz, "lein_default_wgru_setzen");
            _Ergebnis.lein_mapping_fedas_auf_eas = _ErmittleWert<Boolean>(datensatz, "lein_mapping_fedas_auf_eas");
            _Ergebnis.lein_vksoll_aus_pricat = _ErmittleWert<Boolean>(datensatz, "lein_vksoll_aus_pricat");
            _Ergebnis.lein_vksoll_in_vkmond = _ErmittleWert<Boolean>(datensatz, "lein_vksoll_in_vkmond");
            _Ergebnis.lein_eckpreisrundung = _ErmittleWert<Boolean>(datensatz, "lein_eckpreisrundung");
            _Ergebnis.lein_ek_uebernehmen = _ErmittleWert<Boolean>(datensatz, "lein_ek_uebernehmen");
            _Ergebnis.lein_farbid_lief_hinter_bestnr = _ErmittleWert<Boolean>(datensatz, "lein_farbid_lief_hinter_bestnr");
            _Ergebnis.lein_ist_bonusfaehig = _ErmittleWert<Boolean>(datensatz, "lein_ist_bonusfaehig");
            _Ergebnis.lein_default_wgru = _ErmittleWert<string>(datensatz, "lein_default_wgru");
            _Ergebnis.lein_editor = _ErmittleWert<Int16>(datensatz, "lein_editor");
            _Ergebnis.lein_editdat = _ErmittleWert<DateTime>(datensatz, "lein_editdat");
            _Ergebnis.lein_benutze_sortiment_ean = _ErmittleWert<Boolean>(datensatz, "lein_benutze_sortiment_ean");
            _Ergebnis.lein_auftragssplitting = _ErmittleWert<Boolean>(datensatz, "lein_auftragssplitting");
            _Ergebnis.lein_keine_ordrsp = _ErmittleWert<Boolean>(datensatz, "lein_keine_OrdRsp");
            _Ergebnis.lein_keine_ordrspaenderung = _ErmittleWert<Boolean>(datensatz, "lein_keine_OrdRspAenderung");
            _Ergebnis.lein_wgru_keine_umsetzung = _ErmittleWert<Boolean>(datensatz, "lein_wgru_keine_Umsetzung");
            _Ergebnis.lein_bemerkungsfeld = _ErmittleWert<Boolean>(datensatz, "lein_Bemerkungsfeld");
            _Ergebnis.lein_key_vert = _ErmittleWert<Int32?>(datensatz, "lein_key_vert");
            _Ergebnis.lein_keine_ekbrutto_aenderung = _ErmittleWert<Boolean>(datensatz, "lein_keine_ekbrutto_aenderung");
            _Ergebnis.lein_keine_eknetto_aenderung = _ErmittleWert<Boolean>(datensatz, "lein_keine_eknetto_aenderung");
            _Ergebnis.lein_einheitlicher_liefertermin = _ErmittleWert<Boolean>(datensatz, "lein_einheitlicher_liefertermin");
            _Ergebnis.lein_lieferort = _ErmittleWert<Int32?>(datensatz, "lein_lieferort");
            _Ergebnis.lein_rechnungsempfaenger_filialebene = _ErmittleWert<Boolean>(datensatz, "lein_rechnungsempfaenger_filialebene");

            // Marks the loaded object as unchanged, matching the row it came from.
            _Ergebnis.Status = ElementStatus.Unveraendert;
            return _Ergebnis;
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Lein element)
        {
            // 33 entries, indices 0 to 32, cover every column of _SqlInsert. _SqlUpdate uses the
            // same set, with the two key entries in its WHERE clause.
            IDataParameter[] _Parameter = new IDataParameter[33];

            _Parameter[0] = Abfragen.ErzeugeParameter("@LeinMandant", element.lein_mandant);
            _Parameter[1] = Abfragen.ErzeugeParameter("@LeinKeyLief", element.lein_key_lief);
            _Parameter[2] = Abfragen.ErzeugeParameter("@LeinManuelleArtikelanlage", element.lein_manuelle_artikelanlage);
            _Parameter[3] = Abfragen.ErzeugeParameter("@LeinBestnrModellTausch", element.lein_bestnr_modell_tausch);
            _Parameter[4] = Abfragen.ErzeugeParameter("@LeinDoppelteBestnr", element.lein_doppelte_bestnr);
            _Parameter[5] = Abfragen.ErzeugeParameter("@LeinDoppelteModellnamen", element.lein_doppelte_modellnamen);
            _Parameter[6] = Abfragen.ErzeugeParameter("@LeinEansNachXMonatenLoeschen", element.lein_eans_nach_x_monaten_loeschen);
            _Parameter[7] = Abfragen.ErzeugeParameter("@LeinStellenFarbid", element.lein_stellen_farbid);
            _Parameter[8] = Abfragen.ErzeugeParameter("@LeinDefaultFarb", element.lein_default_farb);
            _Parameter[9] = Abfragen.ErzeugeParameter("@LeinDefaultMatr", element.lein_default_matr);
            _Parameter[10] = Abfragen.ErzeugeParameter("@LeinDefaultWgruSetzen", element.lein_default_wgru_setzen);
            _Parameter[11] = Abfragen.ErzeugeParameter("@LeinMappingFedasAufEas", element.lein_mapping_fedas_auf_eas);
            _Parameter[12] = Abfragen.ErzeugeParameter("@LeinVksollAusPricat", element.lein_vksoll_aus_pricat);
            _Parameter[13] = Abfragen.ErzeugeParameter("@LeinVksollInVkmond", element.lein_vksoll_in_vkmond);
            _Parameter[14] = Abfragen.ErzeugeParameter("@LeinEckpreisrundung", element.lein_eckpreisrundung);
            _Parameter[15] = Abfragen.ErzeugeParameter("@LeinEkUebernehmen", element.lein_ek_uebernehmen);
            _Parameter[16] = Abfragen.ErzeugeParameter("@LeinFarbidLiefHinterBestnr", element.lein_farbid_lief_hinter_bestnr);
            _Parameter[17] = Abfragen.ErzeugeParameter("@LeinIstBonusfaehig", element.lein_ist_bonusfaehig);
            _Parameter[18] = Abfragen.ErzeugeParameter("@LeinDefaultWgru", element.lein_default_wgru);
            _Parameter[19] = Abfragen.ErzeugeParameter("@LeinEditor", element.lein_editor);
            _Parameter[20] = Abfragen.ErzeugeParameter("@LeinEditdat", element.lein_editdat);
            _Parameter[21] = Abfragen.ErzeugeParameter("@LeinBenutzeSortimentEan", element.lein_benutze_sortiment_ean);
            _Parameter[22] = Abfragen.ErzeugeParameter("@LeinAuftragssplitting", element.lein_auftragssplitting);
            _Parameter[23] = Abfragen.ErzeugeParameter("@LeinKeineOrdRsp", element.lein_keine_ordrsp);
            _Parameter[24] = Abfragen.ErzeugeParameter("@LeinKeineOrdRspAenderung", element.lein_keine_ordrspaenderung);
            _Parameter[25] = Abfragen.ErzeugeParameter("@LeinWgruKeineUmsetzung", element.lein_wgru_keine_umsetzung);
            _Parameter[26] = Abfragen.ErzeugeParameter("@LeinBemerkungsfeld", element.lein_bemerkungsfeld);
            _Parameter[27] = Abfragen.ErzeugeParameter("@LeinKeyVert", element.lein_key_vert);
            _Parameter[28] = Abfragen.ErzeugeParameter("@LeinKeineEkbruttoAenderung", element.lein_keine_ekbrutto_aenderung);
            _Parameter[29] = Abfragen.ErzeugeParameter("@LeinKeineEknettoAenderung", element.lein_keine_eknetto_aenderung);
            _Parameter[30] = Abfragen.ErzeugeParameter("@LeinEinheitlicherLiefertermin", element.lein_einheitlicher_liefertermin);
            _Parameter[31] = Abfragen.ErzeugeParameter("@LeinLieferort", element.lein_lieferort);
            _Parameter[32] = Abfragen.ErzeugeParameter("@LeinRechnungsempfaengerFilialebene", element.lein_rechnungsempfaenger_filialebene);
            return _Parameter;
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Lein element)
        {
            // The two entries, the key pair, match the parameters of _SqlDelete and
            // _SqlSelectEinen.
            IDataParameter[] _Parameter = new IDataParameter[2];


            _Parameter[0] = Abfragen.ErzeugeParameter("@LeinMandant", element.lein_mandant);
            _Parameter[1] = Abfragen.ErzeugeParameter("@LeinKeyLief", element.lein_key_lief);

            return _Parameter;
        }

        protected override void _SetzeAktuelleFehlermeldungenFuer(Lein element)
        {
            // Each call replaces AktuelleFehlermeldungen with a fresh LeinPruefung result for this
            // element. LieferantEinstellungMapper copies that result after saving or deleting.
            AktuelleFehlermeldungen = new LeinPruefung().Pruefe(element);
        }
    }
}
