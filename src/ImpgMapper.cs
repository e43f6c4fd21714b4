/*
 * Maps rows of dbo.impg to Impg objects and provides the SQL and parameters to read, insert,
 * update and delete them. A row is identified by four values: impg_mandant, impg_key_impk,
 * impg_key_impa and impg_key_impg. They appear in the WHERE clauses of _SqlSelectEinen, _SqlUpdate
 * and _SqlDelete and in the deletion parameter list. The statement texts are split between
 * _DefiniereZusaetzlicheSqlStatements and _DefiniereGenerierteSqlStatements, and the parameter
 * builders reuse their placeholder names. Validation is handed to ImpgPruefung.
 */
using System;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{    
    public class ImpgMapper : DatenMapper<Impg>, IImpgMapper
    {
       
		protected override void _DefiniereZusaetzlicheSqlStatements()
		{
          // Reads only impg_mandant for each row of the Mandant.
          _SqlSelectKurzliste =
              @"SELECT impg_mandant FROM dbo.impg WHERE impg_mandant = @Mandant";
		}

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // Unlike the impa reads, there is no join here, so every impg row of the Mandant is
            // returned.
            _SqlSelectAlle =
                @"SELECT * FROM dbo.impg WHERE impg_mandant = @Mandant";
            // Uses its own placeholders @ImpgMandant and so on, not @Mandant, so it pairs with the
            // deletion parameter list rather than with the filter queries.
            _SqlSelectEinen =
                @"SELECT * FROM impg WHERE impg_mandant = @ImpgMandant   AND impg_key_impk = @ImpgKeyImpk   AND impg_key_impa = @ImpgKeyImpa   AND impg_key_impg = @ImpgKeyImpg";
            _SqlDelete =
                @"DELETE FROM impg WHERE impg_mandant = @ImpgMandant   AND impg_key_impk = @ImpgKeyImpk   AND impg_key_impa = @ImpgKeyImpa   AND impg_key_impg = @ImpgKeyImpg";
            // Sets all ten non-key columns. The four key columns appear only in the WHERE clause,
            // so an update cannot change them.
            _SqlUpdate =
                @" UPDATE impg    SET impg_ean = @ImpgEan,        impg_groesse = @ImpgGroesse,        impg_ek_waehrung = @ImpgEkWaehrung,        impg_vk_waehrung = @ImpgVkWaehrung,        impg_ek_netto = @ImpgEkNetto,        impg_vk_soll = @ImpgVkSoll,        impg_vk_mond = @ImpgVkMond,        impg_status = @ImpgStatus,        impg_editor = @ImpgEditor,        impg_editdat = @ImpgEditdat WHERE impg_mandant = @ImpgMandant   AND impg_key_impk = @ImpgKeyImpk   AND impg_key_impa = @ImpgKeyImpa   AND impg_key_impg = @ImpgKeyImpg";
            // Lists all 14 columns in the same order as the parameter list below.
            _SqlInsert =
                @"INSERT impg (impg_mandant, impg_key_impk, impg_key_impa, impg_key_impg,   impg_ean, impg_groesse, impg_ek_waehrung, impg_vk_waehrung,   impg_ek_netto, impg_vk_soll, impg_vk_mond, impg_status,   impg_editor, impg_editdat) VALUES (@ImpgMandant, @ImpgKeyImpk, @ImpgKeyImpa, @ImpgKeyImpg,   @ImpgEan, @ImpgGroesse, @ImpgEkWaehrung, @ImpgVkWaehrung,   @ImpgEkNetto, @ImpgVkSoll, @ImpgVkMond, @ImpgStatus,   @ImpgEditor, @ImpgEditdat)";

			// Deletes every impg row of one Mandant through @Mandant.
			_SqlDeleteFuerFilter = "DELETE FROM impg WHERE impg_mandant = @Mandant";
        }

		/// <summary>
		/// Only the Mandant part of the key is checked, and a value of 0 throws. The three other
		/// keys are accepted as they are.
		/// </summary>
		protected override void _PruefeSchluesselFelder(Impg element)
		{
			if (element.impg_mandant <= 0) throw new ArgumentException();
		}

        /// <summary>
        /// impg_ek_netto, impg_vk_soll and impg_vk_mond are the only properties read as nullable
        /// types here.
        /// </summary>
        public override Impg ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            var result = new Impg
                         {
                             impg_mandant = _ErmittleWert<byte>(datensatz, "impg_mandant"),
                             impg_key_impk = _ErmittleWert<int>(datensatz, "impg_key_impk"),
                             impg_key_impa = _ErmittleWert<int>(datensatz, "impg_key_impa"),
                             impg_key_impg = _ErmittleWert<int>(datensatz, "impg_key_impg"),
                             impg_ean = _ErmittleWert<string>(datensatz, "impg_ean"),
                             impg_groesse = _ErmittleWert<string>(datensatz, "impg_groesse"),
                             impg_ek_waehrung = _ErmittleWert<string>(datensatz, "impg_ek_waehrung"),
                             impg_vk_waehrung = _ErmittleWert<string>(datensatz, "impg_vk_waehrung"),
                             impg_ek_netto = _ErmittleWert<decimal?>(datensatz, "impg_ek_netto"),
                             impg_vk_soll = _ErmittleWert<decimal?>(datensatz, "impg_vk_soll"),
                             impg_vk_mond = _ErmittleWert<decimal?>(datensatz, "impg_vk_mond"),
                             impg_status = _ErmittleWert<byte>(datensatz, "impg_status"),
                             impg_editor = _ErmittleWert<short>(datensatz, "impg_editor"),
                             impg_editdat = _ErmittleWert<DateTime>(datensatz, "impg_editdat")
                         };

            // Objects built from a record are marked ElementStatus.Original before they are
            // returned.
            result.Status = ElementStatus.Original;

            return result;
        }

        /// <summary>
        /// Provides 14 parameters, covering every placeholder of _SqlInsert and _SqlUpdate.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Impg element)
        {
            return new[] { 
                        Abfragen.ErzeugeParameter("@ImpgMandant", element.impg_mandant), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpk", element.impg_key_impk), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpa", element.impg_key_impa), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpg", element.impg_key_impg), 
                        Abfragen.ErzeugeParameter("@ImpgEan", element.impg_ean), 
                        Abfragen.ErzeugeParameter("@ImpgGroesse", element.impg_groesse), 
                        Abfragen.ErzeugeParameter("@ImpgEkWaehrung", element.impg_ek_waehrung), 
                        Abfragen.ErzeugeParameter("@ImpgVkWaehrung", element.impg_vk_waehrung), 
                        Abfragen.ErzeugeParameter("@ImpgEkNetto", element.impg_ek_netto), 
                        Abfragen.ErzeugeParameter("@ImpgVkSoll", element.impg_vk_soll), 
                        Abfragen.ErzeugeParameter("@ImpgVkMond", element.impg_vk_mond), 
                        Abfragen.ErzeugeParameter("@ImpgStatus", element.impg_status), 
                        Abfragen.ErzeugeParameter("@ImpgEditor", element.impg_editor), 
                        Abfragen.ErzeugeParameter("@ImpgEditdat", element.impg_editdat) };
        }

        /// <summary>
        /// Binds the four key placeholders shared by _SqlDelete and _SqlSelectEinen.
        /// </summary>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Impg element)
        {
            return new[] { 
                        Abfragen.ErzeugeParameter("@ImpgMandant", element.impg_mandant), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpk", element.impg_key_impk), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpa", element.impg_key_impa), 
                        Abfragen.ErzeugeParameter("@ImpgKeyImpg", element.impg_key_impg) };
        }

    	/// <summary>
    	/// Overwrites AktuelleFehlermeldungen with the result of ImpgPruefung.Pruefe for this
    	/// element.
    	/// </summary>
    	protected override void _SetzeAktuelleFehlermeldungenFuer(Impg element)
    	{
    		AktuelleFehlermeldungen = new ImpgPruefung().Pruefe(element);
			
    	}
    }
}
