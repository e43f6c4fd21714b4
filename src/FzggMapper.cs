/*
 * Maps rows of dbo.fzgg to Fzgg objects and back by filling the SQL fields inherited from
 * DatenMapper and overriding its hooks. A row is keyed by fzgg_fedas and fzgg_refgg, and both
 * single-row statements, the delete parameters and the key check use exactly these two. Neither
 * the short list nor the full list query is restricted to a mandant.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GlobaleDefinitionen;
namespace ElvoNex.Datenzugriff
{
    public class FzggMapper : DatenMapper<Fzgg>, IFzggMapper
    {
        protected override
        void _DefiniereZusaetzlicheSqlStatements()
        {
      _SqlSelectKurzliste = "SELECT * FROM dbo.fzgg ";
        }

        protected override
        void _DefiniereGenerierteSqlStatements()
        {
      _SqlSelectAlle = "SELECT * FROM dbo.fzgg ";
      _SqlSelectEinen = "SELECT * FROM dbo.fzgg WHERE fzgg_fedas = @FzggFedas   AND fzgg_refgg = @FzggRefgg";
      _SqlDelete = "DELETE FROM dbo.fzgg WHERE fzgg_fedas = @FzggFedas   AND fzgg_refgg = @FzggRefgg";
      // Updates fzgg_aktiv, fzgg_editdat and fzgg_version. The edit date comes from the element
      // through @FzggEditdat rather than from the server, so it must be set on the element before
      // saving.
      _SqlUpdate = " UPDATE dbo.fzgg    SET fzgg_aktiv = @FzggAktiv,        fzgg_editdat = @FzggEditdat,        fzgg_version = @FzggVersion WHERE fzgg_fedas = @FzggFedas   AND fzgg_refgg = @FzggRefgg";
      _SqlInsert = "INSERT dbo.fzgg (fzgg_fedas, fzgg_refgg, fzgg_aktiv, fzgg_editdat,   fzgg_version) VALUES (@FzggFedas, @FzggRefgg, @FzggAktiv, @FzggEditdat,   @FzggVersion)";
      _SqlDeleteFuerFilter = "DELETE FROM dbo.fzgg ";              

        }

        protected override
        void _PruefeSchluesselFelder(Fzgg element)
        {
            // Throws an ArgumentException when either key part is null, empty or whitespace; no
            // other field is checked here.
            if (String.IsNullOrWhiteSpace(
                    element.fzgg_fedas) || 
                String.IsNullOrWhiteSpace(
                    element.fzgg_refgg))
                throw new ArgumentException();
           
        }
        
        public override
        Fzgg ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
      Fzgg loTemp = 
                 new Fzgg();
            loTemp.fzgg_fedas = 
                _ErmittleWert<string>(datensatz, "fzgg_fedas");
            loTemp.fzgg_refgg = 
                _ErmittleWert<string>(datensatz, "fzgg_refgg");
            loTemp.fzgg_aktiv = 
                _ErmittleWert<bool>(datensatz, "fzgg_aktiv");
            loTemp.fzgg_editdat = 
                _ErmittleWert<DateTime>(datensatz, "fzgg_editdat");
            loTemp.fzgg_version = 
                _ErmittleWert<string>(datensatz, "fzgg_version");
      // Loaded objects start as Unverändert, so they carry no pending change.
      loTemp.Status = ElementStatus.Unverändert;
      return loTemp;
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Fzgg element)
        {
      // One list serves both _SqlInsert and _SqlUpdate, so every @ name used in either statement
      // must appear here; the two key parameters feed the WHERE clause of the update.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@FzggFedas", element.fzgg_fedas),
        Abfragen.ErzeugeParameter("@FzggRefgg", element.fzgg_refgg),
        Abfragen.ErzeugeParameter("@FzggAktiv", element.fzgg_aktiv),
        Abfragen.ErzeugeParameter("@FzggEditdat", element.fzgg_editdat),
        Abfragen.ErzeugeParameter("@FzggVersion", element.fzgg_version)
        };
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerLoeschung(Fzgg element)
        {
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@FzggFedas", element.fzgg_fedas),
        Abfragen.ErzeugeParameter("@FzggRefgg", element.fzgg_refgg)
        };
        }

        protected override
        void _SetzeAktuelleFehlermeldungenFuer(Fzgg element)
        {
            // Replaces AktuelleFehlermeldungen with the outcome of a fresh FzggPruefung for this
            // element.
            AktuelleFehlermeldungen = new FzggPruefung().Pruefe(element);
        }

    }
}
