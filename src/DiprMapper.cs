/*
 * Maps rows of the dbo.dipr table to Dipr objects and back through the hooks of the generic
 * DatenMapper base. It adds one query of its own that returns all rows of the current tenant for a
 * given EAN number and import type. That query stores the server parameter in an instance field
 * first, and the parameter builder then reads the tenant from that field, so the two methods
 * depend on that order. Rows are read with direct casts and trimming rather than the base helper.
 * A single row is identified by seven columns.
 */
using DatenbankZugriff;
using ElvoNex.Interfaces.Datenzugriff;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Data;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Klasse für die Abbildung der Datenbanktabelle DIPR
    /// </summary>
    public class DiprMapper : DatenMapper<Dipr>, IDiprMapper
    {
        #region Public Methoden

        const string _SelectFuerEan = "SELECT * FROM dbo.dipr WHERE dipr_mandant = @DiprMandant AND dipr_eannr = @DiprEan AND dipr_imp_art IN (@DiprImpArt)";
        /// <summary>
        /// Holds the server parameter of the most recent HoleAlleFuerArtikelMitEanUndImportArt
        /// call; _ErstelleParameterListe reads the tenant from it.
        /// </summary>
        private ServerParameter _AktuelleServerparameter;

        /// <inheritdoc cref="IDiprMapper.HoleAlleFuerArtikelMitEanUndImportArt(ServerParameter, string, string)"/>
        public IList<Dipr> HoleAlleFuerArtikelMitEanUndImportArt(ServerParameter serverParameter, String ean, String importArt)
        {
            // Must be assigned before _ErstelleParameterListe runs on the next line, because that
            // method reads the tenant from this field.
            _AktuelleServerparameter = serverParameter;
            IList<Dipr> ergebnis = new List<Dipr>();
            // The query runs as plain text with three parameters; the connection comes from
            // serverParameter inside Abfragen.ErstelleReader.
            IDataReader abfrageErgebnis = Abfragen.ErstelleReader(serverParameter, _SelectFuerEan, _ErstelleParameterListe(ean, importArt), CommandType.Text);
            // Each row is turned into a Dipr by the same reader used for the base mapper's
            // queries. If nothing matches, the method returns an empty list, not null.
            while (abfrageErgebnis.Read())
            {
                ergebnis.Add(ErzeugeDatenObjektAus(abfrageErgebnis));
            }
            // The reader is closed only after every row has been read, because each
            // ErzeugeDatenObjektAus call reads from its current row.
            abfrageErgebnis.Close();
            return ergebnis;
        }

        /// <summary>
        /// Builds the three parameters for the EAN query. It reads _AktuelleServerparameter, so it
        /// depends on that field having been set first.
        /// </summary>
        protected IDataParameter[] _ErstelleParameterListe(String ean, String importArt)
        {
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DiprMandant", _AktuelleServerparameter.Mandant),
                Abfragen.ErzeugeParameter("@DiprEan", ean ),
                Abfragen.ErzeugeParameter("@DiprImpArt", importArt)
            };
        }


        #endregion

        #region Abgeleitete Methoden
        /// <inheritdoc cref="DatenMapper{Dipr}._DefiniereGenerierteSqlStatements"/>
        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The list query uses @Mandant, while the EAN query above uses @DiprMandant; the
            // parameter arrays in this class create only the latter name.
            _SqlSelectAlle = "SELECT * FROM dbo.dipr WHERE dipr_mandant = @Mandant";
            // All seven key columns are required here. dipr_SatzNr and dipr_key_dimk are part of
            // the key even though the key check does not validate them.
            _SqlSelectEinen = "SELECT * FROM dbo.dipr WHERE dipr_Fili_ILNummer = @DiprFiliILNummer   AND dipr_groesse = @DiprGroesse   AND dipr_ausfuehrung = @DiprAusfuehrung   AND dipr_SatzNr = @DiprSatzNr   AND dipr_imp_art = @DiprImpArt   AND dipr_mandant = @DiprMandant   AND dipr_key_dimk = @DiprKeyDimk";
            _SqlDelete = "DELETE FROM dbo.dipr WHERE dipr_Fili_ILNummer = @DiprFiliILNummer   AND dipr_groesse = @DiprGroesse   AND dipr_ausfuehrung = @DiprAusfuehrung   AND dipr_SatzNr = @DiprSatzNr   AND dipr_imp_art = @DiprImpArt   AND dipr_mandant = @DiprMandant   AND dipr_key_dimk = @DiprKeyDimk";
            // The 12 SET columns exclude all seven key columns. Changing any key field on a loaded
            // object therefore makes the update address a different row.
            _SqlUpdate = " UPDATE dbo.dipr    SET dipr_eannr = @DiprEannr,        dipr_ek_preis = @DiprEkPreis,        dipr_ek_waehr = @DiprEkWaehr,        dipr_vk_preis = @DiprVkPreis,        dipr_vk_waehr = @DiprVkWaehr,        dipr_menge = @DiprMenge,        dipr_editdat = @DiprEditdat,        dipr_editor = @DiprEditor,        dipr_key_fili = @DiprKeyFili,        dipr_is_groesse = @DiprIsGroesse,        dipr_is_grgabez = @DiprIsGrgabez,        dipr_EK_Brutto = @DiprEKBrutto WHERE dipr_Fili_ILNummer = @DiprFiliILNummer   AND dipr_groesse = @DiprGroesse   AND dipr_ausfuehrung = @DiprAusfuehrung   AND dipr_SatzNr = @DiprSatzNr   AND dipr_imp_art = @DiprImpArt   AND dipr_mandant = @DiprMandant   AND dipr_key_dimk = @DiprKeyDimk";
            // The insert writes all 19 columns, and every key value comes from the element.
            _SqlInsert = "INSERT dbo.dipr (dipr_Fili_ILNummer, dipr_groesse, dipr_ausfuehrung, dipr_SatzNr,   dipr_imp_art, dipr_mandant, dipr_key_dimk, dipr_eannr,   dipr_ek_preis, dipr_ek_waehr, dipr_vk_preis, dipr_vk_waehr,   dipr_menge, dipr_editdat, dipr_editor, dipr_key_fili,   dipr_is_groesse, dipr_is_grgabez, dipr_EK_Brutto) VALUES (@DiprFiliILNummer, @DiprGroesse, @DiprAusfuehrung, @DiprSatzNr,   @DiprImpArt, @DiprMandant, @DiprKeyDimk, @DiprEannr,   @DiprEkPreis, @DiprEkWaehr, @DiprVkPreis, @DiprVkWaehr,   @DiprMenge, @DiprEditdat, @DiprEditor, @DiprKeyFili,   @DiprIsGroesse, @DiprIsGrgabez, @DiprEKBrutto)";
        }
        
        /// <inheritdoc cref="DatenMapper{C}._PruefeSchluesselFelder"/>
        protected override void _PruefeSchluesselFelder(Dipr element)
        {
            // Whitespace counts as empty, so a store number of "   " is rejected just like null.
            // dipr_ausfuehrung and dipr_mandant must be above 0, while dipr_SatzNr and
            // dipr_key_dimk are not checked.
            if (String.IsNullOrWhiteSpace(element.dipr_Fili_ILNummer) ||
                String.IsNullOrWhiteSpace(element.dipr_groesse) ||
                element.dipr_ausfuehrung <= 0 ||
                String.IsNullOrWhiteSpace(element.dipr_imp_art) ||
                element.dipr_mandant <= 0)
                throw new ArgumentException();
        }

        /// <inheritdoc cref="IDatenMapper{T}.ErzeugeDatenObjektAus" />
        public override Dipr ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // Unlike the other mappers, this one reads each column by name with a direct cast
            // instead of _ErmittleWert.
            var ergebnis = new Dipr();

            // The non-nullable key columns are cast without a DBNull test. A null in any of them
            // makes the cast to String, Byte or int throw InvalidCastException. Trim removes
            // surrounding spaces, so a stored "4012345  " becomes "4012345".
            ergebnis.dipr_Fili_ILNummer = ((String)datensatz["dipr_Fili_ILNummer"]).Trim();
            ergebnis.dipr_groesse = ((String)datensatz["dipr_groesse"]).Trim();
            ergebnis.dipr_ausfuehrung = (Byte)datensatz["dipr_ausfuehrung"];
            ergebnis.dipr_SatzNr = (int)datensatz["dipr_SatzNr"];
            ergebnis.dipr_imp_art = ((String)datensatz["dipr_imp_art"]).Trim();
            ergebnis.dipr_mandant = (Byte)datensatz["dipr_mandant"];
            ergebnis.dipr_key_dimk = (int)datensatz["dipr_key_dimk"];
            // Each nullable column is looked up twice: once to compare with DBNull.Value and once
            // to convert. A database null becomes C# null, and a present string is trimmed.
            ergebnis.dipr_eannr = datensatz["dipr_eannr"] == DBNull.Value ? null : ((String)datensatz["dipr_eannr"]).Trim();
            // Unboxing to Decimal? accepts a boxed Decimal, but the column's stored type has to be
            // decimal for the cast to succeed.
            ergebnis.dipr_ek_preis = datensatz["dipr_ek_preis"] == DBNull.Value ? null : (Decimal?)datensatz["dipr_ek_preis"];
            ergebnis.dipr_ek_waehr = datensatz["dipr_ek_waehr"] == DBNull.Value ? null : ((String)datensatz["dipr_ek_waehr"]).Trim();
            ergebnis.dipr_vk_preis = datensatz["dipr_vk_preis"] == DBNull.Value ? null : (Decimal?)datensatz["dipr_vk_preis"];
            ergebnis.dipr_vk_waehr = datensatz["dipr_vk_waehr"] == DBNull.Value ? null : ((String)datensatz["dipr_vk_waehr"]).Trim();
            ergebnis.dipr_menge = datensatz["dipr_menge"] == DBNull.Value ? null : (Int32?)datensatz["dipr_menge"];
            // dipr_editdat, dipr_editor and dipr_key_fili are cast without a DBNull test, so a
            // null in any of them throws.
            ergebnis.dipr_editdat = (DateTime)datensatz["dipr_editdat"];
            ergebnis.dipr_editor = (Int16)datensatz["dipr_editor"];
            ergebnis.dipr_key_fili = (int)datensatz["dipr_key_fili"];
            ergebnis.dipr_is_groesse = datensatz["dipr_is_groesse"] == DBNull.Value ? null : ((String)datensatz["dipr_is_groesse"]).Trim();
            ergebnis.dipr_is_grgabez = datensatz["dipr_is_grgabez"] == DBNull.Value ? null : ((String)datensatz["dipr_is_grgabez"]).Trim();
            ergebnis.dipr_EK_Brutto = datensatz["dipr_EK_Brutto"] == DBNull.Value ? null : (Decimal?)datensatz["dipr_EK_Brutto"];
            // Set last, after every field has been assigned, so the object starts as unchanged.
            ergebnis.Status = ElementStatus.Unveraendert;

            return ergebnis;
        }

        /// <inheritdoc cref="DatenMapper{Dipr}._ErstelleParameterListeFuerSpeicherung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Dipr element)
        {

            // One array serves both the insert and the update. Its 19 entries equal the insert's
            // placeholders and also cover the update's 12 SET values and 7 key values.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DiprFiliILNummer", element.dipr_Fili_ILNummer),
                Abfragen.ErzeugeParameter("@DiprGroesse", element.dipr_groesse),
                Abfragen.ErzeugeParameter("@DiprAusfuehrung", element.dipr_ausfuehrung),
                Abfragen.ErzeugeParameter("@DiprSatzNr", element.dipr_SatzNr),
                Abfragen.ErzeugeParameter("@DiprImpArt", element.dipr_imp_art),
                Abfragen.ErzeugeParameter("@DiprMandant", element.dipr_mandant),
                Abfragen.ErzeugeParameter("@DiprKeyDimk", element.dipr_key_dimk),
                Abfragen.ErzeugeParameter("@DiprEannr", element.dipr_eannr),
                Abfragen.ErzeugeParameter("@DiprEkPreis", element.dipr_ek_preis),
                Abfragen.ErzeugeParameter("@DiprEkWaehr", element.dipr_ek_waehr),
                Abfragen.ErzeugeParameter("@DiprVkPreis", element.dipr_vk_preis),
                Abfragen.ErzeugeParameter("@DiprVkWaehr", element.dipr_vk_waehr),
                Abfragen.ErzeugeParameter("@DiprMenge", element.dipr_menge),
                Abfragen.ErzeugeParameter("@DiprEditdat", element.dipr_editdat),
                Abfragen.ErzeugeParameter("@DiprEditor", element.dipr_editor),
                Abfragen.ErzeugeParameter("@DiprKeyFili", element.dipr_key_fili),
                Abfragen.ErzeugeParameter("@DiprIsGroesse", element.dipr_is_groesse),
                Abfragen.ErzeugeParameter("@DiprIsGrgabez", element.dipr_is_grgabez),
                Abfragen.ErzeugeParameter("@DiprEKBrutto", element.dipr_EK_Brutto),
            };
        }

        /// <inheritdoc cref="DatenMapper{Dipr}._ErstelleParameterListeFuerLoeschung"/>
        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Dipr element)
        {

            // The seven key values match the WHERE clauses of the delete and the single-row
            // select.
            return new IDataParameter[]
            {
                Abfragen.ErzeugeParameter("@DiprFiliILNummer", element.dipr_Fili_ILNummer),
                Abfragen.ErzeugeParameter("@DiprGroesse", element.dipr_groesse),
                Abfragen.ErzeugeParameter("@DiprAusfuehrung", element.dipr_ausfuehrung),
                Abfragen.ErzeugeParameter("@DiprSatzNr", element.dipr_SatzNr),
                Abfragen.ErzeugeParameter("@DiprImpArt", element.dipr_imp_art),
                Abfragen.ErzeugeParameter("@DiprMandant", element.dipr_mandant),
                Abfragen.ErzeugeParameter("@DiprKeyDimk", element.dipr_key_dimk),
            };
        }
        #endregion
    }
}
