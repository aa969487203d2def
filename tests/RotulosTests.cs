/*
 * Integration tests that run the printing dialog on arguments read by Program.LeerParametros,
 * print to the Etiquetas queue, and read each printed page back from the PDFs in Carpeta with
 * pdftotext. Imprimir does all of this while a timer closes every other modal window and counts
 * them in ventanasCerradas. Sql changes rows before a test, and Nutricional builds one label's
 * page text. Parallel runs are off because all tests share the folder, the queue, the database and
 * the dialog's static worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RotulosPrinter.Tests
{
    /// <summary>
    /// Runs the printing dialog as the start does, against the MariaDB and the Etiquetas queue
    /// that setup.sh starts, and reads the labels back from the PDFs.
    /// </summary>
    public class RotulosTests
    {
        const string Carpeta = "/tmp/etiquetas-pdf";
        int ventanasCerradas;

        static RotulosTests()
        {
            // A static constructor runs once, so this handler is added once for all tests; like
            // Main's, it writes dialog-thread errors out and lets the dialog go on.
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
        }

        /// <summary>
        /// Shows the dialog over the start's reading of args, closes every other modal window that
        /// opens (previews, the error box), and returns the dialog's result with the text of each
        /// printed page, lines joined by "; ".
        /// </summary>
        DialogResult Imprimir(string[] args, out List<string> paginas, Action<PrintingStatus, PrintingStatusReport> alAvanzar = null)
        {
            foreach (string pdf in Directory.GetFiles(Carpeta))
                File.Delete(pdf);
            DialogResult resultado;
            using (PrintingStatus printingStatus = new PrintingStatus(Program.LeerParametros(args)))
            using (System.Windows.Forms.Timer cerrar = new System.Windows.Forms.Timer() { Interval = 100 })
            {
                // Reads the private static field backgroundWorker by reflection; if it is renamed
                // or made non-static, GetField gives null and this line throws
                // NullReferenceException.
                BackgroundWorker worker = (BackgroundWorker)typeof(PrintingStatus).GetField("backgroundWorker", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                if (alAvanzar != null)
                    worker.ProgressChanged += (sender, e) => alAvanzar(printingStatus, (PrintingStatusReport)e.UserState);
                HashSet<Form> cerradas = new HashSet<Form>();
                cerrar.Tick += (sender, e) =>
                {
                    // cerradas.Add is false for a window already seen, so each gets one Close even
                    // if it stays open across ticks; ToList copies first so closing can't alter
                    // OpenForms mid-enumeration.
                    foreach (Form ventana in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f != printingStatus && cerradas.Add(f)).ToList())
                        ventana.BeginInvoke(new Action(ventana.Close));
                };
                cerrar.Start();
                resultado = printingStatus.ShowDialog();
                // The worker may outlive the dialog, for example after Cancel, so messages are
                // pumped until it finishes and the next test finds it idle.
                while (worker.IsBusy)
                    Application.DoEvents();
                ventanasCerradas = cerradas.Count;
            }
            // lpstat -o prints nothing once the queue holds no pending job, which is taken as all
            // PDFs being written.
            while (Ejecutar("lpstat", "-o Etiquetas") != "")
                Thread.Sleep(100);
            // Files sort by the second piece of their name split on '_' and '-', so q-7-1.pdf
            // sorts as 7; pdftotext ends pages with form feeds, each page becomes its trimmed
            // non-empty lines joined by "; ", and empty pieces are dropped.
            paginas = Directory.GetFiles(Carpeta).OrderBy(pdf => int.Parse(Path.GetFileName(pdf).Split('_', '-')[1]))
                .SelectMany(pdf => Ejecutar("pdftotext", "-layout " + pdf + " -").Split('\f'))
                .Select(pagina => string.Join("; ", pagina.Split('\n').Select(linea => linea.Trim()).Where(linea => linea != "")))
                .Where(pagina => pagina != "").ToList();
            return resultado;
        }

        static string Ejecutar(string programa, string argumentos)
        {
            using (Process proceso = Process.Start(new ProcessStartInfo(programa, argumentos) { RedirectStandardOutput = true, UseShellExecute = false }))
            {
                string salida = proceso.StandardOutput.ReadToEnd();
                proceso.WaitForExit();
                return salida.Trim();
            }
        }

        static void Sql(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["MeltaviaConnectionString"].ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        static string Nutricional(int codArticulo, DateTime fecha, int udsXCaja, bool printFechas)
        {
            // Each parameter appears as name, ": " and value in the report's order, with the date
            // and bool formatted by the current culture just as on the printed page.
            return string.Format("CodArticulo: {0}; fechaElab: {1}; UdsXCaja: {2}; printFechas: {3}", codArticulo, fecha, udsXCaja, printFechas);
        }

        [Fact]
        public void PedidosImprimenSeparadorYUnaPaginaPorCajaSinLosMarcadosF()
        {
            List<int> lineasAlEmpezar = new List<int>();
            // Records numRotulosEnPedido from each report whose numRotuloActual is 0; the
            // assertion expects 3 and then 2, one per order in argument order.
            DialogResult resultado = Imprimir(new[] { "pedidos", "Etiquetas", "/separador", "A/1/N", "A/2/N" }, out List<string> paginas,
                (printingStatus, report) => { if (report.numRotuloActual == 0) lineasAlEmpezar.Add(report.numRotulosEnPedido); });

            Assert.Equal(DialogResult.OK, resultado);
            // With /separador each order's separator page precedes its labels; a blank address
            // prints as "direccion:" since each line is trimmed.
            Assert.Equal(new[]
            {
                "texto: Bar Pepe / Pepe e Hijos SL; direccion: C/ Mayor 1, Burgos; Unidades: 4",
                Nutricional(1001, DateTime.Today, 6, false), Nutricional(1001, DateTime.Today, 6, false),
                "CodArticulo: 1002",
                "texto: Restaurante Sol /; direccion:; Unidades: 2",
                "CodArticulo: 1004", "CodArticulo: 1005", "CodArticulo: 1005", "CodArticulo: 1006",
                Nutricional(1001, DateTime.Today, 1, false)
            }, paginas);
            Assert.Equal(new[] { 3, 2 }, lineasAlEmpezar);
        }

        [Fact]
        public void ArticulosImprimenCantidadImprimirPaginasYNadaConCeroCajas()
        {
            // /fecha: replaces today's date and /fechas sets printFechas; 1001=3 gives three
            // labels and 1004=0 none.
            DialogResult resultado = Imprimir(new[] { "articulos", "Etiquetas", "/fechas", "/fecha:2026-12-01", "1001=3", "1004=0", "1002=2" }, out List<string> paginas);

            Assert.Equal(DialogResult.OK, resultado);
            DateTime fecha = new DateTime(2026, 12, 1);
            Assert.Equal(new[]
            {
                Nutricional(1001, fecha, 6, true), Nutricional(1001, fecha, 6, true), Nutricional(1001, fecha, 6, true),
                "CodArticulo: 1002", "CodArticulo: 1002"
            }, paginas);
        }

        [Fact]
        public void PreviewMuestraCadaRotuloYNoImprime()
        {
            DialogResult resultado = Imprimir(new[] { "articulos", "Etiquetas", "/preview", "1001=2", "1002=1" }, out List<string> paginas);

            Assert.Equal(DialogResult.OK, resultado);
            // The timer closes two preview windows, and nothing reaches the queue.
            Assert.Equal(2, ventanasCerradas);
            Assert.Empty(paginas);
        }

        [Fact]
        public void CancelarParaAntesDelSiguienteRotulo()
        {
            // Controls finds bCancelar by Name, so a rename gives null here; clicking on every
            // progress report lets only the first separator page print.
            DialogResult resultado = Imprimir(new[] { "pedidos", "Etiquetas", "/separador", "A/1/N", "A/2/N" }, out List<string> paginas,
                (printingStatus, report) => ((Button)printingStatus.Controls["bCancelar"]).PerformClick());

            Assert.Equal(DialogResult.Cancel, resultado);
            Assert.Equal(new[] { "texto: Bar Pepe / Pepe e Hijos SL; direccion: C/ Mayor 1, Burgos; Unidades: 4" }, paginas);
        }

        /// <summary>
        /// The versions as the program sees them: in a domain where RotulosPrinter.exe has run
        /// (with no arguments, so it ends at the usage line), not deployed.
        /// </summary>
        [Fact]
        public void ApplicationHelperDaMayorMenorRevisionYNadaSinClickOnce()
        {
            // The new domain reuses this one's setup so the program finds the same configuration;
            // with no arguments Main fails at args[0], prints the usage line and returns.
            AppDomain dominio = AppDomain.CreateDomain("RotulosPrinter", null, AppDomain.CurrentDomain.SetupInformation);
            dominio.ExecuteAssembly(typeof(Program).Assembly.Location, new string[0]);
            dominio.DoCallBack(LeerVersiones);

            Assert.Equal("1.0.0", dominio.GetData("version"));
            Assert.Equal("", dominio.GetData("clickOnce"));
            AppDomain.Unload(dominio);
        }

        static void LeerVersiones()
        {
            AppDomain.CurrentDomain.SetData("version", ApplicationHelper.GetApplicationVersion());
            AppDomain.CurrentDomain.SetData("clickOnce", ApplicationHelper.GetApplicationClickOnceVersion());
        }

        [Fact]
        public void UdsCajaNoNumericaTerminaConErrorYAbort()
        {
            // REPLACE inserts or overwrites row 9001, so the test can rerun; its Uds_Caja is not a
            // number, and the error box is the one window closed.
            Sql("REPLACE INTO ARTICULOS VALUES (9001, 'seis')");

            DialogResult resultado = Imprimir(new[] { "articulos", "Etiquetas", "9001=1" }, out List<string> paginas);

            Assert.Equal(DialogResult.Abort, resultado);
            Assert.Equal(1, ventanasCerradas);
            Assert.Empty(paginas);
        }

        [Fact]
        public void LineaSinArticulosCamposLibresImprime()
        {
            // Deleting series T first lets the test rerun; with NULL name and address fields and
            // no /separador, only the two labels print, in line order.
            Sql("DELETE FROM Pedidos_Clientes WHERE NUMSERIE = 'T'; DELETE FROM PEDVENTALIN WHERE NUMSERIE = 'T';"
                + "INSERT INTO Pedidos_Clientes VALUES ('T', 1, 'N', 'Prueba', NULL, NULL, 1);"
                + "INSERT INTO PEDVENTALIN VALUES ('T', 1, 'N', 9002, 1, 1), ('T', 1, 'N', 1002, 1, 1)");

            DialogResult resultado = Imprimir(new[] { "pedidos", "Etiquetas", "T/1/N" }, out List<string> paginas);

            Assert.Equal(DialogResult.OK, resultado);
            Assert.Equal(new[] { "CodArticulo: 9002", "CodArticulo: 1002" }, paginas);
        }

        [Fact]
        public void ClaveIlegibleDaUsoYSale1()
        {
            StringWriter salida = new StringWriter();
            Console.SetOut(salida);

            // LeerParametros fills Pedidos_Clientes first, so the database must be reachable; then
            // int.Parse("uno") throws FormatException inside First, or First throws
            // InvalidOperationException if no row has series A, and Main returns 1 for either.
            Assert.Equal(1, Program.Main(new[] { "pedidos", "Etiquetas", "A/uno/N" }));
            Assert.StartsWith("Uso: RotulosPrinter.exe pedidos|articulos", salida.ToString());
        }
    }
}
