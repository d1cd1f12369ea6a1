/*
 * Reads supply balances through one StockInsumoRepository. The three methods send the same filter
 * string and differ only in the query option they pass, which is 1, 2 or 3.
 */
using System.Collections.Generic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// Supply balances; pBusqueda is the filter "1_date|2_branch|3_" the screens build.
    /// </summary>
    public class GestorStockInsumo : IGestorStockInsumo
    {
        private readonly IStockInsumoRepository _StockInsumoRepository = new StockInsumoRepository();

        public List<StockInsumoSaldosDto> ObtenerStockInsumoSaldos(string pBusqueda, bool pActivo)
        {
            // pBusqueda is passed exactly as the caller built it, and nothing here parses or
            // checks its "1_...|2_...|3_" parts.
            return _StockInsumoRepository.Sfe_StockInsumoSaldosConsultas(1, pActivo, pBusqueda);
        }

        public List<StockInsumoSaldosDto> ObtenerStockInsumoSaldosAgencia(string pBusqueda, bool pActivo)
        {
            return _StockInsumoRepository.Sfe_StockInsumoSaldosConsultas(2, pActivo, pBusqueda);
        }

        public List<StockInsumoSaldosDto> ObtenerStockInsumoSaldosHeladeria(string pBusqueda, bool pActivo)
        {
            // Option 3 is the heladería variant, and the repository decides which rows it returns.
            return _StockInsumoRepository.Sfe_StockInsumoSaldosConsultas(3, pActivo, pBusqueda);
        }
    }
}
