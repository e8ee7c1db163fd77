/*
 * Extends the numeric spinner so its text can be blanked while Value stays set.
 */
using System.Windows.Forms;

namespace telmeren.Drawing
{
    public class NumericUpDown : System.Windows.Forms.NumericUpDown
    {
        private bool _showValue = true;

        public bool ShowValue
        {
            get { return _showValue; }
            set
            {
                _showValue = value;
                UpdateEditText();
            }
        }

        protected override void UpdateEditText()
        {
            if (_showValue)
            {
                base.UpdateEditText();
            }
            else
            {
                // Clears the second child control's text instead of formatting Value.
                base.Controls[1].Text = string.Empty;
            }

            base.Invalidate();
        }
    }
}
