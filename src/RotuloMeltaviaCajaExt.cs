/*
 * Report with a single parameter, CodArticulo, which InitializeComponent creates, names and adds
 * to Parameters when the constructor runs.
 */
namespace RotulosPrinter
{
    public class RotuloMeltaviaCajaExt : DevExpress.XtraReports.UI.XtraReport
    {
        public DevExpress.XtraReports.Parameters.Parameter CodArticulo;

        public RotuloMeltaviaCajaExt()
        {
            InitializeComponent();
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.CodArticulo = new DevExpress.XtraReports.Parameters.Parameter();
            // 
            // CodArticulo
            // 
            this.CodArticulo.Name = "CodArticulo";
            // 
            // RotuloMeltaviaCajaExt
            // 
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { this.CodArticulo });
        }

        #endregion
    }
}
