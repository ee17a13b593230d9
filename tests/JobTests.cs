using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using wattsan;
using Xunit;

namespace wattsan.Tests
{
    // One test for each job of the meter, through the form as Program opens it.
    public class JobTests
    {
        [Fact]
        public void Start_PutsTheMeterAtTheBottomRightWithNoData()
        {
            Meter.Settings.Reset();
            Rectangle area = Rectangle.Empty, shown = Rectangle.Empty;
            string text = null;
            bool tray = false;
            Meter.WhenShown<wattsan_form>(f =>
            {
                area = Screen.GetWorkingArea(f);
                shown = new Rectangle(f.Location, f.ClientRectangle.Size);
                f.Refresh();
                text = Meter.Text(f, "lbl_Watts");
                tray = Meter.Get<NotifyIcon>(f, "notifyIcon1").Visible;
                f.Close();
            });
            typeof(wattsan_form).Assembly.EntryPoint.Invoke(null, null);
            Assert.Equal(new Point(area.Width - shown.Width, area.Height - shown.Height - 32), shown.Location);
            Assert.Equal("データ未取得", text);
            Assert.True(tray);
        }
    }
}
