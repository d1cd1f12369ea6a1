using FacturacionComun.Comun;
using FacturacionComun.Constantes;
using FacturacionComun.Enums;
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
            foreach (var codigoError in listaErrores)
            {
                error = new BaseError();
                switch (codigoError.Value)
                {
                    case (int)EnumCodigoError.ambInvalido:
                        error.codigo = (int)EnumCodigoError.ambInvalido;
                        error.descripcion = "Ambiente Inválido";
                        listaError.Add(error);
                        break;
                    case (int)EnumCodigoError.xmlInvalido:
                        error.codigo = (int)EnumCodigoError.xmlInvalido;
                        error.descripcion = "XML Invalido";
                        listaError.Add(error);
                        break;
                    case (int)EnumCodigoError.cufdInvalido:
                        error.codigo = (int)EnumCodigoError.cufdInvalido;
                        error.descripcion = "Código Único de Facturación Diario (CUFD) Invalido";
                        listaError.Add(error);
                        break;
                    default:
                        error.codigo = codigoError.Value;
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
