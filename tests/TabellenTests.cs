/*
 * Runs one shared round trip, PruefeTabelle, over the mappers of single tables to check insert,
 * list, update, single read and delete through the generic DatenMapper. Each test method builds a
 * valid element, a change to apply and a selector for the changed value. It then switches off the
 * short-list or filter-delete steps that it does not run. The round trip depends on the element's
 * Status: Speichere leaves it Unveraendert, so the helper must set Geaendert or Neu itself before
 * the next save has any effect.
 */
using System;
using System.Data;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Die Tabellenoperationen von DatenMapper über die Mapper der einzelnen Tabellen.
    /// </summary>
    public class TabellenTests : DatenbankTest
    {
        /// <summary>
        /// Einfügen, alle und die Kurzliste holen, ändern, einen holen, löschen, nach Filter löschen.
        /// </summary>
        private void PruefeTabelle<T>(DatenMapper<T> mapper, T element, Action<T> aendere, Func<T, object> merkmal,
            bool mitKurzliste = true, bool mitFilterLoeschung = true, params IDataParameter[] kurzlistenParameter) where T : IAbbildung
        {
            // The table starts empty, so after the insert exactly one row must exist, and
            // Speichere must have marked the element Unveraendert without reporting errors.
            mapper.Speichere(_Sp, element);
            Assert.False(mapper.AktuelleFehlermeldungen.HatFehler());
            Assert.Equal(ElementStatus.Unveraendert, element.Status);
            Assert.Single(mapper.HoleAlle(_Sp));
            // This step runs only when mitKurzliste is set. Mail passes its mandant as a
            // parameter, and the others pass none.
            if (mitKurzliste) { Assert.Single(mapper.HoleKurzliste(_Sp, kurzlistenParameter)); }

            // The change alone leaves Status untouched, and an unchanged element is not written,
            // so Geaendert is set by hand.
            aendere(element);
            element.Status = ElementStatus.Geaendert;
            mapper.Speichere(_Sp, element);
            // The element is read back by its key. merkmal compares the changed value, and the
            // fresh row must come back as Unveraendert.
            T gelesen = mapper.HoleEinen(_Sp, element);
            Assert.Equal(merkmal(element), merkmal(gelesen));
            Assert.Equal(ElementStatus.Unveraendert, gelesen.Status);

            // After the delete, the same key lookup must return null.
            mapper.Loesche(_Sp, element);
            Assert.Null(mapper.HoleEinen(_Sp, element));

            if (mitFilterLoeschung)
            {
                // The element is marked Neu again so that Speichere inserts the deleted row a
                // second time. A null filter must then remove every row.
                element.Status = ElementStatus.Neu;
                mapper.Speichere(_Sp, element);
                mapper.LoescheFuerFilter(_Sp, null);
                Assert.Empty(mapper.HoleAlle(_Sp));
            }
        }

        [Fact]
        public void Desk()
        {
            // Desk and Desp keep the short-list check but skip the filter deletion.
            PruefeTabelle(new DeskMapper(), NeuerKopf(1), k => k.desk_datum_eingang = _Datum, k => k.desk_datum_eingang, mitFilterLoeschung: false);
        }

        [Fact]
        public void Desp()
        {
            PruefeTabelle(new DespMapper(), NeuePosition(1, 1), p => p.desp_menge_eingang = 2, p => p.desp_menge_eingang, mitFilterLoeschung: false);
        }

        [Fact]
        public void Dipr()
        {
            // Dipr skips both the short-list check and the filter deletion.
            PruefeTabelle(new DiprMapper(), NeuerPreis("PRICAT", 10m), p => p.dipr_vk_preis = 29.95m, p => p.dipr_vk_preis, false, false);
        }

        [Fact]
        public void Fzgg()
        {
            Fzgg fzgg = new Fzgg { fzgg_fedas = "123", fzgg_refgg = "R", fzgg_editdat = _Datum, fzgg_version = "1" };
            PruefeTabelle(new FzggMapper(), fzgg, f => f.fzgg_aktiv = true, f => f.fzgg_aktiv);
        }

        [Fact]
        public void Impa()
        {
            // The season row is inserted first with the value 6, which impa_jzkz also uses.
            // merkmal joins impa_libez and impa_jzkz, so after the change both sides must read
            // "Schuh6".
            Sql("INSERT INTO dbo.sais VALUES (1, 3, 6, 'Sommer')");
            Impa impa = new Impa { impa_mandant = 1, impa_key_impk = 1, impa_key_impa = 1, impa_lianr = "LI-1", impa_key_saison = 3, impa_jzkz = 6, impa_editdat = _Datum };
            PruefeTabelle(new ImpaMapper(), impa, a => a.impa_libez = "Schuh", a => a.impa_libez + a.impa_jzkz);
        }

        [Fact]
        public void Impg()
        {
            Impg impg = new Impg { impg_mandant = 1, impg_key_impk = 1, impg_key_impa = 1, impg_key_impg = 1, impg_ean = "4001", impg_groesse = "M", impg_editdat = _Datum };
            PruefeTabelle(new ImpgMapper(), impg, g => g.impg_vk_soll = 49.95m, g => g.impg_vk_soll);
        }

        [Fact]
        public void Impk()
        {
            Impk impk = new Impk { impk_mandant = 1, impk_key_impk = 1, impk_format = "PRICAT", impk_dateiname = "pricat.edi", impk_erstelldatum = _Datum, impk_editdat = _Datum };
            PruefeTabelle(new ImpkMapper(), impk, k => k.impk_status = 2, k => k.impk_status);
        }

        [Fact]
        public void Kums()
        {
            Kums kums = new Kums { kums_kategorie = "Schuhe", kums_imp_bez = "Import", kums_imp_art = "PRICAT", kums_mandant = 1, kums_wawi_key = "W1", kums_editdat = _Datum };
            PruefeTabelle(new KumsMapper(), kums, k => k.kums_status = true, k => k.kums_status);
        }

        [Fact]
        public void Mail()
        {
            MailMapper mapper = new MailMapper();
            Mail mail = new Mail { mail_mail = 1, mail_mandant = 1, mail_server = "imap.example.org", mail_login = "edi", mail_port = 993 };
            // The short list for Mail takes @MailMandant set to 1, which is the mandant of the
            // element under test.
            PruefeTabelle(mapper, mail, m => m.mail_ssl = true, m => m.mail_ssl, kurzlistenParameter: mapper.Abfragen.ErzeugeParameter("@MailMandant", 1));
        }

        [Fact]
        public void Ordc()
        {
            Ordc ordc = new Ordc { ordc_mandant = 1, ordc_bestnr = 1, ordc_lfd_nr = 1, ordc_key_fili = 5, ordc_key_agru = 100, ordc_key_aaus = 1, ordc_key_ordk = 1, ordc_anlagedatum = _Datum, ordc_editdat = _Datum };
            PruefeTabelle(new OrdcMapper(), ordc, o => o.ordc_menge = 4, o => o.ordc_menge);
        }
    }
}
