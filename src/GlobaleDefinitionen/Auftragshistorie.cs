/*
 * Plain data classes for orders. An Auswahl holds filter criteria, an Auftrag holds its
 * Auftragspositionen, each position holds its Auftragsmengen per size, and LieferantEinstellung
 * pairs a Lein row with text values. Only Auftrag and LieferantEinstellung implement IAbbildung
 * and carry a Status; the lists are null until they are set.
 */
using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Die Auswahl, nach der Aufträge gesucht werden.
    /// </summary>
    public class Auswahl
    {
        /// <summary>
        /// Each Filterkriterium pairs a column with a value; DatenMapper's filter methods join such
        /// pairs with AND and treat a null list as no criteria.
        /// </summary>
        public IList<Filterkriterium> Filter { get; set; }
    }

    /// <summary>
    /// Ein Auftrag mit seinen Positionen.
    /// </summary>
    public class Auftrag : IAbbildung
    {
        /// <summary>
        /// A new Auftrag starts with Status Neu, the enum's zero value.
        /// </summary>
        public ElementStatus Status { get; set; }
        public int BestellNr { get; set; }
        public DateTime StandVom { get; set; }
        public string EigeneAuftragsnummer { get; set; }
        public string Bemerkung { get; set; }
        public string LieferantenAuftragsnummer { get; set; }
        public byte AuftragsStatus { get; set; }
        public string Eigenschaft { get; set; }
        public string Saison { get; set; }
        public string Lieferant { get; set; }
        public DateTime Bearbeitet { get; set; }
        /// <summary>
        /// The only nullable date in these classes, so it is null until set, while every other date
        /// defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? Veroeffentlicht { get; set; }
        public DateTime Liefertermin { get; set; }
        public List<Auftragsposition> Auftragspositionen { get; set; }
    }

    /// <summary>
    /// Eine Position eines Auftrags für eine Filiale, mit ihren Mengen.
    /// </summary>
    public class Auftragsposition
    {
        public int KeyFili { get; set; }
        public short LfdNr { get; set; }
        public DateTime Bearbeitet { get; set; }
        public DateTime Liefertermin { get; set; }
        public string Bildname { get; set; }
        public string IdentNr { get; set; }
        public string ArtikelNr { get; set; }
        public string Hersteller { get; set; }
        public string Herstellerartikelnr { get; set; }
        public int Valuta { get; set; }
        public decimal AnFilialNr { get; set; }
        public string AnFiliale { get; set; }
        public string SelviroLieferantenAnr { get; set; }
        public List<Auftragsmenge> Auftragsmengen { get; set; }
    }

    /// <summary>
    /// Die Menge und die Preise einer Größe einer Position.
    /// </summary>
    public class Auftragsmenge
    {
        public byte PosRef { get; set; }
        /// <summary>
        /// Menge and EingangsMenge are decimals, so fractional quantities fit; all amounts start at
        /// 0.
        /// </summary>
        public decimal Menge { get; set; }
        public string Groesse { get; set; }
        public decimal EkNetto { get; set; }
        public decimal EkBrutto { get; set; }
        public decimal EkLief { get; set; }
        public decimal VkSollBrutto { get; set; }
        public decimal VkSollNetto { get; set; }
        public decimal EkKosten { get; set; }
        public decimal EingangsMenge { get; set; }
    }
}

namespace ElvoNex.GlobaleDefinitionen.Basis.Backend
{
    /// <summary>
    /// Die Einstellungen eines Lieferanten mit den Bezeichnungen ihrer Vorgaben.
    /// </summary>
    public class LieferantEinstellung : global::GlobaleDefinitionen.IAbbildung
    {
        /// <summary>
        /// global:: is needed because inside this namespace the plain name GlobaleDefinitionen
        /// resolves to the enclosing namespace of that name, not the top-level one.
        /// </summary>
        public global::GlobaleDefinitionen.ElementStatus Status { get; set; }
        /// <summary>
        /// Holds the Lein row itself alongside the text values below; null until set.
        /// </summary>
        public global::GlobaleDefinitionen.Lein Lein { get; set; }
        public string Lieferant { get; set; }
        public string Farbe { get; set; }
        public string Material { get; set; }
        public string Warengruppe { get; set; }
        public string Verteilung { get; set; }
        public string Lieferort { get; set; }
        public string NosBestelleigenschaft { get; set; }
    }
}
