/*
 * Base for database tests: a test writes rows through a per-instance executor, either as raw SQL
 * with positional parameters or through builders for head, position, price and setting entities,
 * and reads results back as arrays of column values. xUnit creates one instance per test and
 * disposes it afterwards; Dispose then deletes every row of every listed table, so each test
 * starts with empty tables and may reuse the same keys. Parallel execution is switched off for the
 * assembly because all tests share one database, and one test's cleanup would otherwise remove
 * rows another test still needs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElvoNex.Backend;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Basis der Tests auf der Datenbank, die DatenzugriffFabrik liefert: schreibt Zeilen direkt und
    /// leert danach jede Tabelle.
    /// </summary>
    public abstract class DatenbankTest : IDisposable
    {
        /// <summary>
        /// Every table a test may fill. A table that tests write to but that is missing here keeps
        /// its rows and leaks them into later tests.
        /// </summary>
        private static readonly string[] _Tabellen =
        {
            "desk", "desp", "dipr", "edem", "edex", "frgg", "fzgg", "impk", "impa", "impg", "kums", "lein", "mail",
            "ordc", "sarz", "lief", "sais", "aean", "agru", "aaus", "attr", "grps", "fili", "bkop", "beig", "bpar",
            "bpag", "farb", "matr", "wgru", "vert", "nose"
        };

        /// <summary>
        /// Mandant 1 matches the mandant columns of every row the helpers write, and the job tests
        /// expect Editor 7 in the editor columns that the mappers stamp.
        /// </summary>
        protected readonly ServerParameter _Sp = new ServerParameter { Mandant = 1, UserId = "test", Editor = 7 };
        /// <summary>
        /// Created once per test instance; the factory decides which database it reaches.
        /// </summary>
        protected readonly AbfragenAusfuehrer _Db = new AbfragenAusfuehrer(DatenzugriffFabrik.Erzeuge<IDbZugriff>());

        /// <summary>
        /// One fixed timestamp for all date columns, so that values read back can be compared
        /// exactly.
        /// </summary>
        protected static readonly DateTime _Datum = new DateTime(2026, 12, 1, 10, 0, 0);

        /// <summary>
        /// The supplier GLN and the default document id are the values the DesAdv test looks up
        /// with HoleFuer.
        /// </summary>
        protected static Desk NeuerKopf(int key, string dokumentId = "LS-1")
        {
            return new Desk
            {
                desk_key_desk = key, desk_mandant = 1, desk_dateiname = "desadv.edi", desk_datum_versand = _Datum,
                desk_dokument_id = dokumentId, desk_dokument_datum = _Datum, desk_iln_lieferant = "4012345000009",
                desk_pakete = 1, desk_editdat = _Datum, desk_anlagedatum = _Datum
            };
        }

        /// <summary>
        /// The position serves both as row key and as the end of the EAN, so position 2 gives
        /// 4000000000002 and the EANs under one head stay distinct.
        /// </summary>
        protected static Desp NeuePosition(int kopf, int position)
        {
            return new Desp
            {
                desp_position = position, desp_key_desp = position, desp_key_desk = kopf, desp_mandant = 1,
                desp_eannr = "400000000000" + position, desp_menge_versand = 2, desp_editdat = _Datum
            };
        }

        protected static Lein NeueEinstellung(int keyLief)
        {
            return new Lein { lein_mandant = 1, lein_key_lief = keyLief, lein_default_farb = "F1", lein_default_wgru = "W1" };
        }

        /// <summary>
        /// Two calls differ only in import type and price, so the price lookup has to tell them
        /// apart by import type.
        /// </summary>
        protected static Dipr NeuerPreis(string importArt, decimal preis)
        {
            return new Dipr
            {
                dipr_Fili_ILNummer = "4000000000001", dipr_groesse = "M", dipr_ausfuehrung = 1, dipr_SatzNr = 1,
                dipr_imp_art = importArt, dipr_mandant = 1, dipr_key_dimk = 1, dipr_eannr = "4001",
                dipr_ek_preis = preis, dipr_editdat = _Datum, dipr_editor = 7, dipr_key_fili = 5
            };
        }

        /// <summary>
        /// Bestellung bestNr mit einer Position, je Größe (1: S, 2: M) eine Menge.
        /// </summary>
        protected void Bestellung(int bestNr, params byte[] groessen)
        {
            // The inserts are positional and follow the column order of bkop, bpar and bpag, so
            // any change to those columns breaks them; bestNr fills both the order number and the
            // own order number EA-bestNr.
            Sql("INSERT INTO dbo.bkop VALUES (1, @p0, @p1, @p2, 'Memo', 'AL', 2, 1, 1, 10, NULL)", bestNr, _Datum, "EA-" + bestNr);
            Sql("INSERT INTO dbo.bpar VALUES (1, @p0, 1, 100, 1, @p1, @p1, 30)", bestNr, _Datum);
            foreach (byte groesse in groessen)
            {
                // One bpag row per size, with the size code as the eighth value; the sixth value,
                // 5, is the branch key of the fili row written by Stammdaten.
                Sql("INSERT INTO dbo.bpag VALUES (1, @p0, 1, 100, 1, 5, 20, @p1, 3, 10, 11.9, 9, 29.9, 25.1, 1, 0)", bestNr, groesse);
            }
        }

        /// <summary>
        /// Master rows that the order query joins to: suppliers 10 and 20, article group 100, size
        /// run GG1 with 1 = S and 2 = M, and branch 5 with number 3. Call this before reading
        /// orders, because the job test expects these names on the result.
        /// </summary>
        protected void Stammdaten()
        {
            Sql("INSERT INTO dbo.beig VALUES (1, 1, 'Vororder')");
            Sql("INSERT INTO dbo.sais VALUES (1, 1, 6, 'Sommer')");
            Sql("INSERT INTO dbo.lief (lief_mandant, lief_key_lief, lief_kurz) VALUES (1, 10, 'Lieferant'), (1, 20, 'Hersteller')");
            Sql("INSERT INTO dbo.agru VALUES (1, 100, 4711, 'A-1', 'GG1', 0, NULL, NULL)");
            Sql("INSERT INTO dbo.aaus VALUES (1, 100, 1, 'bild.jpg', 'LI-1')");
            Sql("INSERT INTO dbo.attr VALUES (1, 100, 1, 'S-1')");
            Sql("INSERT INTO dbo.grps VALUES (1, 'GG1', 1, 'S'), (1, 'GG1', 2, 'M')");
            Sql("INSERT INTO dbo.fili VALUES (1, 5, 3, 'Filiale')");
        }

        /// <summary>
        /// Führt ein Statement aus; die Werte sind @p0, @p1, ...
        /// </summary>
        protected void Sql(string sqlStatement, params object[] werte)
        {
            // The value at index i becomes parameter @p plus i, so the first value is bound to @p0
            // and the second to @p1.
            _Db.FuehreStatementAus(_Sp, sqlStatement, werte.Select((wert, i) => _Db.ErzeugeParameter("@p" + i, wert)).ToArray());
        }

        /// <summary>
        /// Die Zeilen einer Abfrage, jede als Werte ihrer Spalten.
        /// </summary>
        protected List<object[]> Zeilen(string sqlStatement)
        {
            List<object[]> zeilen = new List<object[]>();
            // No parameters are passed, so the statement must carry its values as literals.
            using (IDataReader reader = _Db.ErstelleReader(_Sp, sqlStatement, null, CommandType.Text))
            {
                while (reader.Read())
                {
                    object[] werte = new object[reader.FieldCount];
                    // GetValues fills the array in column order; a NULL column arrives as
                    // DBNull.Value, not as null.
                    reader.GetValues(werte);
                    zeilen.Add(werte);
                }
            }
            return zeilen;
        }

        protected static Filterkriterium Filter(string spalte, object wert)
        {
            return new Filterkriterium { Spalte = spalte, Wert = wert };
        }

        /// <summary>
        /// Deletes the rows and leaves the table definitions in place. If one DELETE throws, the
        /// loop stops and the tables after it keep their rows.
        /// </summary>
        public void Dispose()
        {
            foreach (string tabelle in _Tabellen)
            {
                Sql("DELETE FROM dbo." + tabelle);
            }
        }
    }
}
