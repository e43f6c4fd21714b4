/*
 * Maps rows of dbo.mail to Mail objects and back by filling the SQL fields inherited from
 * DatenMapper and overriding its hooks. Each row holds a mandant's mailbox settings: server,
 * login, password, port, flags, folder and file filters, and client, tenant and token fields. A
 * row is identified by mail_mail together with mail_mandant, and the single-row statements and the
 * delete parameters use exactly these two. The save parameter list carries all sixteen columns, so
 * an insert writes each of them and an update rewrites every non-key column.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GlobaleDefinitionen;
namespace ElvoNex.Datenzugriff
{
    public class MailMapper : DatenMapper<Mail>, IMailMapper
    {
        protected override
        void _DefiniereZusaetzlicheSqlStatements()
        {
      // This short list binds the mandant as @MailMandant, whereas _SqlSelectAlle and
      // _SqlDeleteFuerFilter below bind @Mandant, so each statement must be given the parameter
      // name it uses.
      _SqlSelectKurzliste = "SELECT mail_mandant FROM dbo.mail WHERE mail_mandant = @MailMandant";
        }

        protected override
        void _DefiniereGenerierteSqlStatements()
        {
      // The full list returns every column, including login, password and token, for all mailboxes
      // of the bound mandant.
      _SqlSelectAlle = "SELECT * FROM dbo.mail WHERE mail_mandant = @Mandant";
      _SqlSelectEinen = "SELECT * FROM dbo.mail WHERE mail_mail = @MailMail   AND mail_mandant = @MailMandant";
      _SqlDelete = "DELETE FROM dbo.mail WHERE mail_mail = @MailMail   AND mail_mandant = @MailMandant";
      // Sets fourteen columns, which is every column except the two key parts. No statement for
      // this table writes an edit date.
      _SqlUpdate = " UPDATE dbo.mail    SET mail_server = @MailServer,        mail_login = @MailLogin,        mail_password = @MailPassword,        mail_loeschen = @MailLoeschen,        mail_ssl = @MailSsl,        mail_anhangverzeichnis = @MailAnhangverzeichnis,        mail_dateiextension = @MailDateiextension,        mail_dateifilter = @MailDateifilter,        mail_download = @MailDownload,        mail_clientid = @MailClientid,        mail_tenantid = @MailTenantid,        mail_verarbeitungsart = @MailVerarbeitungsart,        mail_token = @MailToken,        mail_port = @MailPort WHERE mail_mail = @MailMail   AND mail_mandant = @MailMandant";
      _SqlInsert = "INSERT dbo.mail (mail_mail, mail_mandant, mail_server, mail_login,   mail_password, mail_loeschen, mail_ssl, mail_anhangverzeichnis,   mail_dateiextension, mail_dateifilter, mail_download, mail_clientid,   mail_tenantid, mail_verarbeitungsart, mail_token, mail_port) VALUES (@MailMail, @MailMandant, @MailServer, @MailLogin,   @MailPassword, @MailLoeschen, @MailSsl, @MailAnhangverzeichnis,   @MailDateiextension, @MailDateifilter, @MailDownload, @MailClientid,   @MailTenantid, @MailVerarbeitungsart, @MailToken, @MailPort)";
      _SqlDeleteFuerFilter = "DELETE FROM dbo.mail WHERE mail_mandant = @Mandant";              

        }

        protected override
        void _PruefeSchluesselFelder(Mail element)
        {
            // Only the mandant is checked: 0 or below throws an ArgumentException, and mail_mail
            // is not examined here.
            if (    element.mail_mandant <= 0)
                throw new ArgumentException();
           
        }
        
        public override
        Mail ErzeugeDatenObjektAus(IDataRecord datensatz)
        {
      Mail loTemp = 
                 new Mail();
            // mail_mail, the numeric part of the key, is read as int, next to mail_mandant read as
            // byte.
            loTemp.mail_mail = 
                _ErmittleWert<int>(datensatz, "mail_mail");
            loTemp.mail_mandant = 
                _ErmittleWert<byte>(datensatz, "mail_mandant");
            loTemp.mail_server = 
                _ErmittleWert<string>(datensatz, "mail_server");
            loTemp.mail_login = 
                _ErmittleWert<string>(datensatz, "mail_login");
            loTemp.mail_password = 
                _ErmittleWert<string>(datensatz, "mail_password");
            // The three flags mail_loeschen, mail_ssl and mail_download are each read as a
            // non-nullable bool.
            loTemp.mail_loeschen = 
                _ErmittleWert<bool>(datensatz, "mail_loeschen");
            loTemp.mail_ssl = 
                _ErmittleWert<bool>(datensatz, "mail_ssl");
            loTemp.mail_anhangverzeichnis = 
                _ErmittleWert<string>(datensatz, "mail_anhangverzeichnis");
            loTemp.mail_dateiextension = 
                _ErmittleWert<string>(datensatz, "mail_dateiextension");
            loTemp.mail_dateifilter = 
                _ErmittleWert<string>(datensatz, "mail_dateifilter");
            loTemp.mail_download = 
                _ErmittleWert<bool>(datensatz, "mail_download");
            loTemp.mail_clientid = 
                _ErmittleWert<string>(datensatz, "mail_clientid");
            loTemp.mail_tenantid = 
                _ErmittleWert<string>(datensatz, "mail_tenantid");
            // mail_verarbeitungsart is read as byte and mail_port as int; the same values are
            // written back through @MailVerarbeitungsart and @MailPort.
            loTemp.mail_verarbeitungsart = 
                _ErmittleWert<byte>(datensatz, "mail_verarbeitungsart");
            loTemp.mail_token = 
                _ErmittleWert<string>(datensatz, "mail_token");
            loTemp.mail_port = 
                _ErmittleWert<int>(datensatz, "mail_port");
      // Marks the object Unverändert so that a freshly read mailbox entry carries no pending
      // change.
      loTemp.Status = ElementStatus.Unverändert;
      return loTemp;
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerSpeicherung(Mail element)
        {
      // Sixteen parameters, one for each column of _SqlInsert. The update takes the same list and
      // uses @MailMail and @MailMandant in its WHERE clause.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@MailMail", element.mail_mail),
        Abfragen.ErzeugeParameter("@MailMandant", element.mail_mandant),
        Abfragen.ErzeugeParameter("@MailServer", element.mail_server),
        Abfragen.ErzeugeParameter("@MailLogin", element.mail_login),
        Abfragen.ErzeugeParameter("@MailPassword", element.mail_password),
        Abfragen.ErzeugeParameter("@MailLoeschen", element.mail_loeschen),
        Abfragen.ErzeugeParameter("@MailSsl", element.mail_ssl),
        Abfragen.ErzeugeParameter("@MailAnhangverzeichnis", element.mail_anhangverzeichnis),
        Abfragen.ErzeugeParameter("@MailDateiextension", element.mail_dateiextension),
        Abfragen.ErzeugeParameter("@MailDateifilter", element.mail_dateifilter),
        Abfragen.ErzeugeParameter("@MailDownload", element.mail_download),
        Abfragen.ErzeugeParameter("@MailClientid", element.mail_clientid),
        Abfragen.ErzeugeParameter("@MailTenantid", element.mail_tenantid),
        Abfragen.ErzeugeParameter("@MailVerarbeitungsart", element.mail_verarbeitungsart),
        Abfragen.ErzeugeParameter("@MailToken", element.mail_token),
        Abfragen.ErzeugeParameter("@MailPort", element.mail_port)
        };
        }

        protected override
        IDataParameter[] _ErstelleParameterListeFuerLoeschung(Mail element)
        {
      // Only the two key values that _SqlDelete compares.
      return new IDataParameter[] { 
                Abfragen.ErzeugeParameter("@MailMail", element.mail_mail),
        Abfragen.ErzeugeParameter("@MailMandant", element.mail_mandant)
        };
        }

        protected override
        void _SetzeAktuelleFehlermeldungenFuer(Mail element)
        {
            // Replaces AktuelleFehlermeldungen with what a new MailPruefung reports for this
            // element, so messages from an earlier element do not remain.
            AktuelleFehlermeldungen = new MailPruefung().Pruefe(element);
        }
    }
}
