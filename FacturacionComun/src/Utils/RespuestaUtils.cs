using System;
using System.Collections.Generic;
using FacturacionComun.Comun;
using FacturacionComun.Constantes;

namespace FacturacionComun.Utils
{
    public static class RespuestaUtils
    {
        /// <summary>
        /// Convierte la respuestaRecepcion del servicio (de cualquiera de los clientes de
        /// recepcion) en un Resultado. Si la transaccion fue aceptada, DatoAdicional lleva el codigo
        /// de recepcion, el CUF, el XML enviado y la fecha de envio; si no, los mensajes del
        /// servicio.
        /// </summary>
        public static Resultado AnalizarRespuestaFacturacion(dynamic respuesta, string cuf, string xml, DateTime fechaEnvio)
        {
            var mensajes = new List<string>();
            if (respuesta.mensajesList != null)
                foreach (var mensaje in respuesta.mensajesList)
                    mensajes.Add($"{mensaje.codigo}: {mensaje.descripcion}");

            bool correcto = respuesta.transaccion;
            return new Resultado
            {
                CodigoResultado = respuesta.codigoEstado,
                Correcto = correcto,
                Notificacion = mensajes.Count > 0 ? $"{respuesta.codigoDescripcion}: {string.Join("; ", mensajes)}" : respuesta.codigoDescripcion,
                TipoNotificacion = correcto ? null : CtteTipoNotificacion.ERROR,
                DatoAdicional = correcto
                    ? new { codigoRecepcion = (string)respuesta.codigoRecepcion, cuf, xml, fechaEnviada = fechaEnvio.ToString("yyyy-MM-ddTHH:mm:ss.fff") }
                    : (object)mensajes
            };
        }
    }
}
