using System;
using System.Drawing;
using System.Windows.Forms;
using telmeren.Drawing;

namespace Example
{
    /// <summary>
    /// A host form: the legend and the stop editor bound to one scale. Right-click the legend for
    /// its menu and the colour-scale editor.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            ColorScale scale = ColorScale.Default;
            Form form = new Form { Text = "telmeren.Drawing", ClientSize = new Size(210, 420) };
            form.Controls.Add(new ColorScaleControl(scale) { Location = new Point(20, 10), Size = new Size(60, 400) });
            form.Controls.Add(new ColorScaleControl2(scale) { Location = new Point(100, 10), Size = new Size(90, 400) });
            Application.Run(form);
        }
    }
}
