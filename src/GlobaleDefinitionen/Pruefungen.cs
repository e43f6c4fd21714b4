/*
 * Required-field checks. Pflichtfelder.Pruefe turns each (column, value) pair whose value is null,
 * empty or whitespace into one message, and each Pruefung class passes the text properties of one
 * row type. The result is a FehlerObjekt whose HatFehler is true once any message was added;
 * placed in a mapper's AktuelleFehlermeldungen, it makes DatenMapper.Speichere skip the write.
 * Pflichtfelder is internal, so code outside the assembly reaches it only through the Pruefung
 * classes.
 */
using System;
using System.Linq;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Meldet jede Pflicht-Textspalte (NOT NULL in sql/schema.sql, kein Schlüssel), die leer ist.
    /// </summary>
    internal static class Pflichtfelder
    {
        internal static FehlerObjekt Pruefe(params (string Spalte, string Wert)[] felder)
        {
            FehlerObjekt fehler = new FehlerObjekt();
            // Messages keep the order of the arguments. Example: impg_ean "" and impg_groesse "M"
            // give the single message "impg_ean darf nicht leer sein.".
            fehler.Meldungen.AddRange(felder.Where(feld => String.IsNullOrWhiteSpace(feld.Wert))
                                            .Select(feld => feld.Spalte + " darf nicht leer sein."));
            return fehler;
        }
    }

    public class DeskPruefung
    {
        public FehlerObjekt Pruefe(Desk element)
        {
            // The message uses the column text given here, not the property name, so its casing
            // can differ; a null element throws on the first property read.
            return Pflichtfelder.Pruefe(("desk_Dateiname", element.desk_dateiname),
                                        ("desk_Dokument_ID", element.desk_dokument_id),
                                        ("desk_ILN_Lieferant", element.desk_iln_lieferant));
        }
    }

    public class DespPruefung
    {
        public FehlerObjekt Pruefe(Desp element)
        {
            return Pflichtfelder.Pruefe(("desp_eannr", element.desp_eannr));
        }
    }

    public class FrggPruefung
    {
        public FehlerObjekt Pruefe(Frgg element)
        {
            return Pflichtfelder.Pruefe(("frgg_druckgroesse", element.frgg_druckgroesse));
        }
    }

    public class FzggPruefung
    {
        public FehlerObjekt Pruefe(Fzgg element)
        {
            return Pflichtfelder.Pruefe(("fzgg_version", element.fzgg_version));
        }
    }

    public class ImpaPruefung
    {
        public FehlerObjekt Pruefe(Impa element)
        {
            return Pflichtfelder.Pruefe(("impa_lianr", element.impa_lianr));
        }
    }

    public class ImpgPruefung
    {
        public FehlerObjekt Pruefe(Impg element)
        {
            return Pflichtfelder.Pruefe(("impg_ean", element.impg_ean), ("impg_groesse", element.impg_groesse));
        }
    }

    public class ImpkPruefung
    {
        public FehlerObjekt Pruefe(Impk element)
        {
            return Pflichtfelder.Pruefe(("impk_format", element.impk_format), ("impk_dateiname", element.impk_dateiname));
        }
    }

    public class KumsPruefung
    {
        public FehlerObjekt Pruefe(Kums element)
        {
            return Pflichtfelder.Pruefe(("kums_wawi_key", element.kums_wawi_key));
        }
    }

    public class MailPruefung
    {
        public FehlerObjekt Pruefe(Mail element)
        {
            return Pflichtfelder.Pruefe(("mail_server", element.mail_server), ("mail_login", element.mail_login));
        }
    }

    /// <summary>
    /// dbo.ordc hat nur Schlüssel als Pflicht-Textspalten.
    /// </summary>
    public class OrdcPruefung
    {
        public FehlerObjekt Pruefe(Ordc element)
        {
            // With no fields the result is an empty FehlerObjekt, so HatFehler is false for every
            // Ordc.
            return Pflichtfelder.Pruefe();
        }
    }

    /// <summary>
    /// dbo.sarz hat nur Schlüssel als Pflicht-Textspalten.
    /// </summary>
    public class SarzPruefung
    {
        public FehlerObjekt Pruefe(Sarz element)
        {
            // As for Ordc, every Sarz passes.
            return Pflichtfelder.Pruefe();
        }
    }
}

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    public class LeinPruefung
    {
        public global::GlobaleDefinitionen.FehlerObjekt Pruefe(global::GlobaleDefinitionen.Lein element)
        {
            // The global:: prefix reaches the top-level GlobaleDefinitionen namespace, which the
            // enclosing namespace with the same last name would otherwise hide.
            return global::GlobaleDefinitionen.Pflichtfelder.Pruefe(("lein_default_farb", element.lein_default_farb),
                                                                   ("lein_default_wgru", element.lein_default_wgru));
        }
    }
}
