/*
 * Maps rows of dbo.impa to Impa objects and provides the SQL and parameters to read, insert,
 * update and delete them for a Mandant. The select texts join dbo.sais to fetch sais_jzkz, which
 * ErzeugeDatenObjektAus stores in impa_jzkz, while the write texts touch impa columns only. A row
 * is addressed by impa_mandant, impa_key_impk and impa_key_impa. These same three values are bound
 * by _ErstelleParameterListeFuerLoeschung and used in the WHERE clauses of _SqlSelectEinen,
 * _SqlUpdate and _SqlDelete. Validation is handed to ImpaPruefung, and its result becomes
 * AktuelleFehlermeldungen.
 */
using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{    
    public class ImpaMapper : DatenMapper<Impa>, IImpaMapper
    {
       
		protected override void _DefiniereZusaetzlicheSqlStatements()
		{
          // Reads only impa_mandant for each row of the Mandant.
          _SqlSelectKurzliste =
              @"SELECT impa_mandant FROM dbo.impa WHERE impa_mandant = @Mandant";
          // The inner JOIN drops every impa row that has no sais row with the same Mandant and
          // impa_key_saison. That includes rows with a NULL impa_key_saison, because NULL never
          // satisfies an equality join.
          _SqlSelectAlle =
              @"SELECT impa.*, sais_jzkz FROM dbo.impa JOIN dbo.sais ON sais_mandant = impa_mandant AND sais_key_saison = impa_key_saison " +
			  "WHERE impa_mandant = @Mandant";
          // Uses the same join as _SqlSelectAlle, filtered by the three key placeholders. An Impa
          // whose saison has no sais row is therefore not found by key either.
          _SqlSelectEinen =
              @"SELECT impa.*, sais_jzkz FROM dbo.impa JOIN dbo.sais ON sais_mandant = impa_mandant AND sais_key_saison = impa_key_saison " +
			  "WHERE impa_mandant = @ImpaMandant   AND impa_key_impk = @ImpaKeyImpk   AND impa_key_impa = @ImpaKeyImpa";
		} 

        /// <summary>
        /// impa_jzkz is the only property read from a column of another table, sais_jzkz, so this
        /// method relies on the query selecting that column too.
        /// </summary>
        public override Impa ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
          var result = new Impa
                       {
                           impa_mandant = _ErmittleWert<byte>(datensatz, "impa_mandant"),
                           impa_key_impk = _ErmittleWert<int>(datensatz, "impa_key_impk"),
                           impa_key_impa = _ErmittleWert<int>(datensatz, "impa_key_impa"),
                           impa_aktion = _ErmittleWert<string>(datensatz, "impa_aktion"),
                           impa_gln_hersteller = _ErmittleWert<string>(datensatz, "impa_gln_hersteller"),
                           impa_warengrp = _ErmittleWert<string>(datensatz, "impa_warengrp"),
                           impa_warengrp_bez = _ErmittleWert<string>(datensatz, "impa_warengrp_bez"),
                           impa_lianr = _ErmittleWert<string>(datensatz, "impa_lianr"),
                           impa_libez = _ErmittleWert<string>(datensatz, "impa_libez"),
                           impa_farbe = _ErmittleWert<string>(datensatz, "impa_farbe"),
                           impa_farbe_bez = _ErmittleWert<string>(datensatz, "impa_farbe_bez"),
                           impa_key_saison = _ErmittleWert<short?>(datensatz, "impa_key_saison"),
                           impa_sais_bez = _ErmittleWert<string>(datensatz, "impa_sais_bez"),
							impa_jzkz = _ErmittleWert<byte>(datensatz, "sais_jzkz"),
                           impa_trademark = _ErmittleWert<string>(datensatz, "impa_trademark"),
                           impa_trademark_bez = _ErmittleWert<string>(datensatz, "impa_trademark_bez"),
                           impa_mwst_typ = _ErmittleWert<short>(datensatz, "impa_mwst_typ"),
                           impa_mwst_satz = _ErmittleWert<decimal?>(datensatz, "impa_mwst_satz"),
                           impa_key_mwkz = _ErmittleWert<short?>(datensatz, "impa_key_mwkz"),
                           impa_beschreibung = _ErmittleWert<string>(datensatz, "impa_beschreibung"),
                           impa_onlineshop_beschreibung = _ErmittleWert<string>(datensatz, "impa_onlineshop_beschreibung"),
                           impa_status = _ErmittleWert<byte>(datensatz, "impa_status"),
                           impa_editor = _ErmittleWert<short>(datensatz, "impa_editor"),
                           impa_editdat = _ErmittleWert<DateTime>(datensatz, "impa_editdat"),
                       };

          // Every object built from a record leaves this method marked ElementStatus.Original.
          result.Status = ElementStatus.Original;

          return result;
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // Deletes only the row matching all three key columns.
            _SqlDelete =
                @"DELETE FROM impa WHERE impa_mandant = @ImpaMandant   AND impa_key_impk = @ImpaKeyImpk   AND impa_key_impa = @ImpaKeyImpa";
            // Sets all 20 non-key columns. The three keys appear only in the WHERE clause, so an
            // update cannot change a key.
            _SqlUpdate =
                @" UPDATE impa    SET impa_aktion = @ImpaAktion,        impa_gln_hersteller = @ImpaGlnHersteller,        impa_warengrp = @ImpaWarengrp,        impa_warengrp_bez = @ImpaWarengrpBez,        impa_lianr = @ImpaLianr,        impa_libez = @ImpaLibez,        impa_farbe = @ImpaFarbe,        impa_farbe_bez = @ImpaFarbeBez,        impa_key_saison = @ImpaKeySaison,        impa_sais_bez = @ImpaSaisBez,        impa_trademark = @ImpaTrademark,        impa_trademark_bez = @ImpaTrademarkBez,        impa_mwst_typ = @ImpaMwstTyp,        impa_mwst_satz = @ImpaMwstSatz,        impa_key_mwkz = @ImpaKeyMwkz,        impa_beschreibung = @ImpaBeschreibung,        impa_onlineshop_beschreibung = @ImpaOnlineshopBeschreibung,        impa_status = @ImpaStatus,        impa_editor = @ImpaEditor,        impa_editdat = @ImpaEditdat WHERE impa_mandant = @ImpaMandant   AND impa_key_impk = @ImpaKeyImpk   AND impa_key_impa = @ImpaKeyImpa";
            // Writes impa columns only. impa_jzkz comes from sais and has no column here.
            _SqlInsert =
                @"INSERT impa (impa_mandant, impa_key_impk, impa_key_impa, impa_aktion,   impa_gln_hersteller, impa_warengrp, impa_warengrp_bez, impa_lianr,   impa_libez, impa_farbe, impa_farbe_bez, impa_key_saison,   impa_sais_bez, impa_trademark, impa_trademark_bez, impa_mwst_typ,   impa_mwst_satz, impa_key_mwkz, impa_beschreibung, impa_onlineshop_beschreibung,   impa_status, impa_editor, impa_editdat) VALUES (@ImpaMandant, @ImpaKeyImpk, @ImpaKeyImpa, @ImpaAktion,   @ImpaGlnHersteller, @ImpaWarengrp, @ImpaWarengrpBez, @ImpaLianr,   @ImpaLibez, @ImpaFarbe, @ImpaFarbeBez, @ImpaKeySaison,   @ImpaSaisBez, @ImpaTrademark, @ImpaTrademarkBez, @ImpaMwstTyp,   @ImpaMwstSatz, @ImpaKeyMwkz, @ImpaBeschreibung, @ImpaOnlineshopBeschreibung,   @ImpaStatus, @ImpaEditor, @ImpaEditdat)";

			// Removes every impa row of one Mandant, bound through @Mandant instead of the key
			// placeholders.
			_SqlDeleteFuerFilter = "DELETE FROM impa WHERE impa_mandant = @Mandant";
        }

		/// <summary>
		/// Rejects an element whose impa_mandant is 0. A byte cannot be negative, so &lt;= 0 only
		/// catches 0. The other two key parts are not checked.
		/// </summary>
		protected override void _PruefeSchluesselFelder(Impa element)
		{
			if (element.impa_mandant <= 0) throw new ArgumentException();
		}

        /// <summary>
        /// Provides all 23 placeholders of _SqlInsert and _SqlUpdate, keys included. impa_jzkz is
        /// not bound because neither statement writes it.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Impa element)
        {
            return new[] { 
                        Abfragen.ErzeugeParameter("@ImpaMandant", element.impa_mandant), 
                        Abfragen.ErzeugeParameter("@ImpaKeyImpk", element.impa_key_impk), 
                        Abfragen.ErzeugeParameter("@ImpaKeyImpa", element.impa_key_impa), 
                        Abfragen.ErzeugeParameter("@ImpaAktion", element.impa_aktion), 
                        Abfragen.ErzeugeParameter("@ImpaGlnHersteller", element.impa_gln_hersteller), 
                        Abfragen.ErzeugeParameter("@ImpaWarengrp", element.impa_warengrp), 
                        Abfragen.ErzeugeParameter("@ImpaWarengrpBez", element.impa_warengrp_bez), 
                        Abfragen.ErzeugeParameter("@ImpaLianr", element.impa_lianr), 
                        Abfragen.ErzeugeParameter("@ImpaLibez", element.impa_libez), 
                        Abfragen.ErzeugeParameter("@ImpaFarbe", element.impa_farbe), 
                        Abfragen.ErzeugeParameter("@ImpaFarbeBez", element.impa_farbe_bez), 
                        Abfragen.ErzeugeParameter("@ImpaKeySaison", element.impa_key_saison), 
                        Abfragen.ErzeugeParameter("@ImpaSaisBez", element.impa_sais_bez), 
                        Abfragen.ErzeugeParameter("@ImpaTrademark", element.impa_trademark), 
                        Abfragen.ErzeugeParameter("@ImpaTrademarkBez", element.impa_trademark_bez), 
                        Abfragen.ErzeugeParameter("@ImpaMwstTyp", element.impa_mwst_typ), 
                        Abfragen.ErzeugeParameter("@ImpaMwstSatz", element.impa_mwst_satz), 
                        Abfragen.ErzeugeParameter("@ImpaKeyMwkz", element.impa_key_mwkz), 
                        Abfragen.ErzeugeParameter("@ImpaBeschreibung", element.impa_beschreibung), 
                        Abfragen.ErzeugeParameter("@ImpaOnlineshopBeschreibung", element.impa_onlineshop_beschreibung), 
                        Abfragen.ErzeugeParameter("@ImpaStatus", element.impa_status), 
                        Abfragen.ErzeugeParameter("@ImpaEditor", element.impa_editor), 
                        Abfragen.ErzeugeParameter("@ImpaEditdat", element.impa_editdat) };
        }

        /// <summary>
        /// Binds the three key placeholders of _SqlDelete, which are also the ones _SqlSelectEinen
        /// uses.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Impa element)
        {
            return new[] { 
                        Abfragen.ErzeugeParameter("@ImpaMandant", element.impa_mandant), 
                        Abfragen.ErzeugeParameter("@ImpaKeyImpk", element.impa_key_impk), 
                        Abfragen.ErzeugeParameter("@ImpaKeyImpa", element.impa_key_impa) };
        }

    	/// <summary>
    	/// Replaces the messages with the result of ImpaPruefung.Pruefe for this element, so
    	/// earlier messages are not kept.
    	/// </summary>
    	protected override void _SetzeAktuelleFehlermeldungenFuer(Impa element)
    	{
    		AktuelleFehlermeldungen = new ImpaPruefung().Pruefe(element);
			
    	}
    }
}
