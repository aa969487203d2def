/*
 * Report with three parameters, texto, direccion and Unidades, named and added to Parameters in
 * that order; the tests read an order's client, address and units back from them.
 */
namespace RotulosPrinter
{
    public class SeparadorCliente : DevExpress.XtraReports.UI.XtraReport
    {
        public DevExpress.XtraReports.Parameters.Parameter texto;
        public DevExpress.XtraReports.Parameters.Parameter direccion;
        public DevExpress.XtraReports.Parameters.Parameter Unidades;

        public SeparadorCliente()
        {
            InitializeComponent();
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.texto = new DevExpress.XtraReports.Parameters.Parameter();
            this.direccion = new DevExpress.XtraReports.Parameters.Parameter();
            this.Unidades = new DevExpress.XtraReports.Parameters.Parameter();
            // 
            // texto
            // 
            this.texto.Name = "texto";
            // 
            // direccion
            // 
            this.direccion.Name = "direccion";
            // 
            // Unidades
            // 
            this.Unidades.Name = "Unidades";
            // 
            // SeparadorCliente
            // 
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { this.texto, this.direccion, this.Unidades });
        }

        #endregion
    }
}
