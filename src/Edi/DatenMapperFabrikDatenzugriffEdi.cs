/*
 * Hands out EDI mapper instances by interface type through static, replaceable creation delegates.
 * Code in the same assembly can assign its own delegate to one of the internal fields, and Reset
 * restores the default constructors for all of them. Because the fields are static, a replaced
 * delegate applies to every caller until Reset runs.
 */
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Datenzugriff.Edi.Interfaces;
using ElvoNex.Datenzugriff.Edi.Mapper;
using System;

namespace ElvoNex.Datenzugriff.Edi
{
    public class DatenMapperFabrikDatenzugriffEdi
    {

        /// <summary>
        /// Each default delegate creates a new mapper per call, so instances from Erzeuge are not
        /// shared between callers.
        /// </summary>
        internal static Func<IDiprMapper> _DiprMapper = () => new DiprMapper();
        internal static Func<IEdemMapper> _EdemMapper = () => new EdemMapper();
        internal static Func<IEdexMapper> _EdexMapper = () => new EdexMapper();
        internal static Func<IFrggMapper> _FrggMapper = () => new FrggMapper();
        internal static Func<IFzggMapper> _FzggMapper = () => new FzggMapper();
        internal static Func<IKumsMapper> _KumsMapper = () => new KumsMapper();
        internal static Func<ILeinMapper> _LeinMapper = () => new LeinMapper();
        internal static Func<ILieferantEinstellungMapper> _LieferantEinstellungMapper = () => new LieferantEinstellungMapper();
        internal static Func<IOrdcMapper> _OrdcMapper = () => new OrdcMapper();

        public static void Reset()
        {
            _DiprMapper = () => new DiprMapper();
            _EdemMapper = () => new EdemMapper();
            _EdexMapper = () => new EdexMapper();
            _FrggMapper = () => new FrggMapper();
            _FzggMapper = () => new FzggMapper();
            _KumsMapper = () => new KumsMapper();
            _LeinMapper = () => new LeinMapper();
            _LieferantEinstellungMapper = () => new LieferantEinstellungMapper();
            _OrdcMapper = () => new OrdcMapper();

        }

        /// <summary>
        /// The exact type is compared, so T must be one of the listed interfaces. Asking for a
        /// concrete class such as DiprMapper, or any other type, throws NotSupportedException
        /// carrying the type name.
        /// </summary>
        public static T Erzeuge<T>()
        {
            if (typeof(T) == typeof(IDiprMapper)) { return (T)(_DiprMapper()); }
            if (typeof(T) == typeof(IEdemMapper)) { return (T)(_EdemMapper()); }
            if (typeof(T) == typeof(IEdexMapper)) { return (T)(_EdexMapper()); }
            if (typeof(T) == typeof(IFrggMapper)) { return (T)(_FrggMapper()); }
            if (typeof(T) == typeof(IFzggMapper)) { return (T)(_FzggMapper()); }
            if (typeof(T) == typeof(IKumsMapper)) { return (T)(_KumsMapper()); }
            if (typeof(T) == typeof(ILeinMapper)) { return (T)(_LeinMapper()); }
            if (typeof(T) == typeof(ILieferantEinstellungMapper)) { return (T)(_LieferantEinstellungMapper()); }
            if (typeof(T) == typeof(IOrdcMapper)) { return (T)(_OrdcMapper()); }

            throw new NotSupportedException(typeof(T).ToString());
        }

    }
}
