/*
 * Tests each EDI mapper end to end against the database. A test fills tables directly or through
 * the mapper's own save method, calls the read or processing method under test, and checks the
 * objects or raw rows that come back. Every test inherits the cleanup of DatenbankTest, so each
 * one starts with empty tables. The factory test shows that an override of a factory delegate
 * stays in effect until Reset. The last test routes one mapper through a wrapper that rejects
 * large VALUES lists, so it checks that the temporary table is filled in batches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using ElvoNex.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Datenzugriff.Edi.Interfaces;
using ElvoNex.Datenzugriff.Edi.Mapper;
using ElvoNex.GlobaleDefinitionen.Basis.Backend;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;
using GlobaleDefinitionen.WebService;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Ein Test je Aufruf der Mapper, so wie ein Programm sie aufruft.
    /// </summary>
    public class JobTests : DatenbankTest
    {
        [Fact]
        public void DatenMapperFabrik_ErzeugtDieMapperUndSetztErsetzteZurueck()
        {
            // Erzeuge maps each mapper interface to its concrete class.
            Assert.IsType<DiprMapper>(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IDiprMapper>());
            Assert.IsType<LieferantEinstellungMapper>(DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILieferantEinstellungMapper>());
            Assert.IsType<OrdcMapper>(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IOrdcMapper>());

            LeinMapper eigener = new LeinMapper();
            // Assigning the delegate makes Erzeuge return this exact instance. Reset must come
            // afterwards, or later tests would still receive it.
            DatenMapperFabrikDatenzugriffEdi._LeinMapper = () => eigener;
            Assert.Same(eigener, DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILeinMapper>());
            DatenMapperFabrikDatenzugriffEdi.Reset();
            Assert.NotSame(eigener, DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILeinMapper>());

            // Erzeuge accepts only the interfaces; asking for a concrete class throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => DatenMapperFabrikDatenzugriffEdi.Erzeuge<DiprMapper>());
        }

        [Fact]
        public void AuftragsErmittler_FasstZeilenZuAuftraegenZusammen()
        {
            Stammdaten();
            // Order 1 gets sizes S and M and order 2 only S, which makes three bpag rows.
            Bestellung(1, 1, 2);
            Bestellung(2, 1);
            AuftragsErmittlerMapper mapper = new AuftragsErmittlerMapper();

            // A filter on mandant 1 keeps both orders, and they come back sorted by order number.
            IList<Auftrag> auftraege = mapper.ErmittleAuftraegeFuer(_Sp, new Auswahl { Filter = new List<Filterkriterium> { Filter("BKOP_MANDANT", 1) } });

            Assert.Equal(new[] { 1, 2 }, auftraege.Select(a => a.BestellNr));
            Auftrag erster = auftraege[0];
            Assert.Equal("EA-1", erster.EigeneAuftragsnummer);
            Assert.Equal("Lieferant", erster.Lieferant);
            Assert.Equal("Sommer", erster.Saison);
            // The two size rows of order 1 are merged into one position that holds two quantities.
            Auftragsposition position = Assert.Single(erster.Auftragspositionen);
            Assert.Equal("Hersteller", position.Hersteller);
            Assert.Equal("4711", position.IdentNr);
            // AnFilialNr is the third value of branch 5's fili row, not the branch key.
            Assert.Equal(3m, position.AnFilialNr);
            Assert.Equal(new[] { "S", "M" }, position.Auftragsmengen.Select(m => m.Groesse));
            Assert.Single(Assert.Single(auftraege[1].Auftragspositionen).Auftragsmengen);

            IList<Auftrag> gefiltert = mapper.ErmittleAuftraegeFuer(_Sp, new Auswahl { Filter = new List<Filterkriterium> { Filter("BKOP_BESTNR", 2) } });
            Assert.Equal(2, Assert.Single(gefiltert).BestellNr);

            // Mehr als 30 Zeilen, und die letzte Bestellung liefert an zwei Filialen je zwei Größen.
            for (int bestNr = 3; bestNr <= 16; bestNr++) { Bestellung(bestNr, 1, 2); }
            Sql("INSERT INTO dbo.fili VALUES (1, 6, 4, 'Filiale 2')");
            // Two more rows for order 16 at branch 6, one per size. With orders 1 to 16 that makes
            // 2 + 1 + 14 × 2 + 2 = 33 rows.
            Sql("INSERT INTO dbo.bpag VALUES (1, 16, 1, 100, 1, 6, 20, 1, 3, 10, 11.9, 9, 29.9, 25.1, 1, 0), (1, 16, 1, 100, 1, 6, 20, 2, 3, 10, 11.9, 9, 29.9, 25.1, 1, 0)");

            // An Auswahl without a filter returns all 16 orders.
            IList<Auftrag> alle = mapper.ErmittleAuftraegeFuer(_Sp, new Auswahl());
            Assert.Equal(16, alle.Count);
            // Order 16 now has one position per branch, 5 before 6, and each keeps both sizes, so
            // no order may be split when the rows are grouped.
            Assert.Equal(new[] { 5, 6 }, alle[15].Auftragspositionen.Select(p => p.KeyFili));
            Assert.All(alle[15].Auftragspositionen, p => Assert.Equal(new[] { "S", "M" }, p.Auftragsmengen.Select(m => m.Groesse)));
        }

        [Fact]
        public void DesAdv_SpeichertKopfUndPositionenUndFindetSie()
        {
            DesAdvMapper mapper = new DesAdvMapper();
            // Saves head key 1 with two positions under document id LS-1.
            mapper.Speichere(_Sp, new DesAdv { AuftragsKopf = NeuerKopf(1), AuftragsPositionen = new List<Desp> { NeuePosition(1, 1), NeuePosition(1, 2) } });

            DesAdv gefunden = mapper.HoleFuer(_Sp, "4012345000009", "LS-1");

            Assert.Equal(1, gefunden.AuftragsKopf.desk_key_desk);
            Assert.Equal("desadv.edi", gefunden.AuftragsKopf.desk_dateiname);
            // The EANs are sorted before comparing, so the order of the positions doesn't matter.
            Assert.Equal(new[] { "4000000000001", "4000000000002" }, gefunden.AuftragsPositionen.Select(p => p.desp_eannr).OrderBy(e => e));
            Assert.Null(mapper.HoleFuer(_Sp, "4012345000009", "LS-2"));

            mapper.Speichere(_Sp, new DesAdv { AuftragsKopf = NeuerKopf(2), AuftragsPositionen = new List<Desp> { NeuePosition(2, 1) } });
            // A second head with the same GLN and document id makes the lookup ambiguous, and
            // HoleFuer throws with both head keys in the message.
            DataException fehler = Assert.Throws<DataException>(() => mapper.HoleFuer(_Sp, "4012345000009", "LS-1"));
            Assert.Contains("desk_key_desk: 1 <> 2", fehler.Message);
        }

        [Fact]
        public void Dipr_HoltDiePreiseZuEanUndImportart()
        {
            DiprMapper mapper = new DiprMapper();
            mapper.Speichere(_Sp, NeuerPreis("PRICAT", 10m));
            mapper.Speichere(_Sp, NeuerPreis("EXCEL", 20m));

            // Both prices share EAN 4001; only the PRICAT row may come back.
            Dipr preis = Assert.Single(mapper.HoleAlleFuerArtikelMitEanUndImportArt(_Sp, "4001", "PRICAT"));

            Assert.Equal(10m, preis.dipr_ek_preis);
            // The read converts columns to byte and short, and an unset quantity stays null.
            Assert.Equal((byte)1, preis.dipr_ausfuehrung);
            Assert.Equal((short)7, preis.dipr_editor);
            Assert.Null(preis.dipr_menge);
            Assert.Empty(mapper.HoleAlleFuerArtikelMitEanUndImportArt(_Sp, "4002", "PRICAT"));
        }

        [Fact]
        public void Edem_ErmitteltDieFtpDaten()
        {
            const string Edem = "INSERT INTO dbo.edem (edem_mandant, edem_edem, edem_bez, edem_Transferart, edem_Server1, edem_Login, edem_format, edem_Filialweise, edem_ExpImp, edem_Passives_Ftp) VALUES (1, @p0, @p1, 2, 'ftp.example.org', 'login', @p2, 0, 2, 1)";
            // The parameters are key, name and format; the other columns are the same for every
            // row.
            Sql(Edem, 1, "DCC aktiv", "DCC");
            Sql(Edem, 2, "DCC gelöscht", "DCC");
            Sql(Edem, 3, "FUN ohne Lieferant", "FUN");
            Sql(Edem, 4, "ECC ohne Lieferant", "ECC");
            // Supplier 10 links to definition 1, and supplier 11 links to definition 2 but carries
            // a deletion date.
            Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_lief, lief_edem_abse) VALUES (1, 10, 10, 1)");
            Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_lief, lief_edem_abse, lief_deldat) VALUES (1, 11, 11, 2, @p0)", _Datum);
            EdemMapper mapper = new EdemMapper();

            // Expected are 1 (DCC with a live supplier) and 3 (FUN with no supplier). 2 drops out
            // because its only supplier is deleted, and 4 is left out although it has no supplier
            // either.
            Assert.Equal(new[] { 1m, 3m }, mapper.ErmittleFtpDatenFuerDcc(_Sp).Select(e => e.edem_edem).OrderBy(e => e));
            // The lookup by format ECC returns only definition 4.
            Edem ecc = Assert.Single(mapper.ErmittleFtpDatenFuer(_Sp, "ECC"));
            Assert.Equal(4m, ecc.edem_edem);
            Assert.Equal("ftp.example.org", ecc.edem_Server1);
            Assert.Equal("login", ecc.edem_Login);
        }

        [Fact]
        public void Edex_ZaehltDieWiederholungenWeiter()
        {
            EdexMapper mapper = new EdexMapper();
            // Two sends of order 100 to supplier 10, with both counters at 1 and then 2.
            foreach (byte wdh in new byte[] { 1, 2 })
            {
                mapper.Speichere(_Sp, new Edex { edex_mandant = 1, edex_key_lief = 10, edex_BestNr = 100, edex_wdh = wdh, edex_lief_wdh = wdh, edex_edem = 1, edex_Datei = "order" + wdh, edex_Gesendet = _Datum, edex_Anlagedatum = _Datum });
            }

            // The next counters are the maximum plus one, so 3 for both.
            Edex naechste = mapper.ErmittleNaechsteWiederholungen(_Sp, 100, 10);
            Assert.Equal((short)3, naechste.edex_lief_wdh);
            Assert.Equal((byte)3, naechste.edex_wdh);
            // For order 200 the supplier counter still continues at 3 because it runs over all
            // orders of supplier 10, while the order counter starts again at 1.
            Edex andereBestellung = mapper.ErmittleNaechsteWiederholungen(_Sp, 200, 10);
            Assert.Equal((short)3, andereBestellung.edex_lief_wdh);
            Assert.Equal((byte)1, andereBestellung.edex_wdh);
            Assert.Equal(2, mapper.HoleAlle(_Sp).Count);
        }

        [Fact]
        public void Frgg_FindetGroessengaengeUndSpeichertAenderungen()
        {
            // GG1 has three positions under reference R, GG2 has two, and GG3 uses reference X.
            Sql("INSERT INTO dbo.frgg (frgg_gg, frgg_refgg, frgg_pos_ref, frgg_druckgroesse, frgg_herkunft) VALUES ('GG1', 'R', 1, 'S', 1), ('GG1', 'R', 2, 'M', 1), ('GG1', 'R', 3, 'L', 1), ('GG2', 'R', 1, 'S', 2), ('GG2', 'R', 2, 'M', 2), ('GG3', 'X', 1, '1', 1)");
            IFrggMapper mapper = DatenMapperFabrikDatenzugriffEdi.Erzeuge<IFrggMapper>();

            // Reference R with 3 sizes matches only GG1, the run with exactly three positions.
            Frgg passend = Assert.Single(mapper.HolePassendeGroessengaenge(_Sp, new List<Filterkriterium> { Filter("frgg_refgg", "R") }, 3));
            Assert.Equal("GG1", passend.frgg_gg);
            Assert.True(mapper.GibtEsDenGroessengang(_Sp, "GG2"));
            Assert.False(mapper.GibtEsDenGroessengang(_Sp, "GG9"));

            Frgg groesse = mapper.HoleEinen(_Sp, new Frgg { frgg_gg = "GG1", frgg_refgg = "R", frgg_pos_ref = 2 });
            groesse.frgg_druckgroesse = "38";
            // Status Geaendert marks the loaded row for update in Speichere.
            groesse.Status = ElementStatus.Geaendert;
            mapper.Speichere(_Sp, groesse);
            Assert.Equal("38", mapper.HoleEinen(_Sp, groesse).frgg_druckgroesse);
            // Only the updated row gets an edit date; the rows inserted by the test left it null.
            Assert.Single(Zeilen("SELECT frgg_editdat FROM dbo.frgg WHERE frgg_editdat IS NOT NULL"));
        }

        [Fact]
        public void Lein_StempeltBearbeiterUndFindetEinstellungZurGln()
        {
            Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_ilnummer) VALUES (1, 10, '4012345000009')");
            ILeinMapper mapper = DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILeinMapper>();
            // Key 0 is the setting that the GLN lookup falls back to.
            Lein vorgabe = NeueEinstellung(0);
            // The stamped date may not be earlier than this, with one second of tolerance.
            DateTime vorher = DateTime.Now.AddSeconds(-1);

            mapper.Speichere(_Sp, vorgabe);
            mapper.SpeichereListe(_Sp, new List<Lein> { NeueEinstellung(10), NeueEinstellung(11) });

            // Speichere stamps editor and date onto the passed object itself, not just onto the
            // row.
            Assert.Equal((short)7, vorgabe.lein_editor);
            Assert.True(vorgabe.lein_editdat >= vorher);
            Assert.All(mapper.HoleAlle(_Sp), lein => Assert.Equal((short)7, lein.lein_editor));
            Assert.Equal(10, Assert.Single(mapper.HoleFuerGln(_Sp, "4012345000009")).lein_key_lief);
            // A GLN that no supplier has yields the key 0 setting.
            Assert.Equal(0, Assert.Single(mapper.HoleFuerGln(_Sp, "4099999999999")).lein_key_lief);
        }

        [Fact]
        public void LieferantEinstellung_HoltMitBezeichnungenUndSchreibtUeberLein()
        {
            Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_kurz) VALUES (1, 10, 'Lieferant')");
            Sql("INSERT INTO dbo.farb VALUES ('F1', 'Rot')");
            Sql("INSERT INTO dbo.wgru VALUES ('W1', 'Schuhe')");
            Sql("INSERT INTO dbo.matr VALUES ('M1', 'Leder')");
            // Without this nose row, NosBestelleigenschaft could not resolve to the name of beig
            // key 1.
            Sql("INSERT INTO dbo.nose VALUES (1, 10, 1)");
            Sql("INSERT INTO dbo.beig VALUES (1, 1, 'Nachorder')");
            ILieferantEinstellungMapper mapper = DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILieferantEinstellungMapper>();
            Lein lein = NeueEinstellung(10);
            lein.lein_default_matr = "M1";
            // The codes F1 and W1 from NeueEinstellung and M1 set here are resolved to names on
            // read.
            mapper.Speichere(_Sp, new LieferantEinstellung { Lein = lein });

            LieferantEinstellung einstellung = Assert.Single(mapper.HoleAlle(_Sp));
            Assert.Equal(new[] { "Lieferant", "Rot", "Leder", "Schuhe", "Nachorder" },
                new[] { einstellung.Lieferant, einstellung.Farbe, einstellung.Material, einstellung.Warengruppe, einstellung.NosBestelleigenschaft });
            // No vert row is written, so Verteilung stays null.
            Assert.Null(einstellung.Verteilung);
            Assert.Equal(10, einstellung.Lein.lein_key_lief);

            einstellung.Lein.lein_ist_bonusfaehig = true;
            einstellung.Lein.Status = ElementStatus.Geaendert;
            // With Status Geaendert the second save updates the existing lein row instead of
            // adding one.
            mapper.Speichere(_Sp, einstellung);
            Assert.True(Assert.Single(mapper.HoleAlle(_Sp)).Lein.lein_ist_bonusfaehig);

            mapper.Loesche(_Sp, einstellung);
            Assert.Empty(mapper.HoleAlle(_Sp));
        }

        [Fact]
        public void Sarz_SpeichertJedenBarcodeEinmalUndHoltZugeordnete()
        {
            SarzMapper mapper = new SarzMapper();
            // EAN 4001 is saved twice, and the count of 3 below shows that the second save adds no
            // row.
            foreach (int i in new[] { 1, 2 })
            {
                mapper.Speichere(_Sp, new Sarz { sarz_key_wart = 1, sarz_ean = "4001", sarz_editdat = _Datum, sarz_anlagedatum = _Datum });
            }
            mapper.Speichere(_Sp, new Sarz { sarz_key_wart = 1, sarz_ean = "4002", sarz_key_agru = 100, sarz_editdat = _Datum, sarz_anlagedatum = _Datum });
            mapper.Speichere(_Sp, new Sarz { sarz_key_wart = 1, sarz_ean = "4003", sarz_key_agru = 100, sarz_editdat = _Datum, sarz_anlagedatum = _Datum });

            Assert.Equal(3, mapper.HoleAlle(_Sp).Count);
            // 4002 and 4003 share sarz_key_wart 1 and group 100 and come back as a single entry,
            // so the result is per key pair, not per EAN.
            Sarz zugeordnet = Assert.Single(mapper.HoleZugeordneteArtikel(_Sp));
            Assert.Equal(100, zugeordnet.sarz_key_agru);
            Assert.Equal(1, zugeordnet.sarz_key_wart);
        }

        [Fact]
        public void SarzZuordnung_OrdnetZuRaeumtAufUndSetztDenArtikelStatus()
        {
            // E1, E2 and E3 have aean rows for group 100; E9 has none.
            Sql("INSERT INTO dbo.sarz (sarz_key_wart, sarz_ean, sarz_editdat, sarz_anlagedatum) VALUES (1, 'E1', @p0, @p0), (1, 'E2', @p0, @p0), (2, 'E3', @p0, @p0), (3, 'E9', @p0, @p0)", _Datum);
            Sql("INSERT INTO dbo.aean VALUES ('E1', 100), ('E2', 100), ('E3', 100)");
            Sql("INSERT INTO dbo.agru (agru_mandant, agru_key_agru, agru_schaufensterartikel) VALUES (1, 100, 0), (1, 200, 0)");

            FehlerObjekt fehler = new SarzZuordnungsMapper().OrdneZu(_Sp);

            Assert.False(fehler.HatFehler());
            // Of the three EANs that match group 100, only E1 under sarz_key_wart 1 holds that
            // group afterwards.
            object[] zuordnung = Assert.Single(Zeilen("SELECT sarz_key_wart, sarz_ean FROM dbo.sarz WHERE sarz_key_agru = 100"));
            Assert.Equal(new object[] { 1, "E1" }, zuordnung);
            // E9 has no aean row, so it stays without a group.
            Assert.Single(Zeilen("SELECT 1 FROM dbo.sarz WHERE sarz_ean = 'E9' AND sarz_key_agru IS NULL"));
            // Group 100 receives rows and is flagged; group 200 receives none and keeps false.
            Assert.Equal(new[] { true, false }, Zeilen("SELECT agru_schaufensterartikel FROM dbo.agru ORDER BY agru_key_agru").Select(z => (bool)z[0]));
        }

        [Fact]
        public void AttrStkz_SchreibtDieEansInDieTemporaereTabelle()
        {
            AttrStkzAktualisiererMapper mapper = new AttrStkzAktualisiererMapper();
            // The wrapper rejects any statement with more than 1000 row tuples, as the summary of
            // the class describes.
            mapper.Abfragen = new AbfragenAusfuehrer(new ZugriffMitSqlServerGrenze());
            // 4002 carries a seven-character code and 4003 none; the asserts below show what the
            // mapper keeps.
            List<StkzEan> eans = new List<StkzEan> { new StkzEan { Ean = "4001", Stkz = "12" }, new StkzEan { Ean = "4002", Stkz = "1234567" }, new StkzEan { Ean = "4003" } };

            Ergebnis<string> ergebnis = mapper.AktualisiereArtikelSortimentskennzeichen(_Sp, eans);

            Assert.Null(ergebnis.Fehler);
            // The table name starts with ##sortean, and a second mapper gets a different name.
            Assert.StartsWith("##sortean", ergebnis.Wert);
            Assert.NotEqual(ergebnis.Wert, new AttrStkzAktualisiererMapper().AktualisiereArtikelSortimentskennzeichen(_Sp, eans).Wert);
            // The entry for 4002 is removed from the passed list itself.
            Assert.Equal(2, eans.Count);
            // 4003 without a code reads back as empty text.
            Assert.Equal(new[] { "4001=12", "4003=" }, TabellenZeilen(mapper, ergebnis.Wert));

            // Ein zweiter Aufruf ersetzt die Tabelle, auch mit mehr Zeilen als eine VALUES-Liste fasst.
            List<StkzEan> viele = Enumerable.Range(0, 1500).Select(i => new StkzEan { Ean = "5" + i.ToString("D4"), Stkz = "1" }).ToList();
            Assert.Null(mapper.AktualisiereArtikelSortimentskennzeichen(_Sp, viele).Fehler);
            // 1500 rows are more than one VALUES list may hold, so they must arrive in several
            // inserts. Reading the first call's table name shows that the second call refilled the
            // same table.
            Assert.Equal(1500, TabellenZeilen(mapper, ergebnis.Wert).Count);
        }

        private List<string> TabellenZeilen(AttrStkzAktualisiererMapper mapper, string tabelle)
        {
            List<string> zeilen = new List<string>();
            // Uses the mapper's executor rather than _Db, so the query runs where the temporary
            // table was created.
            using (IDataReader reader = mapper.Abfragen.ErstelleReader(_Sp, "SELECT ean, stkz FROM " + tabelle + " ORDER BY ean", null, CommandType.Text))
            {
                // GetString throws on NULL, so a stkz column holding NULL would fail here.
                while (reader.Read()) { zeilen.Add(reader.GetString(0) + "=" + reader.GetString(1)); }
            }
            return zeilen;
        }

        /// <summary>
        /// Der Datenzugriff der Tests, der wie SQL Server mehr als 1000 Zeilen in einer VALUES-Liste abweist.
        /// </summary>
        private class ZugriffMitSqlServerGrenze : IDbZugriff
        {
            private readonly IDbZugriff _Zugriff = DatenzugriffFabrik.Erzeuge<IDbZugriff>();

            public IDbCommand ErzeugeBefehl(string sqlStatement)
            {
                // Each row tuple of the insert opens with an @Ean parameter, so 1001 rows in one
                // statement give 1001 matches and throw.
                if (Regex.Matches(sqlStatement, @"\(@Ean\d+,").Count > 1000) { throw new DataException("more than 1000 row values"); }
                return _Zugriff.ErzeugeBefehl(sqlStatement);
            }

            public IDataParameter ErzeugeParameter(string name, object wert)
            {
                // Parameters pass through unchanged; only statements are checked.
                return _Zugriff.ErzeugeParameter(name, wert);
            }
        }
    }
}
