/*
 * Checks that a form set up with RealPosition reopens where it was closed. PlacedForm wires a
 * RealPosition into its own components container, so the component is disposed along with the
 * form. The test closes one form at chosen bounds, then shows two fresh instances: with
 * restoreSize on, both location and size come back; with it off, only the location does. The
 * per-user registry key named after the form's type is cleared before and after the test, so the
 * first form starts with nothing saved and later runs start clean.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.Forms;
using Microsoft.Win32;
using Xunit;

namespace C2Extenders.Tests
{
    public class RealPositionTests
    {
        // Set up as frmNews and frmNewsList set themselves up.
        private class PlacedForm : Form
        {
            private readonly IContainer components = new Container();

            public PlacedForm(bool restoreSize)
            {
                var realPosition1 = new RealPosition(this.components);
                this.ClientSize = new Size(300, 200);
                realPosition1.SetRestoreLocation(this, restoreSize);
                // StartPosition is CenterScreen, yet the assertions below expect the saved
                // location on the second and third forms, not a centred one.
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        [Fact]
        public void AFormReopensWhereItWasClosed()
        {
            string keyName = @"Software\RealPosition\" + typeof(PlacedForm).FullName;
            Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
            try
            {
                Size designed;
                using (var form = new PlacedForm(true))
                {
                    form.Show();
                    // The shown size before the move is kept; the third form, with restoreSize
                    // off, is expected to come back at this size.
                    designed = form.Size;
                    form.Bounds = new Rectangle(123, 145, 420, 310);
                    // Lets pending window messages from the bounds change run before Close, so the
                    // form is closed at the new bounds.
                    Application.DoEvents();
                    form.Close();
                }
                using (var form = new PlacedForm(true))
                {
                    form.Show();
                    Assert.Equal(new Rectangle(123, 145, 420, 310), form.Bounds);
                    form.Close();
                }
                using (var form = new PlacedForm(false))
                {
                    form.Show();
                    // The location 123,145 comes back, but the size is the one captured before the
                    // move, not 420x310.
                    Assert.Equal(new Rectangle(new Point(123, 145), designed), form.Bounds);
                    form.Close();
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
            }
        }
    }
}
