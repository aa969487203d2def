using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RotulosPrinter.MeltaviaDataSetTableAdapters;

namespace RotulosPrinter
{
    static class Program
    {
        const string Uso = "Uso: RotulosPrinter.exe pedidos|articulos IMPRESORA [/preview] [/separador] [/fechas] [/fecha:aaaa-MM-dd] NUMSERIE/NUMPEDIDO/N...|CODARTICULO=cajas...";

        /// <summary>
        /// Prints the labels of the given orders or articles through the printing dialog. Exits 0
        /// when the dialog ends OK.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            PrintingParams printingParams;
            try
            {
                printingParams = LeerParametros(args);
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is InvalidOperationException)
            {
                Console.WriteLine(Uso);
                return 1;
            }
            Application.EnableVisualStyles();
            // Errors on the dialog's thread, such as the missing User32 under Mono when Load greys
            // out the close box, are written out and the dialog goes on.
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
            using (PrintingStatus printingStatus = new PrintingStatus(printingParams))
            {
                printingStatus.Text = string.Format("RotulosPrinter {0} {1}", ApplicationHelper.GetApplicationVersion(), ApplicationHelper.GetApplicationClickOnceVersion());
                return printingStatus.ShowDialog() == DialogResult.OK ? 0 : 1;
            }
        }

        /// <summary>
        /// Reads the arguments into PrintingParams, with the named rows taken from the database.
        /// Throws FormatException, IndexOutOfRangeException or InvalidOperationException for
        /// arguments it can't read or keys it can't find.
        /// </summary>
        public static PrintingParams LeerParametros(string[] args)
        {
            PrintingParams printingParams = new PrintingParams()
            {
                PedidosRows = args[0] == "pedidos" ? true : args[0] == "articulos" ? false : throw new FormatException(args[0]),
                ImpresoraEtiquetasName = args[1],
                FechaEleaboracion = DateTime.Today,
                selectedRows = new List<DataRow>()
            };
            MeltaviaDataSet ds = new MeltaviaDataSet();
            if (printingParams.PedidosRows)
                new Pedidos_ClientesTableAdapter().Fill(ds.Pedidos_Clientes);
            else
                new ARTICULOSTableAdapter().Fill(ds.ARTICULOS);
            foreach (string arg in args.Skip(2))
            {
                if (arg == "/preview")
                    printingParams.OnlyPrintPreview = true;
                else if (arg == "/separador")
                    printingParams.PrintSeparadorCliente = true;
                else if (arg == "/fechas")
                    printingParams.PrintFechas = true;
                else if (arg.StartsWith("/fecha:"))
                    printingParams.FechaEleaboracion = DateTime.ParseExact(arg.Substring("/fecha:".Length), "yyyy-MM-dd", null);
                else if (printingParams.PedidosRows)
                {
                    string[] clave = arg.Split('/');
                    printingParams.selectedRows.Add(ds.Pedidos_Clientes.First(p => p.NUMSERIE == clave[0] && p.NUMPEDIDO == int.Parse(clave[1]) && p.N == clave[2]));
                }
                else
                {
                    string[] clave = arg.Split('=');
                    MeltaviaDataSet.ARTICULOSRow articulo = ds.ARTICULOS.First(a => a.CODARTICULO == int.Parse(clave[0]));
                    articulo.Cantidad_Imprimir = int.Parse(clave[1]);
                    printingParams.selectedRows.Add(articulo);
                }
            }
            return printingParams;
        }
    }
}
