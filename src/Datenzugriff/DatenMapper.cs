/*
 * Generic base for table mappers. A derived class fills the protected SQL strings and overrides
 * the hooks for key checks, parameter lists, validation and row mapping; this class runs the
 * statements through its AbfragenAusfuehrer. Every read goes through _HoleElementeFuer, which
 * calls ErzeugeDatenObjektAus once per row, and Speichere chooses insert, update or nothing from
 * the element's Status. The list, filter and delete-by-filter calls put the Mandant first as
 * @Mandant, and every read and write records the caller's ServerParameter for the hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ElvoNex.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Basis der Datenmapper: führt die SQL-Statements aus, die eine Ableitung festlegt, und
    /// bildet die Datensätze über ErzeugeDatenObjektAus ab.
    /// </summary>
    public abstract class DatenMapper<T> : IDatenMapper<T>, IDatenObjektErzeuger<T> where T : IAbbildung
    {
        /// <summary>
        /// _ErgaenzeFilter puts the WHERE clause in place of this marker, and every occurrence of
        /// the marker is replaced.
        /// </summary>
        private const string _PlatzhalterWhere = "<<PlatzhalterWhere>>";

        /// <summary>
        /// Holds the ServerParameter of the latest read or write on this instance, so hooks such as
        /// ErzeugeDatenObjektAus can use it; each later call overwrites it.
        /// </summary>
        protected ServerParameter _ServerParameter;

        /// <summary>
        /// All statements start empty; a derived class sets the ones it uses in
        /// _DefiniereGenerierteSqlStatements or _DefiniereZusaetzlicheSqlStatements.
        /// </summary>
        protected string _SqlSelectKurzliste = String.Empty;
        protected string _SqlSelectAlle = String.Empty;
        protected string _SqlSelectEinen = String.Empty;
        protected string _SqlInsert = String.Empty;
        protected string _SqlUpdate = String.Empty;
        protected string _SqlDelete = String.Empty;
        protected string _SqlDeleteFuerFilter = String.Empty;

        /// <summary>
        /// Each mapper built this way gets a new IDbZugriff instance from DatenzugriffFabrik.
        /// </summary>
        protected DatenMapper() : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>())
        {
        }

        protected DatenMapper(IDbZugriff dbZugriff)
        {
            // This is a virtual call from the base constructor, so overrides of
            // InitialisiereMapper and of the _Definiere methods run before the derived constructor
            // body and can rely only on the derived field initializers.
            InitialisiereMapper(dbZugriff);
        }

        public AbfragenAusfuehrer Abfragen { get; set; }

        /// <summary>
        /// Replaced on each Speichere by _SetzeAktuelleFehlermeldungenFuer, so it describes only
        /// the most recently saved element.
        /// </summary>
        public FehlerObjekt AktuelleFehlermeldungen { get; protected set; } = new FehlerObjekt();

        /// <summary>
        /// Legt die Abfragen an, dann die generierten und danach die zusätzlichen SQL-Statements.
        /// </summary>
        public virtual void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            Abfragen = new AbfragenAusfuehrer(dbZugriff);
            _DefiniereGenerierteSqlStatements();
            // The additional statements are set last, so a statement assigned in both methods ends
            // up with the additional value.
            _DefiniereZusaetzlicheSqlStatements();
        }

        public void SetAbfrage(AbfragenAusfuehrer abfragen)
        {
            // Only the executor changes; the SQL statements set during construction stay as they
            // are.
            Abfragen = abfragen;
        }

        public virtual T ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
            // Every read calls this once per row, so a derived class must override it before any
            // Hole method can return rows; a query with no rows never calls it.
            throw new NotSupportedException();
        }

        public virtual IList<T> HoleAlle(ServerParameter serverParameter)
        {
            // Only @Mandant is passed, so _SqlSelectAlle can refer to no other parameter.
            return _HoleElementeFuer(serverParameter, _SqlSelectAlle, _MandantParameter(serverParameter));
        }

        public virtual IList<T> HoleKurzliste(ServerParameter serverParameter, params IDataParameter[] parameter)
        {
            // @Mandant always comes first, followed by the caller's parameters in their order; a
            // null array adds none.
            return _HoleElementeFuer(serverParameter, _SqlSelectKurzliste,
                new[] { _MandantParameter(serverParameter) }.Concat(parameter ?? new IDataParameter[0]).ToArray());
        }

        /// <summary>
        /// Das Element mit dem Schlüssel des übergebenen; default, wenn es keines gibt.
        /// </summary>
        public virtual T HoleEinen(ServerParameter serverParameter, T schluessel)
        {
            // The key parameters come from _ErstelleParameterListeFuerLoeschung, which returns
            // none in this base class. Of several matching rows only the first is returned; with
            // none the result is default(T), which is null for a class.
            return _HoleElementeFuer(serverParameter, _SqlSelectEinen, _ErstelleParameterListeFuerLoeschung(schluessel)).FirstOrDefault();
        }

        /// <summary>
        /// Ein neues Element wird eingefügt, ein geändertes aktualisiert, ein unverändertes nicht
        /// geschrieben; mit Fehlermeldungen wird nichts geschrieben.
        /// </summary>
        public virtual void Speichere(ServerParameter serverParameter, T element)
        {
            // Set before validation, so the hooks below can read the caller's parameters.
            _ServerParameter = serverParameter;
            _SetzeAktuelleFehlermeldungenFuer(element);
            // With errors, the element is left unchanged (Status included) and nothing is written;
            // AktuelleFehlermeldungen holds the reasons.
            if (AktuelleFehlermeldungen.HatFehler()) { return; }

            // An override that throws here stops the save before any SQL runs and before Status
            // changes.
            _PruefeSchluesselFelder(element);
            // Example: Status Neu (the default of a new object) selects _SqlInsert, Geaendert
            // selects _SqlUpdate, and Unveraendert gives an empty string, so nothing is executed.
            string sqlStatement = element.Status == ElementStatus.Neu ? _SqlInsert
                                : element.Status == ElementStatus.Geaendert ? _SqlUpdate
                                : String.Empty;
            // An empty _SqlInsert or _SqlUpdate is skipped in the same way as an unchanged
            // element.
            if (!String.IsNullOrEmpty(sqlStatement))
            {
                Abfragen.FuehreStatementAus(serverParameter, sqlStatement, _ErstelleParameterListeFuerSpeicherung(element));
            }
            // Reached whether or not a statement ran, so saving the same element again writes
            // nothing until its Status is set again.
            element.Status = ElementStatus.Unveraendert;
        }

        public virtual void SpeichereListe(ServerParameter serverParameter, IList<T> elemente)
        {
            // Each element is saved on its own, and one with errors is skipped while the loop goes
            // on. Afterwards AktuelleFehlermeldungen holds only the last element's result; a null
            // list throws at the foreach.
            foreach (T element in elemente)
            {
                Speichere(serverParameter, element);
            }
        }

        public virtual void Loesche(ServerParameter serverParameter, T element)
        {
            _ServerParameter = serverParameter;
            _PruefeSchluesselFelder(element);
            // Unlike Speichere, there is no validation here, and Status is not changed after the
            // delete.
            Abfragen.FuehreStatementAus(serverParameter, _SqlDelete, _ErstelleParameterListeFuerLoeschung(element));
        }

        public virtual void LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            _ServerParameter = serverParameter;
            // @Mandant comes first, then _ErgaenzeFilter appends one parameter per criterion to
            // this list.
            List<IDataParameter> parameter = new List<IDataParameter> { _MandantParameter(serverParameter) };
            // With no criteria and no WHERE marker, _SqlDeleteFuerFilter runs unchanged.
            Abfragen.FuehreStatementAus(serverParameter, _ErgaenzeFilter(_SqlDeleteFuerFilter, filterkriterien, parameter), parameter.ToArray());
        }

        /// <summary>
        /// Die Kriterien werden als "spalte = @parameter" mit AND verbunden und ersetzen
        /// &lt;&lt;PlatzhalterWhere&gt;&gt;; ohne Platzhalter werden sie angehängt.
        /// </summary>
        protected IList<T> _HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sqlStatement)
        {
            List<IDataParameter> parameter = new List<IDataParameter> { _MandantParameter(serverParameter) };
            // The caller's statement may use @Mandant; the filter is added the same way as in
            // LoescheFuerFilter.
            return _HoleElementeFuer(serverParameter, _ErgaenzeFilter(sqlStatement, filterkriterien, parameter), parameter.ToArray());
        }

        protected IList<T> _HoleElementeFuer(ServerParameter serverParameter, string sqlStatement, params IDataParameter[] parameter)
        {
            _ServerParameter = serverParameter;
            List<T> ergebnis = new List<T>();
            // All rows are read into the list inside the using, so the reader is closed before the
            // list is returned.
            using (IDataReader reader = Abfragen.ErstelleReader(serverParameter, sqlStatement, parameter, CommandType.Text))
            {
                while (reader.Read())
                {
                    ergebnis.Add(ErzeugeDatenObjektAus(reader));
                }
            }
            return ergebnis;
        }

        protected ObservableCollection<T> _FuehreSqlStatementAus(ServerParameter serverParameter, string sqlStatement)
        {
            // Adds only @Mandant; the other overload takes the full parameter array, so a
            // statement run through it gets @Mandant only if the caller includes it.
            return _FuehreSqlStatementAus(serverParameter, new[] { _MandantParameter(serverParameter) }, sqlStatement);
        }

        protected ObservableCollection<T> _FuehreSqlStatementAus(ServerParameter serverParameter, IDataParameter[] parameter, string sqlStatement)
        {
            return new ObservableCollection<T>(_HoleElementeFuer(serverParameter, sqlStatement, parameter));
        }

        /// <summary>
        /// default, wenn die Spalte fehlt (Namen ohne Beachtung der Groß-/Kleinschreibung) oder
        /// NULL ist; sonst der Wert in TW umgewandelt.
        /// </summary>
        protected TW _ErmittleWert<TW>(IDataRecord datensatz, string spalte)
        {
            // Linear search by name, ignoring case: a column reported as DESK_PAKETE matches
            // desk_pakete, and the first match wins.
            for (int i = 0; i < datensatz.FieldCount; i++)
            {
                if (!String.Equals(datensatz.GetName(i), spalte, StringComparison.OrdinalIgnoreCase)) { continue; }

                object wert = datensatz.GetValue(i);
                // A NULL value and a missing column both give default(TW), such as 0 for int and
                // null for int?, so the caller cannot tell the two apart.
                if (wert == null || wert == DBNull.Value) { return default(TW); }
                Type zielTyp = Nullable.GetUnderlyingType(typeof(TW)) ?? typeof(TW);
                // Example: a database short with TW int is not an int, so Convert.ChangeType turns
                // (short)5 into 5; an int with TW int? is cast directly. A value that can't be
                // converted makes Convert.ChangeType throw.
                return (TW)(zielTyp.IsInstanceOfType(wert) ? wert : Convert.ChangeType(wert, zielTyp, CultureInfo.InvariantCulture));
            }
            return default(TW);
        }

        protected void _PruefeServerParameter(ServerParameter serverParameter)
        {
            // Mandant is a byte, so only 1 to 255 pass; null and 0 throw.
            if (serverParameter == null) { throw new ArgumentNullException(nameof(serverParameter)); }
            if (serverParameter.Mandant == 0) { throw new ArgumentException("Kein Mandant angegeben.", nameof(serverParameter)); }
        }

        protected virtual void _DefiniereGenerierteSqlStatements()
        {
        }

        protected virtual void _DefiniereZusaetzlicheSqlStatements()
        {
        }

        /// <summary>
        /// Without an override there is no key check, so Speichere and Loesche use whatever key
        /// values the element holds.
        /// </summary>
        protected virtual void _PruefeSchluesselFelder(T element)
        {
        }

        /// <summary>
        /// Without an override, the insert and update statements get no parameters at all.
        /// </summary>
        protected virtual IDataParameter[] _ErstelleParameterListeFuerSpeicherung(T element)
        {
            return new IDataParameter[0];
        }

        /// <summary>
        /// Also supplies the key parameters for HoleEinen, so one override serves both the delete
        /// and the lookup.
        /// </summary>
        protected virtual IDataParameter[] _ErstelleParameterListeFuerLoeschung(T element)
        {
            return new IDataParameter[0];
        }

        protected virtual void _SetzeAktuelleFehlermeldungenFuer(T element)
        {
            // A fresh object clears the messages of the element saved before; an override that
            // does not replace it keeps the previous element's messages.
            AktuelleFehlermeldungen = new FehlerObjekt();
        }

        private IDataParameter _MandantParameter(ServerParameter serverParameter)
        {
            // The name is always @Mandant, so every statement refers to the Mandant under that
            // name.
            return Abfragen.ErzeugeParameter("@Mandant", serverParameter.Mandant);
        }

        private string _ErgaenzeFilter(string sqlStatement, IList<Filterkriterium> filterkriterien, List<IDataParameter> parameter)
        {
            List<string> bedingungen = new List<string>();
            foreach (Filterkriterium kriterium in filterkriterien ?? new List<Filterkriterium>())
            {
                // Names are numbered by position, so the first criterion gets @Filter0 and the
                // second @Filter1, and no two names clash within one statement.
                string name = "@Filter" + bedingungen.Count;
                // The column name goes into the SQL text as given; only the value is passed as a
                // parameter.
                bedingungen.Add(kriterium.Spalte + " = " + name);
                // Appended to the caller's list after @Mandant, so the names and their order match
                // the text.
                parameter.Add(Abfragen.ErzeugeParameter(name, kriterium.Wert));
            }
            // Example: the criteria desk_status 1 and desk_pakete 3 give "desk_status = @Filter0
            // AND desk_pakete = @Filter1".
            string bedingung = String.Join(" AND ", bedingungen);

            if (sqlStatement.Contains(_PlatzhalterWhere))
            {
                // When the marker is present, it is replaced by an empty string if there are no
                // criteria, otherwise by "WHERE " followed by the conditions.
                return sqlStatement.Replace(_PlatzhalterWhere, bedingungen.Count == 0 ? String.Empty : "WHERE " + bedingung);
            }
            // Without the marker and without criteria, the statement is returned unchanged.
            if (bedingungen.Count == 0) { return sqlStatement; }
            // If WHERE already appears as a whole word in any case, " AND " is used, otherwise "
            // WHERE "; for example "SELECT * FROM desk" becomes "SELECT * FROM desk WHERE
            // desk_status = @Filter0".
            return sqlStatement + (Regex.IsMatch(sqlStatement, @"\bWHERE\b", RegexOptions.IgnoreCase) ? " AND " : " WHERE ") + bedingung;
        }
    }
}
