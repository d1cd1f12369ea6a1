/*
 * Tests the validation of ClienteInstitucional by calling its Validate method directly with a
 * ValidationContext. Each test starts from one sample client that produces no errors.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DataAccessLayer.Pocos;
using Xunit;

namespace VelleLio.Tests
{
    // VelleLio.ClienteInstitucional is a namespace of the program (BusquedaClienteInstitucional).
    using ClienteInstitucional = DataAccessLayer.Pocos.ClienteInstitucional;

    public class DataAccessLayerTests
    {
        /// <summary>
        /// Every field of the sample is filled, so a test that clears one field can expect exactly
        /// that field to be reported.
        /// </summary>
        private static ClienteInstitucional Cliente() => new ClienteInstitucional
        {
            CodEmpleadoInst = "E001",
            CodClienteEmpresa = "C010",
            Nombres = "Ana Rojas",
            Ci = "4455667",
            Credito = 500,
            FechaCreacion = new DateTime(2024, 1, 5),
            FechaInicio = new DateTime(2024, 1, 5),
            FechaCaducidad = new DateTime(2025, 1, 5)
        };

        [Fact]
        public void ClienteInstitucional_valido_pasa_la_validacion()
        {
            var cliente = Cliente();

            var errores = cliente.Validate(new ValidationContext(cliente)).ToList();

            Assert.Empty(errores);
        }

        [Fact]
        public void ClienteInstitucional_sin_Ci_reporta_el_campo()
        {
            var cliente = Cliente();
            cliente.Ci = "";

            var errores = cliente.Validate(new ValidationContext(cliente)).ToList();

            // Exactly one error, naming only Ci, shows that clearing Ci trips no other rule.
            var error = Assert.Single(errores);
            Assert.Equal(new[] { "Ci" }, error.MemberNames);
        }
    }
}
