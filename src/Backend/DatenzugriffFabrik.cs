/*
 * Builds the database access object from environment variables: DBZUGRIFF names the type to
 * create, with DbZugriff used when it is empty, and DBVERBINDUNG is passed to that type's
 * constructor as the only argument. DatumsHelper returns the local current time.
 */
using System;
using DatenbankZugriff;
using ElvoNex.Datenzugriff;

namespace ElvoNex.Backend
{
    /// <summary>
    /// Erzeugt den Datenzugriff nach den Einstellungen DBZUGRIFF (der Typ, sonst DbZugriff) und
    /// DBVERBINDUNG (die Verbindungszeichenfolge).
    /// </summary>
    public static class DatenzugriffFabrik
    {
        public static T Erzeuge<T>()
        {
            if (typeof(T) == typeof(IDbZugriff))
            {
                string typName = Environment.GetEnvironmentVariable("DBZUGRIFF");
                // Type.GetType with throwOnError true throws when the name can't be resolved
                // instead of returning null; a type in another assembly needs its
                // assembly-qualified name.
                Type typ = String.IsNullOrEmpty(typName) ? typeof(DbZugriff) : Type.GetType(typName, true);
                // The chosen type needs a public constructor that takes the connection string; an
                // unset DBVERBINDUNG passes null.
                return (T)Activator.CreateInstance(typ, new object[] { Environment.GetEnvironmentVariable("DBVERBINDUNG") });
            }

            // Only IDbZugriff can be built; any other T throws with the type's name as message.
            throw new NotSupportedException(typeof(T).ToString());
        }
    }
}

namespace ElvoNex.Backend.Basis
{
    public static class DatumsHelper
    {
        public static DateTime Jetzt()
        {
            return DateTime.Now;
        }
    }
}
