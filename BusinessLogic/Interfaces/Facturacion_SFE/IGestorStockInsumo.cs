/*
 * Three lookups share one signature, a search string and an active flag yielding
 * StockInsumoSaldosDto lists, named plain, Agencia and Heladeria.
 */
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorStockInsumo
    {
        List<StockInsumoSaldosDto> ObtenerStockInsumoSaldos(string pBusqueda, bool pActivo);
        List<StockInsumoSaldosDto> ObtenerStockInsumoSaldosAgencia(string pBusqueda, bool pActivo);
        List<StockInsumoSaldosDto> ObtenerStockInsumoSaldosHeladeria(string pBusqueda, bool pActivo);
    }
}
