using FacturacionComun.Comun;
using FacturacionComun.Constantes;
using FacturacionPoco.Base;
using System.Collections.Generic;

namespace FacturacionComun.Utils
{
    public static class ErrorUtils
    {
        /// <summary>
        /// Turns service error codes into BaseError entries, one per code in the same order. Codes
        /// without a description get an empty one, and a null entry throws
        /// InvalidOperationException from .Value.
        /// </summary>
        public static List<BaseError> ProcesarError(int?[] listaErrores)
        {
            var listaError = new List<BaseError>();
            BaseError error = null;
            foreach (var listaErrore in listaErrores)
            {
                error = new BaseError();
                switch (listaErrore.Value)
                {
                    case 1:
                        error.codigo = 1;
                        error.descripcion = "Ambiente Inválido";
                        listaError.Add(error);
                        break;
                    case 21:
                        error.codigo = 21;
                        error.descripcion = "XML Invalido";
                        listaError.Add(error);
                        break;
                    case 4:
                        error.codigo = 4;
                        error.descripcion = "Código Único de Facturación Diario (CUFD) Invalido";
                        listaError.Add(error);
                        break;
                    default:
                        error.codigo = listaErrore.Value;
                        error.descripcion = "";
                        listaError.Add(error);
                        break;
                }
            }

            return listaError;
        }

        /// <summary>
        /// The result returned when the tax service cannot be reached: not successful, with result
        /// code 0.
        /// </summary>
        public static Resultado GenerarResultadoNoConexion()
        {
            return new Resultado
            {
                CodigoResultado = 0,
                DatoAdicional = null,
                Correcto = false,
                Notificacion = "No existe conexión con el servicio de Impuestos Nacionales",
                TipoNotificacion = CtteTipoNotificacion.ERROR
            };
        }

    }
}
