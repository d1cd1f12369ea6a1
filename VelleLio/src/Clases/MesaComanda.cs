/*
 * Holds one table's order: header numbers (section, order, card, table, hall), the hall name, the
 * waiter code and a dictionary of line items keyed by an index the caller chooses. Both
 * adicionarDetalleMesa overloads build a new DetalleMesa and store it under that index, while
 * iniciarMesaCoamnda resets the header numbers, hall name and waiter code and then empties the
 * items through iniciarDetalleMesa. obtenerTotal returns the stored totalDetalleMesa, which none
 * of these methods calculates from the items.
 */
using System;
using System.Collections.Generic;

namespace VelleLio.Clases
{
    public class MesaComanda
    {
        //Numero consecutivo de sección de Consumo
        public int numeroSecccion = 0;
        //Nombre de la Sección
        public string nombreSeccion = "";
        //Número de comanda
        public int numeroComanda = 0;
        //Número de tarjeta
        public int numeroTarjeta = 0;
        //Número de mesa
        public int numeroMesa = 0;
        //Número de salón
        public int numeroSalon = 0;
        //Detalle de la mesa
        public Dictionary<int, DetalleMesa> dicDetalleMesa = new Dictionary<int, DetalleMesa>();
        public string nombreSalon = "";
        public string codUsuarioGarzon = "";

        public MesaComanda.DetalleMesa detalleMesa = new MesaComanda.DetalleMesa();
        /// <summary>
        /// Starts at 0 and changes only when a caller assigns it; the items in dicDetalleMesa never
        /// update it.
        /// </summary>
        public decimal totalDetalleMesa;
        //Metodo que inicializa la clase detalleMesa
        public void iniciarDetalleMesa()
        {
            dicDetalleMesa.Clear();
        }

        //Metodo que inicializa la clase mesaComanda
        public void iniciarMesaCoamnda(){
            numeroSecccion = 0;
            numeroComanda = 0;
            numeroTarjeta = 0;
            numeroMesa = 0;
            numeroSalon = 0;
            nombreSalon = "";
            codUsuarioGarzon="";
            iniciarDetalleMesa();
        }
        //Metodo que Agrega detalle de la mesa
        public void adicionarDetalleMesa (int indice, MesaComanda.DetalleMesa detalleMesa) {
            // Stores a field-by-field copy, so changing the caller's object afterwards does not
            // change the stored item.
            MesaComanda.DetalleMesa dm = new DetalleMesa(detalleMesa);
                    // Dictionary.Add throws ArgumentException when the index is already present,
                    // so each index must be unique unless iniciarDetalleMesa has emptied the
                    // dictionary first.
                    dicDetalleMesa.Add(indice, dm);
        }

        //Metodo que Agrega detalle de la mesa
        public void adicionarDetalleMesa (int indice, String codProducto, decimal cant,String detalle, decimal precioUnit,decimal debe, decimal comanda, decimal  seccion,String codUsrGarzon,int numeroTarjeta) {
            MesaComanda.DetalleMesa dm = new DetalleMesa(codProducto,cant,detalle,precioUnit,debe,comanda,seccion,codUsrGarzon,numeroTarjeta);
                    // Has the same unique-index rule as the other overload; the item is built
                    // straight from the given values.
                    dicDetalleMesa.Add(indice, dm);
        }

        public void llenarDetalleMesa()
        {

        }

        //Metodo que devuelve el total de la mesa
        public decimal obtenerTotal()
        {
            // Returns whatever a caller last assigned, for example 0 on a new instance even when
            // items have been added.
            return totalDetalleMesa;
        }
        //Clase que describe el detalle de la mesa
        public class DetalleMesa
        {
             public String codProducto;
             public decimal cant;
             public String detalle;
             public decimal precioUnit;
             public decimal debe;
             public decimal comanda;
             public decimal seccion;
             public String codUsrGarzon;
             public int numeroTarjeta;

             /// <summary>
             /// Leaves the string fields null and the numeric fields 0 until they are assigned.
             /// </summary>
             public DetalleMesa()
            {
            }

            //Constructor Usado
            public DetalleMesa(string codProducto, decimal cant, string detalle, decimal precioUnit, decimal debe, decimal comanda, decimal seccion,string codUsrGarzon, int numeroTarjeta)
            {
                this.codProducto = codProducto;
                this.cant = cant;
                this.detalle = detalle;
                this.precioUnit = precioUnit;
                this.debe = debe;
                this.comanda = comanda;
                this.seccion = seccion;
                this.codUsrGarzon = codUsrGarzon;
                this.numeroTarjeta = numeroTarjeta;
            }
            /// <summary>
            /// Copies all nine fields from the given item; a null argument throws
            /// NullReferenceException on the first read.
            /// </summary>
            public DetalleMesa(MesaComanda.DetalleMesa detalleMesa)
             {
                codProducto = detalleMesa.codProducto;
                cant = detalleMesa.cant;
                detalle = detalleMesa.detalle;
                precioUnit = detalleMesa.precioUnit;
                debe = detalleMesa.debe;
                comanda = detalleMesa.comanda;
                seccion = detalleMesa.seccion;
                codUsrGarzon = detalleMesa.codUsrGarzon;
                numeroTarjeta = detalleMesa.numeroTarjeta;
             }
        }
    }
}
