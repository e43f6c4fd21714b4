/*
 * Exercises rule-level behaviour of several table mappers against the database that the
 * DatenbankTest base class prepares, and every call receives its connection _Sp. The tests cover
 * validation that blocks a save, key checks that throw, narrower queries that leave default
 * values, filtered reads and deletes, a limit on order numbers and an error result for empty
 * input. Rows are built either through helper factories or through direct SQL, and the assertions
 * check what the mappers read back or report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;
using GlobaleDefinitionen.WebService;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Die Regeln, auf denen die Aufrufe der Mapper beruhen.
    /// </summary>
    public class RegelTests : DatenbankTest
    {
        [Fact]
        public void Speichere_SchreibtNurNeueUndGeaenderteElementeOhneFehlermeldung()
        {
            DeskMapper mapper = new DeskMapper();
            // Three blank key texts are set: a single space, null and an empty string. Each one is
            // expected to produce one error message, so the count is 3 and no row reaches the
            // table.
            Desk ohneTexte = NeuerKopf(1);
            ohneTexte.desk_dateiname = " ";
            ohneTexte.desk_dokument_id = null;
            ohneTexte.desk_iln_lieferant = "";

            mapper.Speichere(_Sp, ohneTexte);

            Assert.Equal(3, mapper.AktuelleFehlermeldungen.Meldungen.Count);
            Assert.Empty(mapper.HoleAlle(_Sp));

            // A valid head is stored, read back and changed without setting its status to
            // Geaendert. The stored desk_pakete is expected to stay 1, so Speichere does not write
            // elements that are still marked as unchanged.
            mapper.Speichere(_Sp, NeuerKopf(1));
            Desk unveraendert = mapper.HoleEinen(_Sp, NeuerKopf(1));
            unveraendert.desk_pakete = 9;
            mapper.Speichere(_Sp, unveraendert);
            Assert.Equal(1, mapper.HoleEinen(_Sp, unveraendert).desk_pakete);

            // A complete Frgg is saved, but the table is expected to stay empty, so this mapper's
            // Speichere does not insert new rows.
            FrggMapper ohneInsert = new FrggMapper();
            ohneInsert.Speichere(_Sp, new Frgg { frgg_gg = "GG1", frgg_refgg = "R", frgg_pos_ref = 1, frgg_druckgroesse = "S" });
            Assert.Empty(ohneInsert.HoleAlle(_Sp));
        }

        [Fact]
        public void SchluesselPruefung_WirftArgumentException()
        {
            Desk ohneMandant = NeuerKopf(1);
            ohneMandant.desk_mandant = 0;
            Dipr ohneGroesse = NeuerPreis("PRICAT", 1m);
            ohneGroesse.dipr_groesse = " ";

            // A zero mandant, a blank size, an Frgg with only its two text keys and an empty
            // ServerParameter must each fail with ArgumentException. A null connection raises
            // ArgumentNullException instead.
            Assert.Throws<ArgumentException>(() => new DeskMapper().Speichere(_Sp, ohneMandant));
            Assert.Throws<ArgumentException>(() => new DiprMapper().Loesche(_Sp, ohneGroesse));
            Assert.Throws<ArgumentException>(() => new FrggMapper().Loesche(_Sp, new Frgg { frgg_gg = "GG1", frgg_refgg = "R" }));
            Assert.Throws<ArgumentException>(() => new EdemMapper().ErmittleFtpDatenFuerDcc(new ServerParameter()));
            Assert.Throws<ArgumentNullException>(() => new EdemMapper().ErmittleFtpDatenFuer(null, "DCC"));
        }

        [Fact]
        public void ErmittleWert_GibtFuerFehlendeSpalteUndNullDenStandardwert()
        {
            // The row fills edem_bez with 'Partner' and edem_Filialweise with 1. The FTP lookup is
            // expected to return null and 0 for them, while HoleAlle returns 'Partner' and 1, so
            // fields that the narrower query leaves out fall back to their type default.
            Sql("INSERT INTO dbo.edem (edem_mandant, edem_edem, edem_bez, edem_Transferart, edem_format, edem_Filialweise, edem_ExpImp, edem_Passives_Ftp) VALUES (1, 1, 'Partner', 2, 'ECC', 1, 2, 1)");

            Edem edem = Assert.Single(new EdemMapper().ErmittleFtpDatenFuer(_Sp, "ECC"));
            Assert.Null(edem.edem_bez);
            Assert.Equal((byte)0, edem.edem_Filialweise);
            Assert.Null(edem.edem_Login);

            Edem alle = Assert.Single(new EdemMapper().HoleAlle(_Sp));
            Assert.Equal("Partner", alle.edem_bez);
            Assert.Equal((byte)1, alle.edem_Filialweise);
            Assert.True(alle.edem_Passives_Ftp);
        }

        [Fact]
        public void Filterkriterien_ErsetzenDenPlatzhalterOderWerdenAngehaengt()
        {
            // Four rows are inserted, and GG3 occupies two positions. The unfiltered call is
            // expected to return only GG1 and GG2, in that order, and the refgg filter narrows
            // that to GG2.
            Sql("INSERT INTO dbo.frgg (frgg_gg, frgg_refgg, frgg_pos_ref, frgg_druckgroesse, frgg_herkunft) VALUES ('GG1', 'R', 1, 'S', 1), ('GG2', 'X', 1, 'S', 1), ('GG3', 'X', 1, 'S', 1), ('GG3', 'X', 2, 'M', 1)");
            FrggMapper frgg = new FrggMapper();
            Assert.Equal(new[] { "GG1", "GG2" }, frgg.HolePassendeGroessengaenge(_Sp, new List<Filterkriterium>(), 1).Select(f => f.frgg_gg));
            Assert.Equal(new[] { "GG2" }, frgg.HolePassendeGroessengaenge(_Sp, new List<Filterkriterium> { Filter("frgg_refgg", "X") }, 1).Select(f => f.frgg_gg));

            // Together the two criteria match only the GG3 row at position 2, so three of the four
            // rows remain, which shows that the criteria are combined with AND.
            frgg.LoescheFuerFilter(_Sp, new List<Filterkriterium> { Filter("frgg_refgg", "X"), Filter("frgg_pos_ref", 2) });
            Assert.Equal(3, frgg.HoleAlle(_Sp).Count);

            KumsMapper kums = new KumsMapper();
            foreach (string kategorie in new[] { "A", "B" })
            {
                kums.Speichere(_Sp, new Kums { kums_kategorie = kategorie, kums_imp_bez = "I", kums_imp_art = "P", kums_mandant = 1, kums_wawi_key = "W" });
            }
            // The quoted value must be matched as a plain literal, so it removes no category. Only
            // the second call deletes A, which leaves B.
            kums.LoescheFuerFilter(_Sp, new List<Filterkriterium> { Filter("kums_kategorie", "A' OR '1' = '1") });
            kums.LoescheFuerFilter(_Sp, new List<Filterkriterium> { Filter("kums_kategorie", "A") });
            Assert.Equal("B", Assert.Single(kums.HoleAlle(_Sp)).kums_kategorie);
        }

        [Fact]
        public void AuftragsErmittler_NimmtAuftraegeUeberDerHoechstzahlNichtAuf()
        {
            Stammdaten();
            Bestellung(1, 1, 2);
            Bestellung(2, 1);
            // With MaxCountBestNr set to 1, order number 2 is left out. The kept order 1 has a
            // single position that carries two quantities.
            AuftragsErmittlerMapper mapper = new AuftragsErmittlerMapper { MaxCountBestNr = 1 };

            Auftrag auftrag = Assert.Single(mapper.ErmittleAuftraegeFuer(_Sp, new Auswahl()));

            Assert.Equal(1, auftrag.BestellNr);
            Assert.Equal(2, Assert.Single(auftrag.Auftragspositionen).Auftragsmengen.Count);
        }

        [Fact]
        public void AttrStkz_LeereListeGibtEinFehlerergebnis()
        {
            // An empty list yields an Ergebnis whose error flag is set and whose Wert stays null.
            Ergebnis<string> ergebnis = new AttrStkzAktualisiererMapper().AktualisiereArtikelSortimentskennzeichen(_Sp, new List<StkzEan>());

            Assert.True(ergebnis.Fehler.HatFehler());
            Assert.Null(ergebnis.Wert);
        }
    }
}
