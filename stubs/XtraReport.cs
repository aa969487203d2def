// Stand-in for the DevExpress report engine (XtraReports), which no registry here serves. It lays
// out no bands: a report prints one page that lists its parameters, name and value one a line,
// through a System.Drawing.Printing.PrintDocument.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        readonly List<Parameter> parameters = new List<Parameter>();
        readonly PrintingSystem printingSystem = new PrintingSystem();

        /// <summary>
        /// Stored but never read in this stub; in XtraReports, RequestParameters set to true makes
        /// the preview ask for parameter values first, and DataSource supplies the data the
        /// report's bands print.
        /// </summary>
        public bool RequestParameters { get; set; }
        public object DataSource { get; set; }

        /// <summary>
        /// A plain List in this stub, where XtraReports exposes a ParameterCollection.
        /// </summary>
        public List<Parameter> Parameters
        {
            get { return parameters; }
        }

        public PrintingSystem PrintingSystem
        {
            get { return printingSystem; }
        }

        /// <summary>
        /// Prints on the named printer; StartPrint handlers may change the document's settings first.
        /// </summary>
        public void Print(string printerName)
        {
            using (PrintDocument document = CreateDocument())
            {
                document.PrinterSettings.PrinterName = printerName;
                printingSystem.OnStartPrint(new PrintDocumentEventArgs(document));
                document.Print();
            }
        }

        public void ShowPreviewDialog()
        {
            using (PrintDocument document = CreateDocument())
            using (PrintPreviewDialog preview = new PrintPreviewDialog() { Document = document })
            {
                preview.ShowDialog();
            }
        }

        PrintDocument CreateDocument()
        {
            PrintDocument document = new PrintDocument() { DocumentName = GetType().Name };
            document.PrintPage += (sender, e) =>
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 10F))
                {
                    float y = e.MarginBounds.Top;
                    foreach (Parameter parameter in parameters)
                    {
                        e.Graphics.DrawString(parameter.Name + ": " + parameter.Value, font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.GetHeight(e.Graphics);
                    }
                }
            };
            return document;
        }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraPrinting
{
    public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);

    public class PrintDocumentEventArgs : System.EventArgs
    {
        public PrintDocumentEventArgs(PrintDocument printDocument)
        {
            PrintDocument = printDocument;
        }

        public PrintDocument PrintDocument { get; private set; }
    }

    public class PrintingSystem
    {
        public event PrintDocumentEventHandler StartPrint;

        internal void OnStartPrint(PrintDocumentEventArgs e)
        {
            if (StartPrint != null)
                StartPrint(this, e);
        }
    }
}
