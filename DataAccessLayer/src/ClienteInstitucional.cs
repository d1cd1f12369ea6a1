/*
 * Holds an institutional employee-client record and checks it with DataAnnotations through
 * IValidatableObject. Validate reruns the property attributes for a fixed subset of members and
 * collects every failure in one list instead of stopping at the first.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;


namespace DataAccessLayer.Pocos
{
    public class  ClienteInstitucional : IValidatableObject
    {
        [Required]
        public string CodEmpleadoInst { get; set; }

        [Required]
        public string CodClienteEmpresa { get; set; }

        [Required]
        public string Nombres { get; set; }

        public string Apellidos { get; set; }

        [Required]
        public string Ci { get; set; }

         
        public string NitEmpleado { get; set; }

        [Required]
        public double Credito { get; set; }
        public double Saldo { get; set; }
        public double Descuento { get; set; }

        [Required]
        public DateTime FechaCreacion { get; set; }
        [Required]
        public DateTime FechaInicio { get; set; }
        [Required]
        public DateTime FechaCaducidad { get; set; }
        public bool Activo { get; set; }
        public bool Contado { get; set; } = false;

        public string RazonSocial { get; set; }


        /// <summary>
        /// Validates only Nombres, Ci, Credito, FechaCreacion and FechaCaducidad. The other
        /// [Required] members, such as CodEmpleadoInst and FechaInicio, are not checked here.
        /// Credito and the dates are non-nullable value types and so are never null, which means
        /// their Required check passes for any value, including 0 and DateTime.MinValue. An empty
        /// list means valid.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();

            // Each call gets its own context with MemberName set, so each failure reports the
            // property that caused it.
            Validator.TryValidateProperty(Nombres,
            new ValidationContext(this, null, null) { MemberName = "Nombres" },
            results);

            Validator.TryValidateProperty(Ci,
            new ValidationContext(this, null, null) { MemberName = "Ci" },
            results);

            Validator.TryValidateProperty(Credito,
            new ValidationContext(this, null, null) { MemberName = "Credito" },
            results);

            Validator.TryValidateProperty(FechaCreacion,
            new ValidationContext(this, null, null) { MemberName = "FechaCreacion" },
            results);

            Validator.TryValidateProperty(FechaCaducidad,
            new ValidationContext(this, null, null) { MemberName = "FechaCaducidad" },
            results);

            return results;
        }

        public ClienteInstitucional()
        {
        }
    }
}
