/*
 * Loads supplier EDI settings for a client as LieferantEinstellung objects, each wrapping a Lein
 * record plus display texts from joined tables, and writes them back only through the Lein mapper
 * it holds. Reading builds the Lein part from the same data record via _ErzeugeDatenObjektAus,
 * then copies the joined texts. Loesche and Speichere pass element.Lein to that mapper and then
 * copy its AktuelleFehlermeldungen, so callers see the Lein mapper's validation results. The base
 * key check and parameter hooks are not supported here.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi.Interfaces;
using ElvoNex.GlobaleDefinitionen.Basis.Backend;
using GlobaleDefinitionen;
using System;
using System.Data;

namespace ElvoNex.Datenzugriff.Edi.Mapper
{
    public class LieferantEinstellungMapper : DatenMapper<LieferantEinstellung>, ILieferantEinstellungMapper
    {
        protected readonly ILeinMapper _LeinMapper;

        /// <summary>
        /// The default wiring uses a new LeinMapper; the other constructor lets a caller pass any
        /// ILeinMapper.
        /// </summary>
        public LieferantEinstellungMapper() : this(new LeinMapper())
        {
        }

        public LieferantEinstellungMapper(ILeinMapper leinMapper)
        {
            _LeinMapper = leinMapper;
        }

        protected override void _DefiniereGenerierteSqlStatements()
        {
            // The INNER JOINs on wgru, lief and farb drop any lein row whose default goods group,
            // supplier or default colour has no match. The LEFT JOINs leave matr_bez, vert_bez and
            // fili_kurz null when nothing matches, while ISNULL turns a missing beig_bez into an
            // empty string. lein.* is selected so the Lein mapper can read its own columns from
            // the same row.
            _SqlSelectAlle = 
			@"
SELECT lief.lief_kurz, farb.farb_bez, matr.matr_bez, wgru.wgru_kurz, vert.vert_bez, fili_kurz, 
       ISNULL(beig_bez, '') AS NosBestelleigenschaft, lein.* 
  FROM dbo.lein
  LEFT JOIN dbo.matr ON matr.matr_matr = lein.lein_default_matr
  INNER JOIN dbo.wgru ON wgru.wgru_warengrp = lein.lein_default_wgru
  INNER JOIN dbo.lief ON lief_key_lief = lein.lein_key_lief
  INNER JOIN dbo.farb ON farb.farb_farbe = lein.lein_default_farb
  LEFT JOIN dbo.vert ON vert.vert_key_vert = lein.lein_key_vert
  LEFT JOIN dbo.nose ON nose_mandant = lein.lein_mandant AND nose_key_lief = lein_key_lief
  LEFT JOIN dbo.beig ON beig_mandant = nose_mandant AND beig_eigenschaft = nose_beig
  LEFT JOIN dbo.fili ON fili_mandant = lein.lein_mandant AND fili_key_fili = lein.lein_lieferort
  WHERE lief_mandant = @Mandant";
        }

        public override LieferantEinstellung ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            LieferantEinstellung _Ergebnis = new LieferantEinstellung();
            _Ergebnis.Lein = _ErzeugeDatenObjektAus(_LeinMapper, datensatz);
            _Ergebnis.Lieferant = _ErmittleWert<string>(datensatz, "lief_kurz");
            _Ergebnis.Farbe = _ErmittleWert<string>(datensatz, "farb_bez");
            _Ergebnis.Material = _ErmittleWert<string>(datensatz, "matr_bez");
            _Ergebnis.Warengruppe = _ErmittleWert<string>(datensatz, "wgru_kurz");
            _Ergebnis.Verteilung = _ErmittleWert<string>(datensatz, "vert_bez");
            _Ergebnis.Lieferort = _ErmittleWert<string>(datensatz, "fili_kurz");
            _Ergebnis.NosBestelleigenschaft = _ErmittleWert<string>(datensatz, "NosBestelleigenschaft");
            return _Ergebnis;
        }

        public override void Loesche(ServerParameter serverParameter, LieferantEinstellung element)
        {
            // Only the Lein part is deleted; the joined display texts are not written anywhere.
            _LeinMapper.Loesche(serverParameter, element.Lein);
            AktuelleFehlermeldungen = _LeinMapper.AktuelleFehlermeldungen;
        }

        public override void Speichere(ServerParameter serverParameter, LieferantEinstellung element)
        {
            // Only element.Lein is saved, so changes to Lieferant, Farbe or the other display
            // strings are not stored.
            _LeinMapper.Speichere(serverParameter, element.Lein);
            AktuelleFehlermeldungen = _LeinMapper.AktuelleFehlermeldungen;
        }

        protected T1 _ErzeugeDatenObjektAus<T1>(IDatenMapper<T1> mapper, IDataRecord datensatz)
            where T1 : IAbbildung
        {
            // If the mapper cannot also create objects from records, the result is default(T1) and
            // no Lein is filled. Otherwise it first receives this mapper's Abfragen and then reads
            // the record.
            IDatenObjektErzeuger<T1> _DatenObjektErzeuger = mapper as IDatenObjektErzeuger<T1>;
            if (_DatenObjektErzeuger == null)
            {
                return default(T1);
            }
            _DatenObjektErzeuger.SetAbfrage(Abfragen);
            return _DatenObjektErzeuger.ErzeugeDatenObjektAus(datensatz);
        }

        protected override void _PruefeSchluesselFelder(LieferantEinstellung element)
        {
            // Any call throws NotSupportedException; this class routes deletes and saves through
            // the Lein mapper's own key check and parameter lists instead.
            throw new NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(LieferantEinstellung element)
        {
            throw new NotSupportedException();
        }

        protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(LieferantEinstellung element)
        {
            throw new NotSupportedException();
        }
    }
}
