/*
 * Row classes with one property per column, plus the Status that IAbbildung requires; DesAdv
 * groups one Desk with its Desp rows. Value-type properties are nullable only where the type ends
 * in ?. When read through DatenMapper._ErmittleWert, a NULL column leaves those properties null
 * and gives 0, false or DateTime.MinValue to the others. Desk can also list how two instances
 * differ, property by property.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Zeile der Tabelle dbo.desk.
    /// </summary>
    public class Desk : IAbbildung
    {
        /// <summary>
        /// Starts as Neu, the enum's zero value, so a newly built Desk counts as new for
        /// DatenMapper.Speichere.
        /// </summary>
        public ElementStatus Status { get; set; }
        public int desk_key_desk { get; set; }
        /// <summary>
        /// A byte, like ServerParameter.Mandant, so values range from 0 to 255.
        /// </summary>
        public byte desk_mandant { get; set; }
        /// <summary>
        /// desk_dateiname, desk_dokument_id and desk_iln_lieferant are the text properties
        /// DeskPruefung requires to be non-blank.
        /// </summary>
        public string desk_dateiname { get; set; }
        public DateTime desk_datum_versand { get; set; }
        /// <summary>
        /// Nullable, unlike desk_datum_versand and desk_dokument_datum, which hold
        /// DateTime.MinValue until set.
        /// </summary>
        public DateTime? desk_datum_eingang { get; set; }
        public string desk_dokument_id { get; set; }
        public DateTime desk_dokument_datum { get; set; }
        /// <summary>
        /// The nullable key ints stay null until set, while desk_key_desk defaults to 0.
        /// </summary>
        public int? desk_key_fili { get; set; }
        public string desk_iln_lieferant { get; set; }
        public int? desk_key_lief { get; set; }
        public string desk_iln_hersteller { get; set; }
        public int? desk_key_herst { get; set; }
        public string desk_iln_kunde { get; set; }
        public string desk_iln_lieferort { get; set; }
        public string desk_iln_empfaenger { get; set; }
        public string desk_sendungsnummer { get; set; }
        public string desk_auftragsnummer_lieferant { get; set; }
        public string desk_auftragsnummer_kunde { get; set; }
        public string desk_kundenreferenz { get; set; }
        /// <summary>
        /// A plain int, 0 unless set; the example program sets it to 1.
        /// </summary>
        public int desk_pakete { get; set; }
        public byte desk_status { get; set; }
        /// <summary>
        /// A short, like ServerParameter.Editor.
        /// </summary>
        public short desk_editor { get; set; }
        public DateTime desk_editdat { get; set; }
        public DateTime desk_anlagedatum { get; set; }

        /// <summary>
        /// Eine Zeile "name: wert <> wert" je Eigenschaft, deren Werte sich unterscheiden.
        /// </summary>
        public string ErmittleUnterschiede(Desk anderer)
        {
            // Reflection walks every public property, Status included, and compares the values
            // with object.Equals, so boxed numbers and dates compare by value and two nulls count
            // as equal. Example: desk_pakete 1 here and 3 there gives "desk_pakete: 1 <> 3". Lines
            // are joined with CRLF and have no trailing break, and equal objects give an empty
            // string. A null anderer throws from GetValue, and null values print as empty text.
            return string.Join("\r\n", typeof(Desk).GetProperties()
                .Where(eigenschaft => !Equals(eigenschaft.GetValue(this), eigenschaft.GetValue(anderer)))
                .Select(eigenschaft => eigenschaft.Name + ": " + eigenschaft.GetValue(this) + " <> " + eigenschaft.GetValue(anderer)));
        }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.desp.
    /// </summary>
    public class Desp : IAbbildung
    {
        public ElementStatus Status { get; set; }
        /// <summary>
        /// The example program gives its two rows desp_position 1 and 2, with matching
        /// desp_key_desp values.
        /// </summary>
        public int desp_position { get; set; }
        public int desp_key_desp { get; set; }
        /// <summary>
        /// In the example program it carries the head's desk_key_desk value, 1.
        /// </summary>
        public int desp_key_desk { get; set; }
        public byte desp_mandant { get; set; }
        /// <summary>
        /// The only text property DespPruefung requires to be non-blank.
        /// </summary>
        public string desp_eannr { get; set; }
        public string desp_ecc_id { get; set; }
        public string desp_ecc_groesse { get; set; }
        /// <summary>
        /// desp_pos_ref, desp_key_agru and desp_key_aaus are nullable here, while the Ordc
        /// properties of the same names are not.
        /// </summary>
        public byte? desp_pos_ref { get; set; }
        public int? desp_key_agru { get; set; }
        public byte? desp_key_aaus { get; set; }
        /// <summary>
        /// A plain int that defaults to 0, while desp_menge_eingang is nullable and stays null
        /// until set.
        /// </summary>
        public int desp_menge_versand { get; set; }
        public int? desp_menge_eingang { get; set; }
        public string desp_auftragsnummer_lieferant { get; set; }
        public string desp_auftragsnummer_kunde { get; set; }
        public string desp_kundenreferenz { get; set; }
        public string desp_paketnummer { get; set; }
        public byte desp_status { get; set; }
        public short desp_editor { get; set; }
        public DateTime desp_editdat { get; set; }
    }

    /// <summary>
    /// Ein DES.ADV: der Kopf und seine Positionen.
    /// </summary>
    public class DesAdv : IAbbildung
    {
        /// <summary>
        /// The group's own Status is separate from those of its head and rows; nothing here keeps
        /// them in step.
        /// </summary>
        public ElementStatus Status { get; set; }
        public Desk AuftragsKopf { get; set; }
        /// <summary>
        /// Null until set; the example program fills it with a List&lt;Desp&gt; of two rows.
        /// </summary>
        public List<Desp> AuftragsPositionen { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.dipr.
    /// </summary>
    public class Dipr : IAbbildung
    {
        public ElementStatus Status { get; set; }
        /// <summary>
        /// Mixed-case names such as dipr_Fili_ILNummer and dipr_EK_Brutto still match a column name
        /// in any casing, because _ErmittleWert ignores case.
        /// </summary>
        public string dipr_Fili_ILNummer { get; set; }
        public string dipr_groesse { get; set; }
        public byte dipr_ausfuehrung { get; set; }
        public int dipr_SatzNr { get; set; }
        public string dipr_imp_art { get; set; }
        public byte dipr_mandant { get; set; }
        public int dipr_key_dimk { get; set; }
        public string dipr_eannr { get; set; }
        /// <summary>
        /// The prices and dipr_menge are nullable, while dipr_key_dimk and dipr_key_fili default to
        /// 0.
        /// </summary>
        public decimal? dipr_ek_preis { get; set; }
        public string dipr_ek_waehr { get; set; }
        public decimal? dipr_vk_preis { get; set; }
        public string dipr_vk_waehr { get; set; }
        public int? dipr_menge { get; set; }
        public DateTime dipr_editdat { get; set; }
        public short dipr_editor { get; set; }
        public int dipr_key_fili { get; set; }
        public string dipr_is_groesse { get; set; }
        public string dipr_is_grgabez { get; set; }
        public decimal? dipr_EK_Brutto { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.edem.
    /// </summary>
    public class Edem : IAbbildung
    {
        public ElementStatus Status { get; set; }
        /// <summary>
        /// A decimal key; Edex.edex_edem has the same type.
        /// </summary>
        public decimal edem_edem { get; set; }
        public byte edem_mandant { get; set; }
        public string edem_bez { get; set; }
        public byte edem_Transferart { get; set; }
        public string edem_Server1 { get; set; }
        public string edem_Server2 { get; set; }
        public string edem_Login { get; set; }
        public string edem_Password_private { get; set; }
        public string edem_Password_public { get; set; }
        public string edem_format { get; set; }
        public string edem_Pfad_Order { get; set; }
        public string edem_Pfad_Kataloge { get; set; }
        public string edem_Pfad_bilder { get; set; }
        public string edem_edi_Keine_Zuordnung { get; set; }
        /// <summary>
        /// edem_Filialweise and edem_ExpImp are bytes, and edem_Passives_Ftp is a bool that
        /// defaults to false.
        /// </summary>
        public byte edem_Filialweise { get; set; }
        public byte edem_ExpImp { get; set; }
        public bool edem_Passives_Ftp { get; set; }
        public string edem_Pfad_DesAdv { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.edex.
    /// </summary>
    public class Edex : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public int edex_key_fili { get; set; }
        public byte edex_wdh { get; set; }
        public int edex_BestNr { get; set; }
        public byte edex_mandant { get; set; }
        public string edex_fili_iln { get; set; }
        public int edex_key_lief { get; set; }
        public decimal edex_edem { get; set; }
        public string edex_Format { get; set; }
        /// <summary>
        /// A nullable byte here, while Edem's edem_Filialweise is a plain byte.
        /// </summary>
        public byte? edex_Filialweise { get; set; }
        public string edex_Datei { get; set; }
        /// <summary>
        /// Null until set, while edex_Anlagedatum defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? edex_Gesendet { get; set; }
        public short edex_lief_wdh { get; set; }
        public string edex_Datei_Id { get; set; }
        public string edex_Nachricht_ID { get; set; }
        public DateTime edex_Anlagedatum { get; set; }
        public short edex_anlageeditor { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.frgg.
    /// </summary>
    public class Frgg : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public string frgg_gg { get; set; }
        public string frgg_refgg { get; set; }
        /// <summary>
        /// A plain byte, 0 unless set.
        /// </summary>
        public byte frgg_pos_ref { get; set; }
        /// <summary>
        /// The only property FrggPruefung requires to be non-blank.
        /// </summary>
        public string frgg_druckgroesse { get; set; }
        public string frgg_eingabegroesse { get; set; }
        public byte frgg_herkunft { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.fzgg.
    /// </summary>
    public class Fzgg : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public string fzgg_fedas { get; set; }
        public string fzgg_refgg { get; set; }
        /// <summary>
        /// A bool that defaults to false.
        /// </summary>
        public bool fzgg_aktiv { get; set; }
        public DateTime fzgg_editdat { get; set; }
        /// <summary>
        /// FzggPruefung rejects a blank fzgg_version.
        /// </summary>
        public string fzgg_version { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.impa.
    /// </summary>
    public class Impa : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public byte impa_mandant { get; set; }
        /// <summary>
        /// Same type as Impk.impk_key_impk; Impg carries both impg_key_impk and impg_key_impa.
        /// </summary>
        public int impa_key_impk { get; set; }
        public int impa_key_impa { get; set; }
        public string impa_aktion { get; set; }
        public string impa_gln_hersteller { get; set; }
        public string impa_warengrp { get; set; }
        public string impa_warengrp_bez { get; set; }
        /// <summary>
        /// ImpaPruefung requires impa_lianr to be non-blank; the other text properties may stay
        /// null.
        /// </summary>
        public string impa_lianr { get; set; }
        public string impa_libez { get; set; }
        public string impa_farbe { get; set; }
        public string impa_farbe_bez { get; set; }
        public short? impa_key_saison { get; set; }
        public string impa_sais_bez { get; set; }
        public byte impa_jzkz { get; set; }
        public string impa_trademark { get; set; }
        public string impa_trademark_bez { get; set; }
        /// <summary>
        /// impa_mwst_typ is a plain short, while impa_mwst_satz and impa_key_mwkz are nullable.
        /// </summary>
        public short impa_mwst_typ { get; set; }
        public decimal? impa_mwst_satz { get; set; }
        public short? impa_key_mwkz { get; set; }
        public string impa_beschreibung { get; set; }
        public string impa_onlineshop_beschreibung { get; set; }
        public byte impa_status { get; set; }
        public short impa_editor { get; set; }
        public DateTime impa_editdat { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.impg.
    /// </summary>
    public class Impg : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public byte impg_mandant { get; set; }
        public int impg_key_impk { get; set; }
        public int impg_key_impa { get; set; }
        public int impg_key_impg { get; set; }
        /// <summary>
        /// ImpgPruefung requires both impg_ean and impg_groesse.
        /// </summary>
        public string impg_ean { get; set; }
        public string impg_groesse { get; set; }
        public string impg_ek_waehrung { get; set; }
        public string impg_vk_waehrung { get; set; }
        /// <summary>
        /// The three prices are nullable decimals, null until set.
        /// </summary>
        public decimal? impg_ek_netto { get; set; }
        public decimal? impg_vk_soll { get; set; }
        public decimal? impg_vk_mond { get; set; }
        public byte impg_status { get; set; }
        public short impg_editor { get; set; }
        public DateTime impg_editdat { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.impk.
    /// </summary>
    public class Impk : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public byte impk_mandant { get; set; }
        public int impk_key_impk { get; set; }
        /// <summary>
        /// ImpkPruefung requires both impk_format and impk_dateiname.
        /// </summary>
        public string impk_format { get; set; }
        public string impk_dateiname { get; set; }
        public string impk_ersteller { get; set; }
        public string impk_empfaenger { get; set; }
        public DateTime impk_erstelldatum { get; set; }
        /// <summary>
        /// impk_nachrichtenid is an int and impk_nachrichtennr a string, and the two are kept side
        /// by side.
        /// </summary>
        public int impk_nachrichtenid { get; set; }
        public string impk_nachrichtennr { get; set; }
        public byte impk_status { get; set; }
        public short impk_editor { get; set; }
        public DateTime impk_editdat { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.kums.
    /// </summary>
    public class Kums : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public string kums_kategorie { get; set; }
        public string kums_imp_bez { get; set; }
        public string kums_imp_art { get; set; }
        public int kums_key_dimk { get; set; }
        public byte kums_mandant { get; set; }
        /// <summary>
        /// The only property KumsPruefung requires.
        /// </summary>
        public string kums_wawi_key { get; set; }
        public string kums_wawi_bez { get; set; }
        /// <summary>
        /// A nullable bool, so it holds true, false or null.
        /// </summary>
        public bool? kums_status { get; set; }
        public DateTime kums_editdat { get; set; }
        public short kums_editor { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.lein.
    /// </summary>
    public class Lein : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public byte lein_mandant { get; set; }
        public int lein_key_lief { get; set; }
        public bool lein_manuelle_artikelanlage { get; set; }
        public bool lein_bestnr_modell_tausch { get; set; }
        public bool lein_doppelte_bestnr { get; set; }
        public bool lein_doppelte_modellnamen { get; set; }
        /// <summary>
        /// Byte values range from 0 to 255.
        /// </summary>
        public byte lein_eans_nach_x_monaten_loeschen { get; set; }
        public byte lein_stellen_farbid { get; set; }
        /// <summary>
        /// lein_default_farb and lein_default_wgru are the two text properties LeinPruefung
        /// requires; lein_default_matr is not checked.
        /// </summary>
        public string lein_default_farb { get; set; }
        public string lein_default_matr { get; set; }
        public bool lein_default_wgru_setzen { get; set; }
        public bool lein_mapping_fedas_auf_eas { get; set; }
        public bool lein_vksoll_aus_pricat { get; set; }
        public bool lein_vksoll_in_vkmond { get; set; }
        public bool lein_eckpreisrundung { get; set; }
        public bool lein_ek_uebernehmen { get; set; }
        public bool lein_farbid_lief_hinter_bestnr { get; set; }
        public bool lein_ist_bonusfaehig { get; set; }
        public string lein_default_wgru { get; set; }
        public short lein_editor { get; set; }
        public DateTime lein_editdat { get; set; }
        public bool lein_benutze_sortiment_ean { get; set; }
        public bool lein_auftragssplitting { get; set; }
        public bool lein_keine_ordrsp { get; set; }
        public bool lein_keine_ordrspaenderung { get; set; }
        public bool lein_wgru_keine_umsetzung { get; set; }
        public bool lein_bemerkungsfeld { get; set; }
        /// <summary>
        /// lein_key_vert and lein_lieferort are the only nullable properties of Lein; every bool
        /// defaults to false.
        /// </summary>
        public int? lein_key_vert { get; set; }
        public bool lein_keine_ekbrutto_aenderung { get; set; }
        public bool lein_keine_eknetto_aenderung { get; set; }
        public bool lein_einheitlicher_liefertermin { get; set; }
        public int? lein_lieferort { get; set; }
        public bool lein_rechnungsempfaenger_filialebene { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.mail.
    /// </summary>
    public class Mail : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public int mail_mail { get; set; }
        public byte mail_mandant { get; set; }
        /// <summary>
        /// MailPruefung requires both mail_server and mail_login.
        /// </summary>
        public string mail_server { get; set; }
        public string mail_login { get; set; }
        public string mail_password { get; set; }
        public bool mail_loeschen { get; set; }
        public bool mail_ssl { get; set; }
        public string mail_anhangverzeichnis { get; set; }
        public string mail_dateiextension { get; set; }
        public string mail_dateifilter { get; set; }
        public bool mail_download { get; set; }
        public string mail_clientid { get; set; }
        public string mail_tenantid { get; set; }
        public byte mail_verarbeitungsart { get; set; }
        public string mail_token { get; set; }
        /// <summary>
        /// A plain int, 0 until set.
        /// </summary>
        public int mail_port { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.ordc.
    /// </summary>
    public class Ordc : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public byte ordc_mandant { get; set; }
        public int ordc_bestnr { get; set; }
        public short ordc_lfd_nr { get; set; }
        public int ordc_key_fili { get; set; }
        public int ordc_key_agru { get; set; }
        public byte ordc_key_aaus { get; set; }
        public byte ordc_pos_ref { get; set; }
        public int ordc_key_ordk { get; set; }
        /// <summary>
        /// The quantity, date and prices are nullable, while the key properties above default to 0.
        /// </summary>
        public int? ordc_menge { get; set; }
        public DateTime? ordc_liefertermin { get; set; }
        public decimal? ordc_ek_netto { get; set; }
        public decimal? ordc_ek_brutto { get; set; }
        public decimal? ordc_vk_soll { get; set; }
        public decimal? ordc_ek_lief { get; set; }
        /// <summary>
        /// OrdcPruefung checks no fields, so a blank ordc_waer passes.
        /// </summary>
        public string ordc_waer { get; set; }
        public decimal? ordc_kurs { get; set; }
        public DateTime ordc_anlagedatum { get; set; }
        public short ordc_editor { get; set; }
        public DateTime ordc_editdat { get; set; }
    }

    /// <summary>
    /// Eine Zeile der Tabelle dbo.sarz.
    /// </summary>
    public class Sarz : IAbbildung
    {
        public ElementStatus Status { get; set; }
        public int sarz_key_wart { get; set; }
        /// <summary>
        /// SarzPruefung checks no fields, so a blank sarz_ean passes.
        /// </summary>
        public string sarz_ean { get; set; }
        /// <summary>
        /// The only nullable key in Sarz.
        /// </summary>
        public int? sarz_key_agru { get; set; }
        public DateTime sarz_editdat { get; set; }
        public DateTime sarz_anlagedatum { get; set; }
    }
}
