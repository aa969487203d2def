/*
 * Runs label printing on a background worker inside a modal progress dialog, then closes with a
 * DialogResult that tells the caller how the run ended. Loading the form starts the worker with
 * the stored PrintingParams and grays the window's close command, which leaves the Cancel button
 * as the way to stop. The worker either walks the selected orders, fetching each order's lines and
 * optionally printing a customer separator first, or walks the selected articles directly. Both
 * paths end in PrintRotuloArticulo, which picks one of two report layouts, sets the copy count and
 * recurses into kit components. Each progress report carries a PrintingStatusReport, and the UI
 * thread copies it into the labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using RotulosPrinter.MeltaviaDataSetTableAdapters;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;			// needed for DLL calls

namespace RotulosPrinter
{
    public class PrintingStatus : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 calls that PrintingStatus_Load uses to gray the Close item of the window's system
        /// menu.
        /// </summary>
        [DllImport("User32")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("User32")]
        private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem, int wEnable);

        const int SC_CLOSE = 0xF060;            // standard event ID for system menu
        const int MF_GRAYED = 1;                // standard system menu disable value

        /// <summary>
        /// Shared between PrintRotuloArticulo and PrintingSystem_StartPrint. It is written just
        /// before each Print call, so the handler applies the count to the document about to be
        /// sent.
        /// </summary>
        short copiesToPrint = 0;
        /// <summary>
        /// Static, so every instance of the form shares it; each constructor replaces it, and the
        /// worker methods reach it through this field rather than through the event sender.
        /// </summary>
        private static BackgroundWorker backgroundWorker;

        PrintingParams printingParams;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblCliente;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblRotulo;
        private System.Windows.Forms.Button bCancelar;
        private System.Windows.Forms.Label lblPedido;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;


        /// <summary>
        /// Only wires up the worker. The work starts in PrintingStatus_Load, which passes
        /// printingParams as the DoWork argument.
        /// </summary>
        public PrintingStatus(PrintingParams printingParams)
        {
            InitializeComponent();
            this.printingParams = printingParams;
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(bw_DoPrintEtiquetasWork);
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs on the worker thread, so it must not touch controls directly. PedidosRows decides
        /// whether selectedRows holds order rows or article rows.
        /// </summary>
        private void bw_DoPrintEtiquetasWork(object sender, DoWorkEventArgs e)
        {
            PrintingParams pParams = (PrintingParams)e.Argument;
            if (pParams.PedidosRows)
                PrintRotulosPedidos(e, pParams);
            else
                PrintRotulosArticulos(e, pParams);
        }

        /// <summary>
        /// Order mode. It loads the free-field, nutritional and kit tables once into a local
        /// dataset that every label in the run reads, then fetches each order's lines and prints
        /// each line with UNID1 as its box count.
        /// </summary>
        void PrintRotulosPedidos(DoWorkEventArgs e, PrintingParams pParams)
        {
            int numPedidos = pParams.selectedRows.Count, numRotulos = 0,  i = 0;
            MeltaviaDataSet ds = new MeltaviaDataSet();
            ARTICULOSCAMPOSLIBRESTableAdapter camposLibresAdapter = new ARTICULOSCAMPOSLIBRESTableAdapter();
            camposLibresAdapter.Fill(ds.ARTICULOSCAMPOSLIBRES);
            Info_NutricionalTableAdapter nutricionalAdapter = new Info_NutricionalTableAdapter();
            nutricionalAdapter.Fill(ds.Info_Nutricional);
            KITSTableAdapter kitAdapter = new KITSTableAdapter();
            kitAdapter.Fill(ds.KITS);
            PEDVENTALINTableAdapter pedidosAdapter = new PEDVENTALINTableAdapter();
            try
            {

                foreach (MeltaviaDataSet.Pedidos_ClientesRow p in pParams.selectedRows)
                {
                    i++;
                    String nombreCliente = (p.IsNOMBRECLIENTENull()) ? "" : p.NOMBRECLIENTE;
                    String nombreComercial = (p.IsNOMBRECOMERCIALNull()) ? "" : p.NOMBRECOMERCIAL;
                    String direccion = p.Isdireccion1Null() ? "" : p.direccion1;
                    Console.WriteLine(string.Format("{0} / {1}", nombreCliente, nombreComercial));

                    // numRotulos counts every line, including lines skipped below. For example,
                    // with 4 lines of which one is skipped, the bar reaches 75% for that order.
                    MeltaviaDataSet.PEDVENTALINDataTable rows = pedidosAdapter.GetData(p.NUMSERIE, p.NUMPEDIDO, p.N);
                    numRotulos = rows.Count;
                    // Reports 0% at the start of each order, with this order's line count.
                    backgroundWorker.ReportProgress(0, new PrintingStatusReport()
                    {
                        Cliente = nombreCliente,
                        numPedidoActual = i,
                        numPedidos = numPedidos,
                        numRotuloActual = 0,
                        numRotulosEnPedido = numRotulos
                    });

                    //Print Separator
                    if (pParams.PrintSeparadorCliente)
                    {
                        // RequestParameters = false stops the report from prompting for
                        // parameters; the values are assigned right below.
                        using (SeparadorCliente s = new SeparadorCliente() { RequestParameters = false })
                        {
                            // The format has two placeholders, so only the customer name and
                            // commercial name appear; string.Format ignores the newline and
                            // address arguments.
                            s.texto.Value = string.Format("{0} / {1}", nombreCliente, nombreComercial, Environment.NewLine, direccion);
                            s.direccion.Value = direccion;
                            s.Unidades.Value = (int)p.Unidades;

                            if (pParams.OnlyPrintPreview)
                                s.ShowPreviewDialog();
                            else
                                s.Print(pParams.ImpresoraEtiquetasName);
                            // Pauses the worker thread for 1.2 seconds after each separator,
                            // before the order's own labels.
                            System.Threading.Thread.Sleep(1200);
                        }
                    }
                    //End Print Separator
                    int j = 0;
                    foreach (var row in rows)
                    {
                        // FindByCODARTICULO looks up by primary key and returns null when the
                        // article has no ARTICULOSCAMPOSLIBRES row; such a line prints.
                        var artCamposLibres = ds.ARTICULOSCAMPOSLIBRES.FindByCODARTICULO(row.CODARTICULO);
                        // Skipping happens before j is counted and before the cancellation check,
                        // so skipped lines neither advance the label counter nor can stop the run.
                        if (artCamposLibres != null && artCamposLibres.IMPRIME_ROTULO == "F")
                            continue;

                        j++;

                        // Cancellation is checked only between lines, so a label that has already
                        // been sent to the printer completes.
                        if (backgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                        // Integer percentage: j = 2 of numRotulos = 3 gives 200 / 3 = 66.
                        // numRotulos is nonzero here because this loop runs only when rows has
                        // lines.
                        backgroundWorker.ReportProgress(((j * 100) / numRotulos),
                            new PrintingStatusReport()
                            {
                                Cliente = nombreCliente,
                                numPedidoActual = i,
                                numPedidos = numPedidos,
                                numRotuloActual = j,
                                numRotulosEnPedido = numRotulos
                            });

                        // UNID1 becomes the number of copies and UNID2 the units per box. A line
                        // with UNID1 of 0 prints nothing, and neither do its kit components.
                        PrintRotuloArticulo(pParams.ImpresoraEtiquetasName, pParams.OnlyPrintPreview, pParams.FechaEleaboracion, ds, row.CODARTICULO, (int)row.UNID1, (int)row.UNID2, pParams.PrintFechas);
                    }
                }
            }
            finally
            {
                // Only the line adapter is disposed here; the three fill adapters above stay
                // outside the try.
                pedidosAdapter.Dispose();
            }
        }

        /// <summary>
        /// Article mode. Each selected row supplies its own quantity to print and its units-per-box
        /// text.
        /// </summary>
        void PrintRotulosArticulos(DoWorkEventArgs e, PrintingParams pParams)
        {
            MeltaviaDataSet ds = new MeltaviaDataSet();
            int numRotulos = pParams.selectedRows.Count, i = 0;
            ARTICULOSCAMPOSLIBRESTableAdapter camposLibresAdapter = new ARTICULOSCAMPOSLIBRESTableAdapter();
            camposLibresAdapter.Fill(ds.ARTICULOSCAMPOSLIBRES);
            Info_NutricionalTableAdapter nutricionalAdapter = new Info_NutricionalTableAdapter();
            nutricionalAdapter.Fill(ds.Info_Nutricional);
            KITSTableAdapter kitAdapter = new KITSTableAdapter();
            kitAdapter.Fill(ds.KITS);
           
                foreach (MeltaviaDataSet.ARTICULOSRow row in pParams.selectedRows)
                {
                    i++;
                    if (backgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Example: i = 1 of 4 gives 25%. Cliente is empty and both order counters are
                    // 0, so lblPedido shows 0/0.
                    backgroundWorker.ReportProgress(((i * 100) / numRotulos), new PrintingStatusReport() { Cliente = "", numPedidoActual = 0, numPedidos = 0, numRotuloActual = i, numRotulosEnPedido = numRotulos});
                    // short.Parse throws on empty or non-numeric Uds_Caja. The exception ends the
                    // worker and reaches bw_RunWorkerCompleted through e.Error, which shows it and
                    // closes the dialog with Abort.
                    PrintRotuloArticulo(pParams.ImpresoraEtiquetasName, pParams.OnlyPrintPreview, pParams.FechaEleaboracion, ds, row.CODARTICULO, row.Cantidad_Imprimir, short.Parse(row.Uds_Caja), pParams.PrintFechas);
                }
        }

        /// <summary>
        /// Prints Cajas copies of one article's label as a single job, then repeats this for each
        /// kit component. When Cajas is 0 it returns before the kit lookup, so that whole branch
        /// prints nothing.
        /// </summary>
        void PrintRotuloArticulo(string ImpresoraEtiquetasName, bool OnlyPrintPreview,  DateTime FechaElaboracion, MeltaviaDataSet ds, long codArticulo,  int Cajas, int udsPorCAja, bool printFechas )
        {
            RotuloMeltavia rotulo;
            RotuloMeltaviaCajaExt cajaExt;
            if (Cajas == 0)
                return;            
            // Uses only the first nutritional row found for the article.
            MeltaviaDataSet.Info_NutricionalRow nutric = ds.Info_Nutricional.Where(x => x.CODARTICULO == codArticulo).FirstOrDefault();
            // Without a nutritional row, without REGISTRO_IMM, or with zero Carbohidratos, the
            // outer-box layout is used, and it receives only the article code. Otherwise the
            // nutritional layout also gets the production date, units per box and the date flag.
            if (nutric == null || nutric.IsREGISTRO_IMMNull() || nutric.Carbohidratos == 0)
            {
                using (cajaExt = new RotuloMeltaviaCajaExt() { RequestParameters = false })
                {
                    cajaExt.CodArticulo.Value = codArticulo;
                    cajaExt.DataSource = ds;
                    if (OnlyPrintPreview)
                        cajaExt.ShowPreviewDialog();
                    else
                    {
                        // The StartPrint handler copies this field into the printer settings, so
                        // one job carries Cajas copies instead of Cajas separate jobs.
                        copiesToPrint = (short)Cajas;
                        cajaExt.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                        cajaExt.Print(ImpresoraEtiquetasName);
                    }
                }
            }
            else
            {
                using (rotulo = new RotuloMeltavia() { RequestParameters = false })
                {
                    rotulo.CodArticulo.Value = codArticulo;
                    rotulo.fechaElab.Value = FechaElaboracion;
                    rotulo.DataSource = ds;
                    //if udsPorCaja is 0 then set it to 1
                    rotulo.UdsXCaja.Value = (udsPorCAja == 0 ? 1 : udsPorCAja);
                    rotulo.printFechas.Value = printFechas;
                    if (OnlyPrintPreview)
                        rotulo.ShowPreviewDialog();
                    else
                    {
                        copiesToPrint = (short)Cajas;
                        rotulo.PrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(PrintingSystem_StartPrint);
                        rotulo.Print(ImpresoraEtiquetasName);
                    }
                }
            }
            // Each kit component prints UNIDADES times this article's box count, with one unit per
            // box. For example, UNIDADES 3 for 2 boxes gives 6 copies. Recursion goes deeper when
            // a component has kit rows of its own.
            List<MeltaviaDataSet.KITSRow> kits = ds.KITS.Where(x => x.CODARTICULO == codArticulo).ToList();
            foreach (MeltaviaDataSet.KITSRow kit in kits)
            {
                PrintRotuloArticulo(ImpresoraEtiquetasName, OnlyPrintPreview, FechaElaboracion, ds, kit.CODARTKIT, (int)kit.UNIDADES * Cajas, 1, printFechas);
            }
        }

        /// <summary>
        /// Fires when the report's print job starts and sets the number of copies from the shared
        /// field.
        /// </summary>
        void PrintingSystem_StartPrint(object sender, DevExpress.XtraPrinting.PrintDocumentEventArgs e)
        {
            e.PrintDocument.PrinterSettings.Copies = copiesToPrint;
        }

        private void PrintingStatus_Load(object sender, EventArgs e)
        {
            // RunWorkerAsync returns at once, so the close command is grayed while printing is
            // already under way.
            backgroundWorker.RunWorkerAsync(printingParams);
            // disable X out button for end user sanity
            IntPtr hMenu = GetSystemMenu(this.Handle, false);
            EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);	// disable the X button
        }

        /// <summary>
        /// Runs on the UI thread. DialogResult is set before Close, so the caller sees Cancel after
        /// a cancellation, Abort after an exception, and OK otherwise.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            else if (e.Error != null)
            {
                // Shows the whole exception, including its stack trace, from ToString.
                MessageBox.Show("Error: " + e.Error.ToString());
                DialogResult = System.Windows.Forms.DialogResult.Abort;
                Close();
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        //Shows what is being printed
        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            PrintingStatusReport st = e.UserState as PrintingStatusReport;
            // Both modes send percentages from 0 to 100, which fits the progress bar's default
            // range.
            progressBar1.Value = e.ProgressPercentage;
            if (st != null)
            {
                lblCliente.Text = st.Cliente;
                lblRotulo.Text = string.Format("{0}/{1}", st.numRotuloActual, st.numRotulosEnPedido);
                lblPedido.Text = string.Format("{0}/{1}", st.numPedidoActual, st.numPedidos);
            }
        }

        /// <summary>
        /// CancelAsync only raises CancellationPending; the worker stops at its next check, between
        /// labels. Disabling the button prevents repeated requests.
        /// </summary>
        private void bCancelar_Click(object sender, EventArgs e)
        {
            if (backgroundWorker.IsBusy == true)
            {
                backgroundWorker.CancelAsync();
            }
            bCancelar.Enabled = false;
        }

        #region Codigo Autogenerado
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblCliente = new DevExpress.XtraEditors.LabelControl();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblRotulo = new System.Windows.Forms.Label();
            this.bCancelar = new System.Windows.Forms.Button();
            this.lblPedido = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 13);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(178, 19);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Imprimiendo Rotulos de:";
            // 
            // lblCliente
            // 
            this.lblCliente.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblCliente.Appearance.ForeColor = System.Drawing.Color.SlateBlue;
            this.lblCliente.Appearance.Options.UseFont = true;
            this.lblCliente.Appearance.Options.UseForeColor = true;
            this.lblCliente.Location = new System.Drawing.Point(181, 38);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(72, 19);
            this.lblCliente.TabIndex = 1;
            this.lblCliente.Text = "Articulos";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 63);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(449, 23);
            this.progressBar1.TabIndex = 2;
            // 
            // lblRotulo
            // 
            this.lblRotulo.AutoSize = true;
            this.lblRotulo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRotulo.Location = new System.Drawing.Point(434, 89);
            this.lblRotulo.Name = "lblRotulo";
            this.lblRotulo.Size = new System.Drawing.Size(27, 13);
            this.lblRotulo.TabIndex = 3;
            this.lblRotulo.Text = "0/0";
            this.lblRotulo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // bCancelar
            // 
            this.bCancelar.DialogResult = System.Windows.Forms.DialogResult.None;
            this.bCancelar.Location = new System.Drawing.Point(199, 115);
            this.bCancelar.Name = "bCancelar";
            this.bCancelar.Size = new System.Drawing.Size(75, 23);
            this.bCancelar.TabIndex = 4;
            this.bCancelar.Text = "Cancelar";
            this.bCancelar.UseVisualStyleBackColor = true;
            this.bCancelar.Click += new System.EventHandler(this.bCancelar_Click);
            // 
            // lblPedido
            // 
            this.lblPedido.AutoSize = true;
            this.lblPedido.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPedido.Location = new System.Drawing.Point(64, 89);
            this.lblPedido.Name = "lblPedido";
            this.lblPedido.Size = new System.Drawing.Size(27, 13);
            this.lblPedido.TabIndex = 3;
            this.lblPedido.Text = "0/0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 89);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Pedido: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(387, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Rotulo:";
            // 
            // PrintingStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 150);
            this.Controls.Add(this.bCancelar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPedido);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblRotulo);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblCliente);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PrintingStatus";
            this.ShowInTaskbar = false;
            this.Text = "PrintingStatus";
            this.Load += new System.EventHandler(this.PrintingStatus_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
