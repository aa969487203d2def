// Stand-in for DevExpress.XtraEditors.LabelControl, which no registry here serves: a WinForms
// Label that sizes itself to its text and takes the Font and ForeColor of its Appearance where
// the Options say so.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        readonly AppearanceObject appearance = new AppearanceObject();

        public LabelControl()
        {
            AutoSize = true;
        }

        public AppearanceObject Appearance
        {
            get { return appearance; }
        }

        protected override void OnCreateControl()
        {
            if (appearance.Options.UseFont)
                Font = appearance.Font;
            if (appearance.Options.UseForeColor)
                ForeColor = appearance.ForeColor;
            base.OnCreateControl();
        }
    }

    public class AppearanceObject
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }
}
