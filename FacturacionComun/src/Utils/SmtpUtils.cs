/*
 * Sends an invoice by email through the SMTP server named in configuration and reports the outcome
 * as a Resultado instead of throwing. MandarMensaje builds a new message and client on each call
 * and attaches the file bytes when there are any. It adds credentials only when a user is
 * configured. Any exception, including a missing or non-numeric port, becomes a failed result with
 * code -1.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using FacturacionComun.Comun;
using FacturacionComun.Constantes;
using FacturacionPoco.Operaciones;
using Microsoft.Extensions.Configuration;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Envio de la factura al cliente por correo, con el servidor de la configuracion
    /// (Smtp:Host, Smtp:Puerto, Smtp:Remitente y, si el servidor las pide, Smtp:Usuario y Smtp:Clave).
    /// </summary>
    public class SmtpUtils
    {
        private readonly IConfiguration _configuration;

        public SmtpUtils(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Resultado MandarMensaje(EnviarFacturaRequest request)
        {
            try
            {
                // int.Parse throws when Smtp:Puerto is missing or not a number, and the catch
                // below turns that into a failed Resultado.
                using (var correo = new MailMessage(_configuration["Smtp:Remitente"], request.CorreoDestino, request.Asunto, request.Mensaje))
                using (var cliente = new SmtpClient(_configuration["Smtp:Host"], int.Parse(_configuration["Smtp:Puerto"])))
                {
                    if (request.Archivo != null)
                        correo.Attachments.Add(new Attachment(new MemoryStream(request.Archivo), request.NombreArchivo));
                    // Without Smtp:Usuario the client sends with no credentials, and Smtp:Clave is
                    // never read.
                    if (!string.IsNullOrEmpty(_configuration["Smtp:Usuario"]))
                        cliente.Credentials = new NetworkCredential(_configuration["Smtp:Usuario"], _configuration["Smtp:Clave"]);
                    cliente.Send(correo);
                }
                return new Resultado { CodigoResultado = 1, Correcto = true, Notificacion = "Correo enviado a " + request.CorreoDestino };
            }
            catch (Exception e)
            {
                return new Resultado { CodigoResultado = -1, Correcto = false, Notificacion = e.Message, TipoNotificacion = CtteTipoNotificacion.ERROR };
            }
        }
    }
}
