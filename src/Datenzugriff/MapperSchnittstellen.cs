/*
 * Marker interfaces that tie IDatenMapper to one row type each and add no members of their own;
 * they are spread over three namespaces. LieferantEinstellung is resolved through the
 * Basis.Backend namespace imported at the top.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Basis.Backend;

namespace ElvoNex.Datenzugriff
{
    public interface IFzggMapper : IDatenMapper<Fzgg> { }
    public interface IImpaMapper : IDatenMapper<Impa> { }
    public interface IImpgMapper : IDatenMapper<Impg> { }
    public interface IImpkMapper : IDatenMapper<Impk> { }
    public interface IKumsMapper : IDatenMapper<Kums> { }
    public interface IMailMapper : IDatenMapper<Mail> { }
    public interface IOrdcMapper : IDatenMapper<Ordc> { }
}

namespace ElvoNex.Interfaces.Datenzugriff
{
    public interface IDeskMapper : IDatenMapper<Desk> { }
    public interface IDespMapper : IDatenMapper<Desp> { }
}

namespace ElvoNex.Datenzugriff.Edi.Interfaces
{
    public interface ILieferantEinstellungMapper : IDatenMapper<LieferantEinstellung> { }
}
