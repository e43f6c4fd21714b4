/*
 * Maps rows of the impk table to Impk objects and back by filling the SQL fields inherited from
 * DatenMapper and overriding its hooks. Every row belongs to a mandant. The short list, the full
 * list and the filtered delete are bound to @Mandant, while the single-row select, delete, update
 * and insert use the pair @ImpkMandant and @ImpkKeyImpk. The single-row statements name impk
 * without the dbo schema, so SQL Server resolves that name through the default schema of the
 * connection's user.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GlobaleDefinitionen;
namespace ElvoNex.Datenzugriff
{
    public class ImpkMapper : DatenMapper<Impk>, IImpkMapper
    {
        protected override
        void _DefiniereZusaetzlicheSqlStatements()
        {
      // Returns only the impk_mandant column, one row for each stored record of the bound mandant.
      _SqlSelectKurzliste = "SELECT impk_mandant FROM dbo.impk WHERE impk_mandant = @Mandant";
        }

        protected override
        void _DefiniereGenerierteSqlStatements()
        {
      // The full list is limited to one mandant, so a caller must always supply @Mandant.
      _SqlSelectAlle = "SELECT * FROM dbo.impk WHERE impk_mandant = @Mandant";
      _SqlSelectEinen = "SELECT * FROM impk WHERE impk_mandant = @ImpkMandant   AND impk_key_impk = @ImpkKeyImpk";
      _SqlDelete = "DELETE FROM impk WHERE impk_mandant = @ImpkMandant   AND impk_key_impk = @ImpkKeyImpk";
      // Rewrites all ten non-key columns from the element, including impk_editdat; the server sets
      // no value here.
      _SqlUpdate = " UPDATE impk    SET impk_format = @ImpkFormat,        impk_dateiname = @ImpkDateiname,        impk_ersteller = @ImpkErsteller,        impk_empfaenger = @ImpkEmpfaenger,        impk_erstelldatum = @ImpkErstelldatum,        impk_nachrichtenid = @ImpkNachrichtenid,        impk_nachrichtennr = @ImpkNachrichtennr,        impk_status = @ImpkStatus,        impk_editor = @ImpkEditor,        impk_editdat = @ImpkEditdat WHERE impk_mandant = @ImpkMandant   AND impk_key_impk = @ImpkKeyImpk";
      _SqlInsert = "INSERT impk (impk_mandant, impk_key_impk, impk_format, impk_dateiname,   impk_ersteller, impk_empfaenger, impk_erstelldatum, impk_nachrichtenid,   impk_nachrichtennr, impk_status, impk_editor, impk_editdat) VALUES (@ImpkMandant, @ImpkKeyImpk, @ImpkFormat, @ImpkDateiname,   @ImpkErsteller, @ImpkEmpfaenger, @ImpkErstelldatum, @ImpkNachrichtenid,   @ImpkNachrichtennr, @ImpkStatus, @ImpkEditor, @ImpkEditdat)";
      _SqlDeleteFuerFilter = "DELETE FROM impk WHERE impk_mandant = @Mandant";              
        }

        protected override
        void _PruefeSchluesselFelder(Impk element)
        {
            // Only the mandant is checked: a mandant of 0 or below throws an ArgumentException,
            // and impk_key_impk is not examined here.
            if (    element.impk_mandant <= 0)
                throw new ArgumentException();
           
        }
        
        public override
        Impk ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
      Impk loTemp = 
                 new Impk();
            // Twelve columns are read by name. impk_mandant and impk_status are read as byte,
            // impk_editor as short, the two date columns as DateTime, impk_key_impk and
            // impk_nachrichtenid as int, and the rest as string.
            loTemp.impk_mandant = 
                _ErmittleWert<byte>(datensatz, "impk_mandant");
            loTemp.impk_key_impk = 
                _ErmittleWert<int>(datensatz, "impk_key_impk");
            loTemp.impk_format = 
                _ErmittleWert<string>(datensatz, "impk_format");
            loTemp.impk_dateiname = 
                _ErmittleWert<string>(datensatz, "impk_dateiname");
            loTemp.impk_ersteller = 
                _ErmittleWert<string>(datensatz, "impk_ersteller");
            loTemp.impk_empfaenger = 
                _ErmittleWert<string>(datensatz, "impk_empfaenger");
            loTemp.impk_erstelldatum = 
                _ErmittleWert<DateTime>(datensatz, "impk_erstelldatum");
            loTemp.impk_nachrichtenid = 
                _ErmittleWert<int>(datensatz, "impk_nachrichtenid");
            loTemp.impk_nachrichtennr = 
                _ErmittleWert<string>(datensatz, "impk_nachrichtennr");
            loTemp.impk_status = 
                _ErmittleWert<byte>(datensatz, "impk_status");
            loTemp.impk_editor = 
                _ErmittleWert<short>(datensatz, "impk_editor");
            loTemp.impk_editdat = 
                _ErmittleWert<DateTime>(datensatz, "impk_editdat");
      // Marks the object Unverändert so that a freshly loaded row has no pending change.
      loTemp.Status = ElementStatus.Unverändert;
      return loTemp;
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Impk element)
        {
      // Shared by insert and update. The twelve names cover every @ placeholder of _SqlInsert, and
      // the update uses the same set, with the two key parameters in its WHERE clause.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@ImpkMandant", element.impk_mandant),
        Abfragen.ErzeugeParameter("@ImpkKeyImpk", element.impk_key_impk),
        Abfragen.ErzeugeParameter("@ImpkFormat", element.impk_format),
        Abfragen.ErzeugeParameter("@ImpkDateiname", element.impk_dateiname),
        Abfragen.ErzeugeParameter("@ImpkErsteller", element.impk_ersteller),
        Abfragen.ErzeugeParameter("@ImpkEmpfaenger", element.impk_empfaenger),
        Abfragen.ErzeugeParameter("@ImpkErstelldatum", element.impk_erstelldatum),
        Abfragen.ErzeugeParameter("@ImpkNachrichtenid", element.impk_nachrichtenid),
        Abfragen.ErzeugeParameter("@ImpkNachrichtennr", element.impk_nachrichtennr),
        Abfragen.ErzeugeParameter("@ImpkStatus", element.impk_status),
        Abfragen.ErzeugeParameter("@ImpkEditor", element.impk_editor),
        Abfragen.ErzeugeParameter("@ImpkEditdat", element.impk_editdat)
        };
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerLoeschung(Impk element)
        {
      // A delete needs only the two key values that _SqlDelete compares.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@ImpkMandant", element.impk_mandant),
        Abfragen.ErzeugeParameter("@ImpkKeyImpk", element.impk_key_impk)
        };
        }

        protected override
        void _SetzeAktuelleFehlermeldungenFuer(Impk element)
        {
            // Overwrites AktuelleFehlermeldungen with what a new ImpkPruefung reports for this
            // element.
            AktuelleFehlermeldungen = new ImpkPruefung().Pruefe(element);
        }
    }
}
