/*
 * Writes pairs of EAN and Stkz into a global temporary table named per mapper instance and returns
 * that table's name. AktualisiereArtikelSortimentskennzeichen first drops pairs whose Stkz is
 * longer than six characters, then sends the rest in batches of at most _MaxZeilen rows. The first
 * batch drops and creates the table; later batches only insert. Each batch is one statement whose
 * VALUES rows are all parameters. Any exception becomes an UnerwarteterFehler result instead of
 * propagating.
 */
using ElvoNex.Datenzugriff.Edi.Interfaces;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Ersetzt in attr.stkz-Feldern sap-Sortimentsbezeichnungen durch eine eDiReDa-interne Zahl, um Konflikten mit Transparency vorzubeugen.
    /// </summary>
    public class AttrStkzAktualisiererMapper : DatenMapper<IAbbildung>, IAttrStkzAktualisiererMapper
    {
        /// <summary>
        /// Returned on success so the caller knows the name of the global temp table it can join
        /// against; one name per mapper, so that calls over other connections do not meet it.
        /// </summary>
        private readonly string _TemporaereTabelle = "##sortean" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// SQL Server takes at most 1000 rows in one VALUES list.
        /// </summary>
        private const int _MaxZeilen = 1000;

        /// <summary>
        /// This is the prefix of the first batch only; the VALUES rows from
        /// _HoleEansStkzTeilStatement are appended to it.
        /// </summary>
        private string _SqlStatementAktualisiereArtikelSortimentskennzeichen;

        protected override void _DefiniereZusaetzlicheSqlStatements()
        {
            // The VALUES rows are appended later; a table left by an earlier call on the same
            // connection is dropped first.
            _SqlStatementAktualisiereArtikelSortimentskennzeichen = $@"
DROP TABLE IF EXISTS {_TemporaereTabelle};
CREATE TABLE {_TemporaereTabelle} (ean varchar(50), stkz varchar(6))
INSERT INTO {_TemporaereTabelle} values ";
        }

        ///  <see cref="IAttrStkzAktualisiererMapper"/>
        public Ergebnis<string> AktualisiereArtikelSortimentskennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz)
        {
            try
            {
                var stkzListeBereinigt = _PruefeStkzAufLaenge(eansMitStkz, serverparameter.UserId).ToList();
                var anfang = 0;
                // Example with 2500 pairs: batches start at 0, 1000 and 2000 and hold 1000, 1000
                // and 500 rows. Only the first batch uses the create statement, and the loop ends
                // when anfang reaches 3000.
                do
                {
                    var eanParameter = new List<IDataParameter>();
                    var eansStkzTeilStatement = _HoleEansStkzTeilStatement(stkzListeBereinigt.Skip(anfang).Take(_MaxZeilen), eanParameter);
                    _FuehreStatementAus(serverparameter, anfang == 0 ? _SqlStatementAktualisiereArtikelSortimentskennzeichen : $"INSERT INTO {_TemporaereTabelle} values ", eansStkzTeilStatement, eanParameter);
                    anfang += _MaxZeilen;
                } while (anfang < stkzListeBereinigt.Count);

            }
            catch (Exception e)
            {
                return Ergebnis<string>.UnerwarteterFehler(new FehlerObjekt(e.Message));
            }
            return Ergebnis<string>.Erfolg(_TemporaereTabelle);
        }

        private void _FuehreStatementAus(ServerParameter serverparameter, string anfangsstatement, string statement, IList<IDataParameter> eanParameter)
        {
            // @Mandant is added to every batch alongside the EAN and Stkz parameters.
            var parameterListe = new List<IDataParameter>
                {
                    Abfragen.ErzeugeParameter("@Mandant", serverparameter.Mandant)
                };
            parameterListe.AddRange(eanParameter);
            Abfragen.FuehreStatementAus(serverparameter, anfangsstatement + statement, parameterListe.ToArray());
        }

        /// <summary>
        /// Longer Stkz values would not fit the varchar(6) column. Matching entries are removed
        /// from the list that was passed in, so the caller sees the shortened list afterwards.
        /// Iterating over a ToList copy lets Remove run inside the loop. Entries with a null Stkz
        /// are kept.
        /// </summary>
        private IEnumerable<StkzEan> _PruefeStkzAufLaenge(IList<StkzEan> eansMitStkz, string userId)
        {
            var falscheStkzEntfernt = false;
            var meldungsrumpfBeiFalschenStkz = "Artikel mit folgende Eans existiern nicht: ";
            foreach (var stkzEan in eansMitStkz.ToList().Where(stkzEan => stkzEan.Stkz != null && stkzEan.Stkz.Length > 6))
            {
                meldungsrumpfBeiFalschenStkz += $"{stkzEan.Stkz}, ";
                eansMitStkz.Remove(stkzEan);
                falscheStkzEntfernt = true;
            }

            // Removes the trailing ", " that the loop leaves behind.
            meldungsrumpfBeiFalschenStkz = meldungsrumpfBeiFalschenStkz.TrimEnd(new Char[] { ' ' }).TrimEnd(new Char[] { ',' });

            if (falscheStkzEntfernt)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, meldungsrumpfBeiFalschenStkz, userId, "TaskAusfuehrer");
            }

            return eansMitStkz;
        }

        private string _HoleEansStkzTeilStatement(IEnumerable<StkzEan> eansMitStkz, IList<IDataParameter> eanParameter)
        {
            string rueckgabebereitung = string.Empty;
            var index = 0;
            foreach (var stkzEan in eansMitStkz)
            {
                var stkzElement = $"(@Ean{index}, @Stkz{index}), ";
                eanParameter.Add(Abfragen.ErzeugeParameter($"@Ean{index}", stkzEan.Ean ?? string.Empty));
                eanParameter.Add(Abfragen.ErzeugeParameter($"@Stkz{index}", stkzEan.Stkz ?? string.Empty));
                rueckgabebereitung += stkzElement;
                index++;
            }

            // Yields text such as "(@Ean0, @Stkz0), (@Ean1, @Stkz1)" without the final separator.
            return rueckgabebereitung.TrimEnd(new Char[] { ' ' }).TrimEnd(new Char[] { ',' });
        }

        protected override void _PruefeSchluesselFelder(IAbbildung element)
        {
            throw new NotImplementedException();
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(IAbbildung element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(IAbbildung element)
        {
            throw new NotImplementedException();
        }
    }
}
