/*
 * Reads purchase orders with their positions and per-size quantities from one flat, sorted SQL
 * result and folds the rows into an Auftrag tree. ErmittleAuftraegeFuer resets the state and runs
 * the query. For each record, ErzeugeDatenObjektAus checks in a fixed order whether the order
 * number changed, then whether the position key changed, and always appends a quantity. The
 * grouping relies on the ORDER BY of the query and on fields that remember the keys of the
 * previous row. At most MaxCountBestNr orders are kept; rows of later orders are dropped and the
 * overflow is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace ElvoNex.Datenzugriff
{
    public class AuftragsErmittlerMapper : DatenMapper<Auftrag>, IAuftragsErmittlerMapper
    {
        /// <summary>
        /// Set in _DefiniereGenerierteSqlStatements and passed with the filter to the base query in
        /// ErmittleAuftraegeFuer.
        /// </summary>
        private string _SqlHoleAuftragsdaten;
        /// <summary>
        /// Together with _LfdNr and _KeyFili these hold the keys of the previous record. A change
        /// starts a new order or position, so the values must carry over from one record to the
        /// next.
        /// </summary>
        private int _BestellNr;
        private short _LfdNr;

        /// <summary>
        /// These are the order and position that the next rows are added to. _AktuellerAuftrag is
        /// null while the rows belong to an order beyond the limit.
        /// </summary>
        private Auftrag _AktuellerAuftrag;
        private Auftragsposition _AktuellePosition;
        private List<Auftrag> _Auftragsliste;
        private int _KeyFili;
        /// <summary>
        /// Set once the limit has been logged and not cleared afterwards, so the log entry is
        /// written only once per mapper instance.
        /// </summary>
        private bool _MaximaleAnzahlAuftraegeErreicht;

        /// <summary>
        /// Standardwert ist 100, da sonst die Maxuma-Ergebnisliste sprengt.
        /// </summary>
        public Int32 MaxCountBestNr { get; set; }

        public AuftragsErmittlerMapper(IDbZugriff dbZugriff)
            : base(dbZugriff)
        {
            _InitMaxCountBestNr();
        }

        public AuftragsErmittlerMapper()
        {
            _InitMaxCountBestNr();
        }


        public IList<Auftrag> ErmittleAuftraegeFuer(ServerParameter serverParameter, Auswahl auswahl)
        {
            // Zero makes the first record start a new order, unless its BKOP_BESTNR is itself 0. A
            // fresh list per call keeps orders from earlier calls out of the result.
            _BestellNr = 0;
            _Auftragsliste = new List<Auftrag>();
            // _Auftragsliste is filled by ErzeugeDatenObjektAus, not by the result of this call,
            // and that list is what gets returned.
            base._HoleAlleFuerFilter(serverParameter, auswahl.Filter, _SqlHoleAuftragsdaten);

            return _Auftragsliste;
        }

        /// <summary>
        /// Always returns null, because the record is merged into _Auftragsliste instead of
        /// becoming an object of its own. The steps must run in this order: the position needs the
        /// current order, and the quantity needs the current position.
        /// </summary>
        public override Auftrag ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            _ErstelleAuftrag(datensatz);
            // Null here means the row belongs to an order past MaxCountBestNr, so no position or
            // quantity is built for it.
            if (_AktuellerAuftrag == null) { return null; }
            _ErstelleAuftragsposition(datensatz);
            _ErstelleAuftragsmenge(datensatz);

            return null;
        }

        private void _ErstelleAuftrag(IDataRecord datensatz)
        {
            int bestellNr = _ErmittleWert<int>(datensatz, "BKOP_BESTNR");
            // Further rows of the same order return here. If that order was rejected by the limit,
            // _AktuellerAuftrag stays null and they are skipped too.
            if (bestellNr == _BestellNr) { return; }
            _BestellNr = bestellNr;
            // The position keys are reset so that the first row of the new order starts a new
            // position, unless that row carries BPAR_LFD_NR 0 and branch -1.
            _LfdNr = 0;
            _KeyFili = -1;
            // Past the limit the order is not added and _AktuellerAuftrag is cleared, so its
            // positions and quantities are skipped as well.
            if (_Auftragsliste.Count >= MaxCountBestNr)
            {
                _LogEintragErstellen();
                _AktuellerAuftrag = null;
                return;
            }

            _AktuellerAuftrag = _ErzeugeNeuenAuftrag(datensatz);
            _Auftragsliste.Add(_AktuellerAuftrag);
        }

        private void _LogEintragErstellen()
        {
            if (_MaximaleAnzahlAuftraegeErreicht) { return; }

            LogSchreiber.SchreibeLogEintrag(LogLevel.Detaillierterfehler, string.Format("Mehr als {0} Aufträge im Ergebnis. Weitere werden nicht bearbeitet.", MaxCountBestNr), _ServerParameter.UserId, "IPOS");
            _MaximaleAnzahlAuftraegeErreicht = true;
        }

        private void _ErstelleAuftragsposition(IDataRecord datensatz)
        {
            short lfdNr = _ErmittleWert<short>(datensatz, "BPAR_LFD_NR");
            int keyFili = _ErmittleWert<int>(datensatz, "BPAG_KEY_FILI");

            // A position is recognised by BPAR_LFD_NR and BPAG_KEY_FILI only. Example with rows
            // (order, LfdNr, branch, PosRef) = (7,1,3,1), (7,1,3,2), (7,1,4,1), (8,1,3,1): order 7
            // gets position (1,3) with two quantities and position (1,4) with one. The last row
            // starts order 8 with a new position (1,3), because the keys were reset.
            if (_LfdNr == lfdNr && _KeyFili == keyFili) { return; }

            _LfdNr = lfdNr;
            _KeyFili = keyFili;
            _AktuellePosition = _ErzeugeAuftragsPositionAus(datensatz);
            _AktuellerAuftrag.Auftragspositionen.Add(_AktuellePosition);
        }

        private void _ErstelleAuftragsmenge(IDataRecord datensatz)
        {
            // Each record that reaches this point adds exactly one quantity, taken from its BPAG
            // row, to the position chosen just before.
            _AktuellePosition.Auftragsmengen.Add(ErzeugeAuftragsmengeAus(datensatz));
        }

        private Auftrag _ErzeugeNeuenAuftrag(IDataRecord datensatz)
        {
            // BestellNr comes from the field set in _ErstelleAuftrag rather than being read from
            // the record again.
            return new Auftrag
            {
                BestellNr = _BestellNr,
                StandVom = _ErmittleWert<DateTime>(datensatz, "STANDVOM"),
                EigeneAuftragsnummer = _ErmittleWert<string>(datensatz, "BKOP_AUFTRAGSNR"),
                Bemerkung = _ErmittleWert<string>(datensatz, "BKOP_MEMO"),
                LieferantenAuftragsnummer = _ErmittleWert<string>(datensatz, "BKOP_AUFTRAG_LIEF"),
                AuftragsStatus = _ErmittleWert<byte>(datensatz, "BKOP_STATUSWE"),
                Eigenschaft = _ErmittleWert<string>(datensatz, "EIGENSCHAFT"),
                Saison = _ErmittleWert<string>(datensatz, "SAIS_BEZ"),
                Lieferant = _ErmittleWert<string>(datensatz, "LIEFERANT"),
                Bearbeitet = _ErmittleWert<DateTime>(datensatz, "AUFTRAGBEARBEITET"),
                Veroeffentlicht = _ErmittleWert<DateTime?>(datensatz, "AUFTRAGVEROEFFENTLICH"),
                Liefertermin = _ErmittleWert<DateTime>(datensatz, "AUFTRAGSLIEFERTERMIN"),
                Auftragspositionen = new List<Auftragsposition>()
            };               
         }

        private Auftragsposition _ErzeugeAuftragsPositionAus(IDataRecord datensatz)
        {
            // KeyFili and LfdNr come from the fields that _ErstelleAuftragsposition has just
            // updated, so this call must follow that update.
            return new Auftragsposition
            {
                KeyFili = _KeyFili,
                LfdNr = _LfdNr,
                Bearbeitet = _ErmittleWert<DateTime>(datensatz,"POSITIONBEARBEITET"),
                Liefertermin = _ErmittleWert<DateTime>(datensatz,"POSITIONSLIEFERTERMIN"),
                Bildname = _ErmittleWert<string>(datensatz, "AAUS_BILD_NAME"),
                IdentNr = _ErmittleWert<int>(datensatz, "IDENTNR").ToString(System.Globalization.CultureInfo.InvariantCulture),
                ArtikelNr = _ErmittleWert<string>(datensatz, "AGRU_ANR"),
                Hersteller = _ErmittleWert<string>(datensatz, "HERSTELLER"),
                Herstellerartikelnr = _ErmittleWert<string>(datensatz, "AAUS_LIANR"),
                Valuta = _ErmittleWert<int>(datensatz, "BPAR_VALUTA"),
                AnFilialNr = _ErmittleWert<decimal>(datensatz, "FILI_FILI"),
                AnFiliale = _ErmittleWert<string>(datensatz, "FILI_KURZ"),
                SelviroLieferantenAnr = _ErmittleWert<string>(datensatz, "ATTR_SELVIRO_LIEFERANTENANR"),
                Auftragsmengen = new List<Auftragsmenge>()
            };
        }

        public Auftragsmenge ErzeugeAuftragsmengeAus(IDataRecord datensatz)
        {
            return new Auftragsmenge
            {
                PosRef = _ErmittleWert<byte>(datensatz, "BPAG_POS_REF"),
                Menge = _ErmittleWert<decimal>(datensatz, "BPAG_MENGE"),
                Groesse = _ErmittleWert<string>(datensatz, "GRPS_GROESSE"),
                EkNetto = _ErmittleWert<decimal>(datensatz, "BPAG_EK"),
                EkBrutto = _ErmittleWert<decimal>(datensatz, "BPAG_EK_BRUTTO"),
                EkLief = _ErmittleWert<decimal>(datensatz, "BPAG_EK_LIEF"),
                VkSollBrutto = _ErmittleWert<decimal>(datensatz, "BPAG_VK_SOLL_BRUTTO"),
                VkSollNetto = _ErmittleWert<decimal>(datensatz, "BPAG_VK_SOLL_NETTO"),
                EkKosten = _ErmittleWert<decimal>(datensatz, "BPAG_EK_KOSTEN"),
                EingangsMenge = _ErmittleWert<decimal>(datensatz, "BPAG_EING_MENGE"),
            };
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The ORDER BY keeps all rows of one order together, and within an order the rows of
            // one position and branch together. The change checks in _ErstelleAuftrag and
            // _ErstelleAuftragsposition depend on this; without it, one order could appear several
            // times in the list. All joins are inner joins, so an order lacking a position,
            // quantity, article, attribute, size or branch row yields no rows. LIEF is joined
            // twice, as supplier (L) and as manufacturer (H).
            _SqlHoleAuftragsdaten = @"
SELECT BKOP_BESTNR,
       BKOP_EDITDAT AS STANDVOM,
       BKOP_AUFTRAGSNR,
       BKOP_MEMO,
       BKOP_AUFTRAG_LIEF,
       BKOP_STATUSWE,
       BEIG_BEZ AS EIGENSCHAFT, 
       SAIS_BEZ,
       L.LIEF_KURZ AS LIEFERANT, 
       BKOP_EDITDAT AS AUFTRAGBEARBEITET,
       BKOP_GEDRUCKT AS AUFTRAGVEROEFFENTLICH,
	   NULL AS AUFTRAGSLIEFERTERMIN,
       BPAG_KEY_FILI, FILI_KURZ, FILI_FILI,
       BPAR_LFD_NR,
	   BPAR_EDITDAT AS POSITIONBEARBEITET,       
       BPAR_LIEFZEIT AS POSITIONSLIEFERTERMIN,
       AAUS_BILD_NAME,
       AGRU_MATCHCODE AS IDENTNR,
       AGRU_ANR,
       H.LIEF_KURZ AS HERSTELLER,
       AAUS_LIANR,
       BPAR_VALUTA,
       BPAG_POS_REF,
       BPAG_MENGE,
       GRPS_GROESSE,
       BPAG_EK,
       BPAG_EK_BRUTTO,
       BPAG_EK_LIEF,
       BPAG_VK_SOLL_BRUTTO,
       BPAG_VK_SOLL_NETTO,
       BPAG_EK_KOSTEN,
       BPAG_EING_MENGE,
       ATTR_SELVIRO_LIEFERANTENANR
  FROM DBO.BKOP
 INNER JOIN DBO.BEIG ON BEIG_MANDANT = BKOP_MANDANT 
   AND BEIG_EIGENSCHAFT = BKOP_BEIG
 INNER JOIN DBO.SAIS ON SAIS_MANDANT = BKOP_MANDANT 
   AND SAIS_KEY_SAISON = BKOP_KEY_SAISON
 INNER JOIN DBO.LIEF L ON L.LIEF_MANDANT = BKOP_MANDANT 
   AND L.LIEF_KEY_LIEF = BKOP_KEY_LIEF
 INNER JOIN DBO.BPAR ON BPAR_MANDANT = BKOP_MANDANT 
   AND BPAR_BESTNR = BKOP_BESTNR
 INNER JOIN DBO.BPAG ON BPAG_MANDANT = BKOP_MANDANT 
   AND BPAG_BESTNR = BKOP_BESTNR
   AND BPAG_LFD_NR = BPAR_LFD_NR
   AND BPAG_KEY_AGRU = BPAR_KEY_AGRU
   AND BPAG_KEY_AAUS = BPAR_KEY_AAUS
 INNER JOIN DBO.AGRU ON AGRU_MANDANT = BKOP_MANDANT 
   AND AGRU_KEY_AGRU = BPAR_KEY_AGRU
 INNER JOIN DBO.AAUS ON AAUS_MANDANT = BKOP_MANDANT 
   AND AAUS_KEY_AGRU = BPAR_KEY_AGRU
   AND AAUS_KEY_AAUS = BPAR_KEY_AAUS
 INNER JOIN DBO.ATTR ON ATTR_MANDANT = BKOP_MANDANT 
   AND ATTR_KEY_AGRU = BPAR_KEY_AGRU
   AND ATTR_KEY_AAUS = BPAR_KEY_AAUS
 INNER JOIN DBO.LIEF H ON H.LIEF_MANDANT = BKOP_MANDANT 
   AND H.LIEF_KEY_LIEF = BPAG_KEY_HERST
 INNER JOIN DBO.GRPS ON GRPS_MANDANT = BKOP_MANDANT 
   AND GRPS_GG = AGRU_GG
   AND GRPS_POS_REF = BPAG_POS_REF
 INNER JOIN DBO.FILI ON FILI_MANDANT = BKOP_MANDANT 
   AND FILI_KEY_FILI = BPAG_KEY_FILI
<<PlatzhalterWhere>>
ORDER BY BKOP_BESTNR, BPAR_KEY_AGRU, BPAR_KEY_AAUS, BPAR_LFD_NR, BPAG_KEY_FILI, BPAG_POS_REF";
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(Auftrag element)
        {
            throw new NotImplementedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Auftrag element)
        {
            throw new NotImplementedException();
        }

        protected override void _PruefeSchluesselFelder(Auftrag element)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both constructors call this, so the limit is 100 until a caller sets MaxCountBestNr. The
        /// value is read for each new order, so a change between calls applies to the next query.
        /// </summary>
        private void _InitMaxCountBestNr()
        {
            MaxCountBestNr = 100;
        }
    }
}
