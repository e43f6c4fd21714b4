/*
 * Maps rows of dbo.kums to Kums objects and back by filling the SQL fields inherited from
 * DatenMapper and overriding its hooks. A row is identified by five columns: kums_kategorie,
 * kums_imp_bez, kums_imp_art, kums_key_dimk and kums_mandant. The single-row select, delete and
 * update compare every one of them. The list queries and the filtered delete are scoped to one
 * mandant through @Mandant, while the single-row statements take the mandant as @KumsMandant.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GlobaleDefinitionen;
namespace ElvoNex.Datenzugriff
{
    public class KumsMapper : DatenMapper<Kums>, IKumsMapper
    {
        protected override
        void _DefiniereZusaetzlicheSqlStatements()
        {
      // Returns only the kums_mandant column, one row for each stored record of the bound mandant.
      _SqlSelectKurzliste = "SELECT kums_mandant FROM dbo.kums WHERE kums_mandant = @Mandant";
        }

        protected override
        void _DefiniereGenerierteSqlStatements()
        {
      _SqlSelectAlle = "SELECT * FROM dbo.kums WHERE kums_mandant = @Mandant";
      // All five key columns must match, so two rows that differ only in kums_key_dimk are
      // separate records.
      _SqlSelectEinen = "SELECT * FROM dbo.kums WHERE kums_kategorie = @KumsKategorie   AND kums_imp_bez = @KumsImpBez   AND kums_imp_art = @KumsImpArt   AND kums_key_dimk = @KumsKeyDimk   AND kums_mandant = @KumsMandant";
      _SqlDelete = "DELETE FROM dbo.kums WHERE kums_kategorie = @KumsKategorie   AND kums_imp_bez = @KumsImpBez   AND kums_imp_art = @KumsImpArt   AND kums_key_dimk = @KumsKeyDimk   AND kums_mandant = @KumsMandant";
      // Changes only kums_wawi_key, kums_wawi_bez, kums_status and the two edit fields. The five
      // key columns appear only in the WHERE clause, so an update never alters them.
      _SqlUpdate = " UPDATE dbo.kums    SET kums_wawi_key = @KumsWawiKey,        kums_wawi_bez = @KumsWawiBez,        kums_status = @KumsStatus,        kums_editdat = @KumsEditdat,        kums_editor = @KumsEditor WHERE kums_kategorie = @KumsKategorie   AND kums_imp_bez = @KumsImpBez   AND kums_imp_art = @KumsImpArt   AND kums_key_dimk = @KumsKeyDimk   AND kums_mandant = @KumsMandant";
      _SqlInsert = "INSERT dbo.kums (kums_kategorie, kums_imp_bez, kums_imp_art, kums_key_dimk,   kums_mandant, kums_wawi_key, kums_wawi_bez, kums_status,   kums_editdat, kums_editor) VALUES (@KumsKategorie, @KumsImpBez, @KumsImpArt, @KumsKeyDimk,   @KumsMandant, @KumsWawiKey, @KumsWawiBez, @KumsStatus,   @KumsEditdat, @KumsEditor)";
      _SqlDeleteFuerFilter = "DELETE FROM dbo.kums WHERE kums_mandant = @Mandant";              
        }

        protected override
        void _PruefeSchluesselFelder(Kums element)
        {
            // Throws an ArgumentException when any of the three text key parts is null, empty or
            // whitespace, or when the mandant is 0 or below; kums_key_dimk is not examined.
            if (String.IsNullOrWhiteSpace(
                    element.kums_kategorie) || 
                String.IsNullOrWhiteSpace(
                    element.kums_imp_bez) || 
                String.IsNullOrWhiteSpace(
                    element.kums_imp_art) || 
                    element.kums_mandant <= 0)
                throw new ArgumentException();
           
        }
        
        public override
        Kums ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
      Kums loTemp = 
                 new Kums();
            loTemp.kums_kategorie = 
                _ErmittleWert<string>(datensatz, "kums_kategorie");
            loTemp.kums_imp_bez = 
                _ErmittleWert<string>(datensatz, "kums_imp_bez");
            loTemp.kums_imp_art = 
                _ErmittleWert<string>(datensatz, "kums_imp_art");
            loTemp.kums_key_dimk = 
                _ErmittleWert<int>(datensatz, "kums_key_dimk");
            loTemp.kums_mandant = 
                _ErmittleWert<byte>(datensatz, "kums_mandant");
            loTemp.kums_wawi_key = 
                _ErmittleWert<string>(datensatz, "kums_wawi_key");
            loTemp.kums_wawi_bez = 
                _ErmittleWert<string>(datensatz, "kums_wawi_bez");
            // Read as a nullable Boolean, so a NULL status stays null instead of becoming false.
            // The same value goes back to @KumsStatus on save.
            loTemp.kums_status = 
                _ErmittleWert<Boolean?>(datensatz, "kums_status");
            loTemp.kums_editdat = 
                _ErmittleWert<DateTime>(datensatz, "kums_editdat");
            loTemp.kums_editor = 
                _ErmittleWert<short>(datensatz, "kums_editor");
      loTemp.Status = ElementStatus.Unverändert;
      return loTemp;
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Kums element)
        {
      // Ten parameters in the column order of _SqlInsert. The update uses the same list and takes
      // the five key values for its WHERE clause.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@KumsKategorie", element.kums_kategorie),
        Abfragen.ErzeugeParameter("@KumsImpBez", element.kums_imp_bez),
        Abfragen.ErzeugeParameter("@KumsImpArt", element.kums_imp_art),
        Abfragen.ErzeugeParameter("@KumsKeyDimk", element.kums_key_dimk),
        Abfragen.ErzeugeParameter("@KumsMandant", element.kums_mandant),
        Abfragen.ErzeugeParameter("@KumsWawiKey", element.kums_wawi_key),
        Abfragen.ErzeugeParameter("@KumsWawiBez", element.kums_wawi_bez),
        Abfragen.ErzeugeParameter("@KumsStatus", element.kums_status),
        Abfragen.ErzeugeParameter("@KumsEditdat", element.kums_editdat),
        Abfragen.ErzeugeParameter("@KumsEditor", element.kums_editor)
        };
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerLoeschung(Kums element)
        {
      // These are the same five key values that the WHERE clauses of _SqlSelectEinen and
      // _SqlDelete compare.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@KumsKategorie", element.kums_kategorie),
        Abfragen.ErzeugeParameter("@KumsImpBez", element.kums_imp_bez),
        Abfragen.ErzeugeParameter("@KumsImpArt", element.kums_imp_art),
        Abfragen.ErzeugeParameter("@KumsKeyDimk", element.kums_key_dimk),
        Abfragen.ErzeugeParameter("@KumsMandant", element.kums_mandant)
        };
        }

        protected override
        void _SetzeAktuelleFehlermeldungenFuer(Kums element)
        {
            // Replaces AktuelleFehlermeldungen with the result of a fresh KumsPruefung for this
            // element.
            AktuelleFehlermeldungen = new KumsPruefung().Pruefe(element);
        }
    }
}
