/*
 * Report carrying four parameters, CodArticulo, fechaElab, UdsXCaja and printFechas, which
 * InitializeComponent creates, names and adds to Parameters in that order, the order in which a
 * label page lists them.
 */
namespace RotulosPrinter
{
    public class RotuloMeltavia : DevExpress.XtraReports.UI.XtraReport
    {
        public DevExpress.XtraReports.Parameters.Parameter CodArticulo;
        public DevExpress.XtraReports.Parameters.Parameter fechaElab;
        public DevExpress.XtraReports.Parameters.Parameter UdsXCaja;
        public DevExpress.XtraReports.Parameters.Parameter printFechas;

        public RotuloMeltavia()
        {
            InitializeComponent();
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.CodArticulo = new DevExpress.XtraReports.Parameters.Parameter();
            this.fechaElab = new DevExpress.XtraReports.Parameters.Parameter();
            this.UdsXCaja = new DevExpress.XtraReports.Parameters.Parameter();
            this.printFechas = new DevExpress.XtraReports.Parameters.Parameter();
            // 
            // CodArticulo
            // 
            this.CodArticulo.Name = "CodArticulo";
            // 
            // fechaElab
            // 
            this.fechaElab.Name = "fechaElab";
            // 
            // UdsXCaja
            // 
            this.UdsXCaja.Name = "UdsXCaja";
            // 
            // printFechas
            // 
            this.printFechas.Name = "printFechas";
            // 
            // RotuloMeltavia
            // 
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { this.CodArticulo, this.fechaElab, this.UdsXCaja, this.printFechas });
        }

        #endregion
    }
}
