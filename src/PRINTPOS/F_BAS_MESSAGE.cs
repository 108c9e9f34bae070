/*
 * Shows a fixed-size, centred dialog whose message fills the space above a full-width OK button;
 * the button's DialogResult closes the dialog when it is shown modally, and Enter presses the
 * button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRINTPOS
{
    /// <summary>
    /// Modal message box with a title, a message and an OK button.
    /// </summary>
    public class F_BAS_MESSAGE : Form
    {
        public F_BAS_MESSAGE(string title, string message)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 140);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 36 };
            Label label = new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            // Docking lays out the last-added control first, so the button takes the bottom strip
            // before the label fills the rest.
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
