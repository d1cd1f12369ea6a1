/*
 * Integration tests of the data access layer against a live database. DalFixture runs once for the
 * test class and creates a table, a writer function and a reader function. Each test then drives
 * DAL, Config, ScalarFunctions or Transaccion through the fixture's connection string. Graba
 * prepares a write without running it and Lee reads rows back by name prefix, so each test writes
 * under a fresh name and checks only its own rows.
 */
using System;
using System.Data;
using System.Linq;
using CommonClass;
using DataAccessLayer;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// Creates the test's own table and procedures through DAL.EjecutarConsulta (ad-hoc SQL, as the
    /// SQL patch runner sends it). Needs the services of scripts/servicios.sh.
    /// </summary>
    public class DalFixture
    {
        /// <summary>
        /// The connection string is read once per fixture instance and handed to the test class
        /// through its constructor.
        /// </summary>
        public string Cadena { get; } = new ConexionBDCOI().Cadena();

        public DalFixture()
        {
            // IF NOT EXISTS and CREATE OR REPLACE let this run on every test run without failing
            // on objects left by earlier runs. Rows from earlier runs also stay, which is why the
            // tests write under unique names. The doubled quotes give quoted uppercase column
            // names, which the tests read as fila["NOMBRE"].
            new DAL().EjecutarConsulta(Cadena, @"
CREATE TABLE IF NOT EXISTS coi.prueba_dal (nombre varchar(50) PRIMARY KEY, monto numeric(12,2) NOT NULL, fecha timestamp NOT NULL);
CREATE OR REPLACE FUNCTION coi.prueba_dal_graba(pnombre varchar, pmonto numeric) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
  IF pmonto < 0 THEN RAISE EXCEPTION 'El monto de % no puede ser negativo', pnombre; END IF;
  INSERT INTO coi.prueba_dal VALUES (pnombre, pmonto, LOCALTIMESTAMP);
END $$;
CREATE OR REPLACE FUNCTION coi.prueba_dal_lee(pnombre varchar) RETURNS TABLE (""NOMBRE"" varchar, ""MONTO"" numeric, ""FECHA"" timestamp)
LANGUAGE sql AS $$ SELECT nombre, monto, fecha FROM coi.prueba_dal WHERE nombre LIKE pnombre || '%' ORDER BY nombre $$;");
        }
    }

    public class DalTests : IClassFixture<DalFixture>
    {
        private readonly string cadena;
        public DalTests(DalFixture fixture) { cadena = fixture.Cadena; }

        /// <summary>
        /// The name is thirteen characters, P plus twelve hex digits of a new Guid, so each test's
        /// rows stay apart from other tests' rows and from earlier runs.
        /// </summary>
        private static string Nombre() => "P" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Returns the prepared call without running it, so a test can execute it alone or add it
        /// to a Transaccion batch.
        /// </summary>
        private static DAL Graba(string nombre, decimal monto)
        {
            var dal = new DAL("[COI].[PRUEBA_DAL_GRABA]");
            dal.AgregarParametro("@pNombre", nombre);
            dal.AgregarParametro("@pMonto", monto);
            return dal;
        }

        /// <summary>
        /// The reader matches nombre as a prefix (LIKE pnombre || '%'), so Lee(nombre) also returns
        /// the rows nombre + "A" and nombre + "B" that the batch tests write.
        /// </summary>
        private DataTable Lee(string nombre)
        {
            var dal = new DAL("[COI].[PRUEBA_DAL_LEE]");
            dal.AgregarParametro("@pNombre", nombre);
            return dal.RealizarConsulta(cadena);
        }

        [Fact]
        public void EjecutarStoreProcedure_graba_y_RealizarConsulta_lee_lo_grabado()
        {
            string nombre = Nombre();

            Assert.True(Graba(nombre, 12.5m).EjecutarStoreProcedure(cadena));

            // Assert.Single also shows that the prefix match found no row other than the one just
            // written.
            DataRow fila = Assert.Single(Lee(nombre).Rows.Cast<DataRow>());
            Assert.Equal(nombre, fila["NOMBRE"]);
            Assert.Equal(12.50m, fila["MONTO"]);
            Assert.Equal(DateTime.Today, ((DateTime)fila["FECHA"]).Date);
        }

        [Fact]
        public void Config_EjecutaConfig_devuelve_las_variables_de_la_sucursal()
        {
            var config = new Config("[COI].[OBTIENE_CONFIG]");
            config.AgregarParametro("@NomSucursal", "");

            var lista = config.EjecutaConfig(cadena);

            Assert.Equal("2024-01-01", lista.Single(p => p.NombreParametro == "WD_FECHA_SFV").ValorParametro);
            Assert.Contains(lista, p => p.NombreParametro == "WC_SUC");
        }

        [Fact]
        public void ScalarFunctions_EjecutaFuncion_con_parametro_devuelve_el_valor()
        {
            var funcion = new ScalarFunctions("Select [COI].[GetValorConfig](@vchVARIABLE)");
            funcion.AgregarParametro("@vchVARIABLE", "WD_FECHA_SFV");

            Assert.Equal("2024-01-01", funcion.EjecutaFuncion(cadena));
        }

        [Fact]
        public void EjecutarTransaccion_confirma_todo_el_lote()
        {
            string nombre = Nombre();
            var lote = new Transaccion();
            lote.Items.Add(Graba(nombre + "A", 1m));
            lote.Items.Add(Graba(nombre + "B", 2m));

            Assert.True(lote.EjecutarTransaccion(cadena));

            Assert.Equal(2, Lee(nombre).Rows.Count);
        }

        [Fact]
        public void EjecutarTransaccion_deshace_el_lote_si_falla_el_segundo_procedimiento()
        {
            string nombre = Nombre();
            var lote = new Transaccion();
            lote.Items.Add(Graba(nombre + "A", 1m));
            lote.Items.Add(Graba(nombre + "B", -2m));

            // Assert.Throws matches the exact type, so the database error must come out as a plain
            // Exception carrying the function's message.
            var ex = Assert.Throws<Exception>(() => lote.EjecutarTransaccion(cadena));

            Assert.Contains("no puede ser negativo", ex.Message);
            // The empty read shows that the first item's row, written before the second item
            // failed, was undone as well.
            Assert.Empty(Lee(nombre).Rows);
        }

        [Fact]
        public void Error_del_procedimiento_llega_con_el_mensaje_de_la_base()
        {
            string nombre = Nombre();

            var ex = Assert.Throws<Exception>(() => Graba(nombre, -1m).EjecutarStoreProcedure(cadena));

            Assert.Contains($"El monto de {nombre} no puede ser negativo", ex.Message);
            Assert.IsType<System.Data.SqlClient.SqlException>(ex.InnerException);
        }
    }
}
