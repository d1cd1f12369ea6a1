/*
 * User login record with user code, password fields, options string, expiry and change dates, and
 * active and blocked flags.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WLoginDto
    {
        public string COD_USUARIO { get; set; }
        public string PASS { get; set; }
        public string OPCIONES { get; set; }
        public DateTime FECHA_EXP { get; set; }
        public DateTime FECHA_MOD { get; set; }
        public bool ACTIVO { get; set; }
        public bool BLOQUEADO { get; set; }
        public string PASS_JEFE_TURNO { get; set; }
    }
}
