/*
 * Holds the choices for one printing run; PrintingStatus receives it in its constructor and passes
 * it unchanged to its background worker as the DoWork argument.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RotulosPrinter
{
    public class PrintingParams
    {
        string impresoraEtiquetasName;
        /// <summary>
        /// Production date, which is passed only to the nutritional label layout in PrintingStatus.
        /// </summary>
        DateTime fechaEleaboracion;
        /// <summary>
        /// Rows are cast to Pedidos_ClientesRow when pedidosRows is true and to ARTICULOSRow
        /// otherwise, so the row type in this list must match that flag or the cast in the worker
        /// fails.
        /// </summary>
        List<DataRow> selectedRowsList;
        /// <summary>
        /// When set, each label opens in a preview dialog and nothing is sent to the printer named
        /// by impresoraEtiquetasName.
        /// </summary>
        bool onlyPrintPreview;
        bool pedidosRows;
        /// <summary>
        /// Read only in order mode, where it adds one customer separator label before each order's
        /// labels.
        /// </summary>
        bool printSeparadorCliente;
        bool printFechas;

        public string ImpresoraEtiquetasName
        {
            get
            {
                return impresoraEtiquetasName;
            }

            set
            {
                impresoraEtiquetasName = value;
            }
        }

        public DateTime FechaEleaboracion
        {
            get
            {
                return fechaEleaboracion;
            }

            set
            {
                fechaEleaboracion = value;
            }
        }

        public List<DataRow> selectedRows
        {
            get
            {
                return selectedRowsList;
            }

            set
            {
                selectedRowsList = value;
            }
        }

        public bool OnlyPrintPreview
        {
            get
            {
                return onlyPrintPreview;
            }

            set
            {
                onlyPrintPreview = value;
            }
        }
        
        public bool PedidosRows
        {
            get
            {
                return pedidosRows;
            }

            set
            {
                pedidosRows = value;
            }
        }
        
        public bool PrintSeparadorCliente
        {
            get
            {
                return printSeparadorCliente;
            }

            set
            {
                printSeparadorCliente = value;
            }
        }

        public bool PrintFechas
        {
            get
            {
                return printFechas;
            }

            set
            {
                printFechas = value;
            }
        }
    }
}
