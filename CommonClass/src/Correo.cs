/*
 * Sends mail over SMTP, taking the sender from MailSistema and the host from ServerMail in
 * appSettings. One overload sends HTML with a caller subject and CC on port 25 and rethrows
 * failures. The other sends a fixed subject and returns false when sending fails. Attachments are
 * file paths, and the list must not be null.
 */
using System;
using System.Collections.Generic;

using System.Net.Mail;
using System.Configuration;


namespace CommonClass
{
    public class Correo
    {
        /// <summary>
        /// Returns true on success; since every exception is rethrown, it never returns false.
        /// </summary>
        public bool EnviaCorreo(string Para,string CC,string Asunto,string Mensaje, List<string> ArchivosAdjuntos)
        {
            bool envio = false;
            try
            {
                string EmisorEmail = System.Configuration.ConfigurationManager.AppSettings["MailSistema"];
                string Host = System.Configuration.ConfigurationManager.AppSettings["ServerMail"];
                MailMessage objMail = new MailMessage();
                objMail.From = new MailAddress(EmisorEmail);
                // Only spaces are trimmed; Add accepts a comma-separated address list, so several
                // recipients can be passed in one string.
                Para = Para.Trim(' ');
                objMail.To.Add(Para);
                // CC is added only when it is not the empty string.
                if (CC != "")
                    objMail.CC.Add(CC);
                objMail.Subject = Asunto;
                objMail.Body = Mensaje;
                objMail.IsBodyHtml = true; //true para texto HTML
                objMail.Priority = MailPriority.Normal;
                //Enviando archvios adjuntos
                if (ArchivosAdjuntos.Count > 0)
                {
                    for (int i = 0; i < ArchivosAdjuntos.Count; i++)
                    {
                        // Each path is opened as a file attachment; a missing file throws here,
                        // before anything is sent.
                        objMail.Attachments.Add(new Attachment(ArchivosAdjuntos[i]));
                    }
                }
                var _SmtpClient = new SmtpClient();
                _SmtpClient.Host = Host;
                _SmtpClient.Port = 25;
                _SmtpClient.Send(objMail);
                envio = true;
            }
            catch (Exception ex)
            {
                // Wraps the original exception as inner while keeping its message, so callers see
                // a plain Exception with the same text.
                throw new Exception(ex.Message, ex);
            }
            return envio;
        }
        /// <summary>
        /// Plain text variant with a fixed subject. Only Send errors are caught: they are printed
        /// to the console and the method then returns false.
        /// </summary>
        public bool EnviaCorreo(string Para, string CC, string Mensaje, List<string> ArchivosAdjuntos)
        {
            bool envio = false;
            string EmisorEmail = System.Configuration.ConfigurationManager.AppSettings["MailSistema"];
            string Host = System.Configuration.ConfigurationManager.AppSettings["ServerMail"];
            MailMessage objMail = new MailMessage();
            // Recipient and sender parsing and attachment loading sit outside the try, so their
            // errors propagate instead of returning false.
            objMail.To.Add(Para);
            objMail.From = new MailAddress(EmisorEmail);
            string email = "Empresa Ejemplo ";
            objMail.Subject = "Mensaje Evento " + email;
            objMail.Body = Mensaje;
            //Enviando archvios adjuntos
            if (ArchivosAdjuntos.Count > 0)
            {
                for (int i = 0; i < ArchivosAdjuntos.Count; i++)
                {
                    objMail.Attachments.Add(new Attachment(ArchivosAdjuntos[i]));
                }
            }

            var _SmtpClient = new SmtpClient(Host);
            try
            {
                _SmtpClient.Send(objMail);
                envio = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return envio;
        }




    }
}
