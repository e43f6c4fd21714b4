using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Parameter des Aufrufers: Mandant, Benutzer und Bearbeiter.
    /// </summary>
    public class ServerParameter
    {
        public byte Mandant { get; set; }
        public string UserId { get; set; }
        public short Editor { get; set; }
    }

    /// <summary>
    /// Sammelt Fehlermeldungen.
    /// </summary>
    public class FehlerObjekt
    {
        public FehlerObjekt()
        {
        }

        public FehlerObjekt(string meldung)
        {
            Meldungen.Add(meldung);
        }

        public List<string> Meldungen { get; } = new List<string>();

        public bool HatFehler()
        {
            return Meldungen.Count > 0;
        }
    }

    /// <summary>
    /// Ergebnis eines Aufrufs: der Wert bei Erfolg, sonst der Fehler.
    /// </summary>
    public class Ergebnis<T>
    {
        public T Wert { get; private set; }
        public FehlerObjekt Fehler { get; private set; }

        public static Ergebnis<T> Erfolg(T wert)
        {
            return new Ergebnis<T> { Wert = wert };
        }

        public static Ergebnis<T> UnerwarteterFehler(FehlerObjekt fehler)
        {
            return new Ergebnis<T> { Fehler = fehler };
        }
    }

    public enum LogLevel
    {
        Fehler,
        Detaillierterfehler
    }

    /// <summary>
    /// Schreibt Log-Einträge als eine Zeile auf die Standardfehlerausgabe.
    /// </summary>
    public static class LogSchreiber
    {
        public static void SchreibeLogEintrag(LogLevel logLevel, string meldung, string userId, string quelle)
        {
            Console.Error.WriteLine("{0:s} {1} {2} {3}: {4}", DateTime.Now, logLevel, quelle, userId, meldung);
        }
    }

    /// <summary>
    /// Zustand eines Elements gegenüber der Datenbank.
    /// </summary>
    public enum ElementStatus
    {
        Neu = 0,
        Unveraendert,
        Geaendert,
        Unverändert = Unveraendert,
        Original = Unveraendert
    }

    /// <summary>
    /// Ein Element, das ein Datenmapper abbildet.
    /// </summary>
    public interface IAbbildung
    {
        ElementStatus Status { get; set; }
    }

    /// <summary>
    /// Eine Bedingung: die Spalte hat den Wert.
    /// </summary>
    public class Filterkriterium
    {
        public string Spalte { get; set; }
        public object Wert { get; set; }
    }
}

namespace GlobaleDefinitionen.WebService
{
    public class StkzEan
    {
        public string Ean { get; set; }
        public string Stkz { get; set; }
    }
}
