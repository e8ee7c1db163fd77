using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives controls as a user does: shown on a form, with the input that Windows Forms would send.
/// </summary>
internal static class Ui
{
    public static Form Show(params Control[] controls)
    {
        var form = new Form { ClientSize = new Size(400, 500) };
        form.Controls.AddRange(controls);
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>
    /// Calls a protected input method such as OnMouseDown, which raises the matching event.
    /// </summary>
    public static void Send(Control target, string method, EventArgs e)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly, null, new[] { e.GetType() }, null);
            if (m != null)
            {
                m.Invoke(target, new object[] { e });
                Application.DoEvents();
                return;
            }
        }
        throw new MissingMethodException(target.GetType().Name, method);
    }

    public static MouseEventArgs Mouse(MouseButtons button, int x, int y, int clicks = 1)
    {
        return new MouseEventArgs(button, clicks, x, y, 0);
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    public static Bitmap Draw(Control control)
    {
        var bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
        return bitmap;
    }

    /// <summary>
    /// Runs act on the first visible form of type T that is not open yet, once a modal loop shows it.
    /// </summary>
    public static void WhenShown<T>(Action<T> act) where T : Form
    {
        var before = Application.OpenForms.OfType<T>().ToList();
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !before.Contains(f));
            if (form != null)
            {
                timer.Stop();
                act(form);
            }
        };
        timer.Start();
    }

    /// <summary>
    /// Stop editor geometry once it is sized: the bar runs from 30 px (MaxValue) to Height - 30 px
    /// (MinValue).
    /// </summary>
    public static int StopY(telmeren.Drawing.ColorScaleControl2 c, telmeren.Drawing.ColorScale s, double value)
    {
        return (int)Math.Round(30 + (s.MaxValue - value) / (s.MaxValue - s.MinValue) * (c.Height - 60));
    }
}
