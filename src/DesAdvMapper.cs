/*
 * Loads and stores despatch advices made of one desk header and its desp positions. HoleFuer
 * selects the joined rows for the client, the supplier ILN and the document ID.
 * ErzeugeDatenObjektAus maps each row into a DesAdv with a single position, and HoleFuer then
 * merges these into one DesAdv. Saving passes the header first and then each position to
 * DeskMapper and DespMapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
  public class DesAdvMapper : DatenMapper<DesAdv>, IDesAdvMapper
  {
    private const string _SelectFuerIln = @"SELECT * FROM dbo.desk
  JOIN dbo.desp on desp_mandant = desk_mandant
   AND desp_key_desk = desk_key_desk
 WHERE desk_mandant       = @DeskMandant
   AND desk_iln_lieferant = @DeskIlnLieferant
   AND desk_dokument_id   = @DeskDokumentId";

    /// <summary>
    /// Set by HoleFuer before _ErstelleParameterListe reads its Mandant, so the parameter list can
    /// only be built after HoleFuer has stored it.
    /// </summary>
    private ServerParameter _AktuelleServerParameter;

    readonly DeskMapper _DeskMapper = new DeskMapper();
    readonly DespMapper _DespMapper = new DespMapper();

    public DesAdvMapper(IDbZugriff dbZugriff)
      : base(dbZugriff)
    {
    }

    public DesAdvMapper()
    {
    }

    protected override void _PruefeSchluesselFelder(DesAdv element)
    {
    }

    public override DesAdv ErzeugeDatenObjektAus(IDataRecord datensatz)
    {
      // The sub-mappers receive this mapper's Abfragen on every record, so they work with the same
      // query object as this mapper.
      _DeskMapper.Abfragen = Abfragen;
      _DespMapper.Abfragen = Abfragen;

      Desk desk = _DeskMapper.ErzeugeDatenObjektAus(datensatz);
      Desp desp = _DespMapper.ErzeugeDatenObjektAus(datensatz);

      return new DesAdv
      {
        AuftragsKopf = desk,
        AuftragsPositionen =
          new List<Desp>{desp}
      };
    }

    protected override void _DefiniereGenerierteSqlStatements()
    {
    }

    public void Speichere(ServerParameter serverParameter, DesAdv element)
    {
      _DeskMapper.Speichere(serverParameter, element.AuftragsKopf);

      foreach (var p in element.AuftragsPositionen)
      {
        _DespMapper.Speichere(serverParameter, p);
      }
    }

    protected override IDataParameter[] _ErstelleParameterListeFuerLoeschung(DesAdv element)
    {
      throw new NotImplementedException();
    }

    protected override IDataParameter[] _ErstelleParameterListeFuerSpeicherung(DesAdv element)
    {
      throw new NotImplementedException();
    }

    public DesAdv HoleFuer(ServerParameter serverParameter, string lieferantenIln, string dokumentId)
    {
      _AktuelleServerParameter = serverParameter;

      IList<DesAdv> desAdvs
        = _HoleElementeFuer(serverParameter, _SelectFuerIln,
          _ErstelleParameterListe(lieferantenIln, dokumentId));

      // When no row matches, the result is null rather than an empty DesAdv.
      if (desAdvs.Count == 0) { return null; }

      DesAdv rueckgabe = new DesAdv
      {
        AuftragsKopf = desAdvs[0].AuftragsKopf,
        AuftragsPositionen = new List<Desp>()
      };

      foreach (var desAdv in desAdvs)
      {
        // Every row must carry the same desk_key_desk. A second header for the same supplier ILN
        // and document ID raises a DataException that lists how the two headers differ.
        if (rueckgabe.AuftragsKopf.desk_key_desk != desAdv.AuftragsKopf.desk_key_desk)
        {
          throw new DataException("Mehr als ein DesAdv für eine Dokument-ID des Lieferanten\r\n"
            +rueckgabe.AuftragsKopf.ErmittleUnterschiede(desAdv.AuftragsKopf));
        }
        foreach (var desp in desAdv.AuftragsPositionen)
        {
          rueckgabe.AuftragsPositionen.Add(desp);
        }
      }

      return rueckgabe;
    }
    protected IDataParameter[] _ErstelleParameterListe(string iln, string dokumentId)
    {
      return new[]
        {
          Abfragen.ErzeugeParameter("@DeskMandant", _AktuelleServerParameter.Mandant),
          Abfragen.ErzeugeParameter("@DeskIlnLieferant", iln),
          Abfragen.ErzeugeParameter("@DeskDokumentId", dokumentId)
        };
      }
  }
}
