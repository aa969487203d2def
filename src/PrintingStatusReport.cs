/*
 * Carries one progress snapshot from the printing worker to the dialog's UI thread: the customer
 * name, the current order's position among the selected orders, and the current label's position
 * within that order. A new instance is built for each ReportProgress call, so the worker never
 * changes a snapshot the UI is reading. In article mode the customer name is empty and both order
 * fields stay 0.
 */
namespace RotulosPrinter
{
    public class PrintingStatusReport
    {
        string cliente;
        int numPedidosValue;
        int numRotulosEnPedidoValue;
        int numPedidoActualValue;
        int numRotuloActualValue;

        public string Cliente
        {
            get
            {
                return cliente;
            }

            set
            {
                cliente = value;
            }
        }

        public int numPedidos
        {
            get
            {
                return numPedidosValue;
            }

            set
            {
                numPedidosValue = value;
            }
        }

        public int numRotulosEnPedido
        {
            get
            {
                return numRotulosEnPedidoValue;
            }

            set
            {
                numRotulosEnPedidoValue = value;
            }
        }

        public int numPedidoActual
        {
            get
            {
                return numPedidoActualValue;
            }

            set
            {
                numPedidoActualValue = value;
            }
        }

        public int numRotuloActual
        {
            get
            {
                return numRotuloActualValue;
            }

            set
            {
                numRotuloActualValue = value;
            }
        }
    }
}
