// Example of the library: saves one despatch advice through DesAdvMapper unless it is there
// already, then prints what DesAdvMapper.HoleFuer finds for the supplier ILN and document id
// given as the two arguments. The settings DBZUGRIFF and DBVERBINDUNG choose the database.
using System;
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Beispiel
{
    public static class Programm
    {
        public static int Main(string[] args)
        {
            // With fewer than two arguments the usage line is printed and the exit code is 1;
            // arguments after the second are ignored.
            if (args.Length < 2)
            {
                Console.WriteLine("Aufruf: Beispiel <ILN des Lieferanten> <Dokument-ID>");
                return 1;
            }

            // Mandant 1 and Editor 1 match the desk_mandant, desp_mandant, desk_editor and
            // desp_editor values of the sample rows below.
            ServerParameter serverParameter = new ServerParameter { Mandant = 1, UserId = "beispiel", Editor = 1 };
            DesAdvMapper mapper = new DesAdvMapper();
            // This lookup uses the sample's own ILN and document id, so Speichere is called only
            // when it returns null.
            if (mapper.HoleFuer(serverParameter, "4012345000009", "LS-1") == null)
            {
                DateTime jetzt = DateTime.Now;
                // Neither the DesAdv nor its rows set Status, so all keep the default
                // ElementStatus.Neu (value 0); all timestamps share the one value jetzt.
                mapper.Speichere(serverParameter, new DesAdv
                {
                    AuftragsKopf = new Desk
                    {
                        desk_key_desk = 1, desk_mandant = 1, desk_dateiname = "desadv_ls1.edi", desk_datum_versand = jetzt,
                        desk_dokument_id = "LS-1", desk_dokument_datum = jetzt, desk_iln_lieferant = "4012345000009",
                        desk_pakete = 1, desk_editor = 1, desk_editdat = jetzt, desk_anlagedatum = jetzt
                    },
                    AuftragsPositionen = new List<Desp>
                    {
                        new Desp { desp_position = 1, desp_key_desp = 1, desp_key_desk = 1, desp_mandant = 1, desp_eannr = "4012345000016", desp_menge_versand = 2, desp_editor = 1, desp_editdat = jetzt },
                        new Desp { desp_position = 2, desp_key_desp = 2, desp_key_desk = 1, desp_mandant = 1, desp_eannr = "4012345000023", desp_menge_versand = 5, desp_editor = 1, desp_editdat = jetzt }
                    }
                });
            }

            // This lookup uses the arguments, so passing the sample's ILN and document id asks for
            // the same pair as the check above.
            DesAdv desAdv = mapper.HoleFuer(serverParameter, args[0], args[1]);
            // No match is not an error: a message is printed and the exit code stays 0.
            if (desAdv == null)
            {
                Console.WriteLine("Kein DES.ADV für Lieferant {0}, Dokument {1}.", args[0], args[1]);
                return 0;
            }

            Desk kopf = desAdv.AuftragsKopf;
            // {3:d} prints the document date in the short date format of the current culture,
            // without the time.
            Console.WriteLine("DES.ADV {0}: Lieferant {1}, Dokument {2} vom {3:d}, Datei {4}",
                kopf.desk_key_desk, kopf.desk_iln_lieferant, kopf.desk_dokument_id, kopf.desk_dokument_datum, kopf.desk_dateiname);
            // An empty list prints only the head line; a null AuftragsPositionen would make the
            // foreach throw.
            foreach (Desp position in desAdv.AuftragsPositionen)
            {
                Console.WriteLine("  Position {0}: EAN {1}, Menge {2}", position.desp_position, position.desp_eannr, position.desp_menge_versand);
            }
            return 0;
        }
    }
}
