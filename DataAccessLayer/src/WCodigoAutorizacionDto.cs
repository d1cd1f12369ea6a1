/*
 * Authorization code record with upper-case underscore property names. It lacks
 * CodigoAutorizacionDto's CoiRegion, and UTILIZADO has no initializer, so it defaults to false.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WCodigoAutorizacionDto
    {
        public string CODIGO_AUTORIZA { get; set; }
        public int ID_REGION { get; set; }
        public string COD_SUCURSAL { get; set; }
        public int TIPO_CODIGO { get; set; }
        public bool ACTIVO { get; set; }
        public DateTime FECHA_REGISTRO { get; set; }
        public string USUARIO_REGISTRO { get; set; }
        public bool UTILIZADO { get; set; }
        public DateTime FECHA_USO { get; set; }
        public string USUARIO_USO { get; set; }

    }
}
