/*
 * Drives the meter form through its private handlers and parsers, one test per job, and checks
 * what the tray text, labels, data slots and saved settings end up holding. Feed texts are built
 * by Feed for 2026/12/14, and web requests are answered by a local Proxy. Dialogs are answered by
 * Meter.WhenShown timers, which must be armed before the call that opens them modally. Each test
 * opens its own form, mostly with reset settings, so the tests rely on running one at a time.
 */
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
        /// <summary>
        /// The callback is armed before the entry point is invoked, because that call blocks in the
        /// message loop until the callback closes the form; every value is captured inside it while
        /// the form still exists.
        /// </summary>
        [Fact]
        public void Start_PutsTheMeterAtTheBottomRightWithNoData()
        {
            Meter.Settings.Reset();
            Rectangle area = Rectangle.Empty, shown = Rectangle.Empty;
            string text = null;
            bool tray = false;
            Meter.WhenShown(typeof(wattsan_form), f =>
            {
                area = Screen.GetWorkingArea(f);
                shown = new Rectangle(f.Location, f.ClientRectangle.Size);
                f.Refresh();
                text = Meter.Text(f, "lbl_Watts");
                tray = Meter.Get<NotifyIcon>(f, "notifyIcon1").Visible;
                f.Close();
            });
            typeof(wattsan_form).Assembly.EntryPoint.Invoke(null, null);
            // The expected spot is the working area's bottom right corner, raised by 32 pixels:
            // with an 800x600 working area and a 200x50 client area, Location must be (600, 518).
            Assert.Equal(new Point(area.Width - shown.Width, area.Height - shown.Height - 32), shown.Location);
            Assert.Equal("データ未取得", text);
            Assert.True(tray);
        }

        [Fact]
        public void TokyoFeed_ShowsUsageCapacityRatioTrendAndTime()
        {
            using (var f = Meter.Open())
            {
                // 4321/5000 is 86.42 percent, shown as 86.4 with thousands separators; the time
                // comes from 13:35, the last row with usage, since the 13:40 row is empty.
                Assert.True(Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "13:30,4000", "13:35,4321", "13:40,")));
                Assert.Equal("東京電力 86.4% 4,321/5,000万kW  14日13:35 - Wattsan", Meter.Shown(f));
                // The arrow points up because the previous five-minute reading, 4000, is below
                // 4321.
                Assert.Equal("↑", Meter.Text(f, "lbl_allow"));
                Assert.True(f.PowerData24[13].bValid);
                Assert.False(f.PowerData24[14].bValid);
                // Five-minute slots are numbered hour*12 + minute/5, so 13:35 is slot 163 and the
                // empty 13:40 row leaves slot 164 invalid.
                Assert.True(f.PowerData5m[13 * 12 + 7].bValid);
                Assert.False(f.PowerData5m[13 * 12 + 8].bValid);
                // Peak hours and forecast peak come from the Head lines: the range 17:00～18:00
                // gives 17 and 18, and the forecast row gives 4500.
                Assert.Equal(new[] { 17, 18 }, new[] { f.PowerData.iCapHour1, f.PowerData.iCapHour2 });
                Assert.Equal(4500, f.PowerData.dPeekUsage);
            }
        }

        [Fact]
        public void KansaiFeed_ReadsTheThreeMinuteBlock()
        {
            using (var f = Meter.Open())
            {
                // Kansai is type 2 here, next to 1 for Tokyo after a reset, 3 Tohoku, 4 Chubu, 5
                // Kyushu and 6 for the user's own source.
                f.giEpcoType = 2;
                string csv = Feed.Daily(2800, Feed.Hours(13))
                    + Feed.Block("当日実績(瞬間値)", "万kW", "13:33,2400", "13:36,2414", "13:39,");
                Assert.True(Meter.Parse(f, "GetXMLNodeString_kanden", csv));
                Assert.Equal("関西電力 86.2% 2,414/2,800万kW  14日13:36 - Wattsan", Meter.Shown(f));
                // Kansai rows are three minutes apart, twenty slots an hour: 13:36 is slot 13*20 +
                // 36/3 = 272, and 2414/2800 rounds to 86.2 percent.
                Assert.True(f.PowerData5m[13 * 20 + 12].bValid);
                Assert.False(f.PowerData5m[13 * 20 + 13].bValid);
            }
        }

        [Fact]
        public void TohokuFeed_ReadsTokyosLayout()
        {
            using (var f = Meter.Open())
            {
                f.giEpcoType = 3;
                // Tohoku reads the same two-block layout as Tokyo; 1306/1450 is 90.07, shown as
                // 90.1.
                Assert.True(Meter.Parse(f, "GetXMLNodeString_tohoku", Feed.Tokyo(1450, "万kW", "13:35,1306")));
                Assert.Equal("東北電力 90.1% 1,306/1,450万kW  14日13:35 - Wattsan", Meter.Shown(f));
                Assert.True(f.PowerData5m[13 * 12 + 7].bValid);
            }
        }

        [Fact]
        public void ChubuFeed_ShowsTheLastHour()
        {
            using (var f = Meter.Open())
            {
                f.giEpcoType = 4;
                Assert.True(Meter.Parse(f, "GetXMLNodeString_Chuden", Feed.Daily(5000, Feed.Hours(13))));
                // Chubu has only hourly rows, so the time shows as an hour; Feed.Hours(13) puts
                // 3000 + 13*50 = 3650 at 13:00, and 3650/5000 is 73.0 percent.
                Assert.Equal("中部電力 73.0% 3,650/5,000万kW  14日13時 - Wattsan", Meter.Shown(f));
                Assert.Equal(73.0, f.PowerData24[13].dRatio);
                Assert.False(f.PowerData24[14].bValid);
            }
        }

        [Fact]
        public void KyushuFeed_ReadsFiveMinuteRowsAfterItsDateLine()
        {
            using (var f = Meter.Open())
            {
                f.giEpcoType = 5;
                // Kyushu's single block holds five-minute rows; 1447/1600 is 90.44, shown as 90.4,
                // and the trailing 3000 that Block appends to each row lands in dYesterday.
                Assert.True(Meter.Parse(f, "GetXMLNodeString_Kyushu", Feed.Daily(1600, "13:30,1400", "13:35,1447", "13:40,")));
                Assert.Equal("九州電力 90.4% 1,447/1,600万kW  14日13:35 - Wattsan", Meter.Shown(f));
                Assert.True(f.PowerData5m[13 * 12 + 7].bValid);
                Assert.False(f.PowerData5m[13 * 12 + 8].bValid);
                Assert.Equal(3000, f.PowerData5m[13 * 12 + 7].dYesterday);
            }
        }

        [Fact]
        public void UserSource_IsReadFromTheFileEnteredInTheDialog()
        {
            string path = Path.GetTempFileName();
            // The feed is written in Shift_JIS, the encoding the tests use for every feed file and
            // proxy body.
            File.WriteAllText(path, Feed.Tokyo(5000, "万kW", "13:35,4321"), Meter.Sjis);
            using (var f = Meter.Open())
            {
                // The dialog is modal, so the answer is queued before the menu handler opens it;
                // the handler returns only after OK has closed the dialog.
                Meter.WhenShown(typeof(UserSpec), d =>
                {
                    Meter.Get<TextBox>(d, "textBox1").Text = path;
                    Meter.Click(d, "button_OK");
                });
                Meter.Call(f, "ToolStripMenuItem_User_Click", f, EventArgs.Empty);
                // OK with a path switches the meter to the user source, type 6; the tick then
                // reads the file, and the tray text shows what was parsed from it.
                Assert.Equal(6, f.giEpcoType);
                Meter.Tick(f);
                Assert.Equal("東京電力 86.4% 4,321/5,000万kW  14日13:35 - Wattsan", Meter.Get<NotifyIcon>(f, "notifyIcon1").Text);
            }
            File.Delete(path);
        }

        [Fact]
        public void ManualRefresh_ReadsTheSourceAgainAtOnce()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Feed.Tokyo(5000, "万kW", "13:35,4321"), Meter.Sjis);
            using (var f = Meter.Open())
            {
                f.giEpcoType = 6;
                f.gsRequestUrl_User = path;
                Meter.Tick(f);
                File.WriteAllText(path, Feed.Tokyo(5000, "万kW", "13:40,4500"), Meter.Sjis);
                // This tick comes right after the first one, so no fetch is due yet and the
                // changed file is not read, as the unchanged 4321 shows.
                Meter.Tick(f);
                Assert.Equal(4321, f.PowerData.dUsage);
                // The manual refresh makes the very next tick read the file again, picking up
                // 4500.
                Meter.Call(f, "ToolStripMenuItem_ManualLoad_Click", f, EventArgs.Empty);
                Meter.Tick(f);
                Assert.Equal(4500, f.PowerData.dUsage);
                // A page with no rows, such as a maintenance notice, keeps the last good figures.
                File.WriteAllText(path, "<html>maintenance</html>\r\n", Meter.Sjis);
                Meter.Call(f, "ToolStripMenuItem_ManualLoad_Click", f, EventArgs.Empty);
                Meter.Tick(f);
                // The last good figures are 4500/5000, which is 90.0 percent at 13:40.
                Assert.Equal("東京電力 90.0% 4,500/5,000万kW  14日13:40 - Wattsan", Meter.Get<NotifyIcon>(f, "notifyIcon1").Text);
            }
            File.Delete(path);
        }

        [Fact]
        public void Alert_FlashesTheTrayIconFromTheAlertLevelUntilBelowItOrClicked()
        {
            using (var f = Meter.Open())
            {
                var flash = Meter.Get<System.Windows.Forms.Timer>(f, "timer2");
                var tray = Meter.Get<NotifyIcon>(f, "notifyIcon1");
                // 4320/5000 is exactly 86.4 percent, so an alert level of 86.4 is reached and the
                // flash timer starts.
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "13:35,4320"));
                f.ciAlertLevel1 = 86.4;
                Meter.Shown(f);
                Assert.True(flash.Enabled);
                // Each timer2 tick swaps the tray icon between gIcon1 and gIcon2, which differ at
                // their centre pixel.
                Meter.Call(f, "timer2_Tick", f, EventArgs.Empty);
                Assert.Same(f.gIcon2, tray.Icon);
                Assert.NotEqual(f.gIcon1.ToBitmap().GetPixel(8, 8), f.gIcon2.ToBitmap().GetPixel(8, 8));
                Meter.Call(f, "timer2_Tick", f, EventArgs.Empty);
                Assert.Same(f.gIcon1, tray.Icon);

                // Clicking the balloon stops the flashing only until the next update, which starts
                // it again while the ratio is still at or above the level.
                Meter.Call(f, "notifyIcon1_BalloonTipClicked", tray, EventArgs.Empty);
                Assert.False(flash.Enabled);
                Meter.Shown(f);
                Assert.True(flash.Enabled);

                // A level of 86.5 is above the 86.4 reading, so the update stops the flash and
                // leaves the tray on gIcon1.
                f.ciAlertLevel1 = 86.5;
                Meter.Shown(f);
                Assert.False(flash.Enabled);
                Assert.Same(f.gIcon1, tray.Icon);
            }
        }

        [Fact]
        public void AlertLevelDialog_SetsTheLevelOnOk()
        {
            using (var f = Meter.Open())
            {
                Meter.WhenShown(typeof(ParaSettings), d =>
                {
                    // The spinner value becomes the alert level only through OK.
                    Meter.Get<NumericUpDown>(d, "numericUpDown1").Value = 90;
                    Meter.Click(d, "button_OK");
                });
                Meter.Call(f, "ToolStripMenuItem_WarmLevel_Click", f, EventArgs.Empty);
                Assert.Equal(90.0, f.ciAlertLevel1);
            }
        }

        [Theory]
        [InlineData(1, typeof(Graph1))]
        [InlineData(4, typeof(Graph))]
        [InlineData(5, typeof(Graph2))]
        public void Graph_PaintsTheDayAndClosesOnAClick(int type, Type graph)
        {
            using (var f = Meter.Open())
            {
                // The type picks the graph form: 1 (Tokyo, five-minute rows) opens Graph1, 4
                // (Chubu, hourly rows) opens Graph, and 5 (Kyushu) opens Graph2; each is first fed
                // rows so that there are bars to draw.
                f.giEpcoType = type;
                if (type == 1)
                    Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "0:00,3000", "0:05,3010"));
                else if (type == 4)
                    Meter.Parse(f, "GetXMLNodeString_Chuden", Feed.Daily(5000, Feed.Hours(13)));
                else
                    Meter.Parse(f, "GetXMLNodeString_Kyushu", Feed.Daily(1600, "0:00,1400", "0:05,1410"));
                f.Location = new Point(500, 400);
                int green = 0; // bars in the plot, below the legend
                Form shown = null;
                Meter.WhenShown(graph, g =>
                {
                    shown = g;
                    g.Refresh();
                    using (var bmp = new Bitmap(g.Width, g.Height))
                    {
                        // CopyFromScreen reads what is actually on screen at the graph's location,
                        // so the count depends on the graph being visible and not covered.
                        using (var screen = Graphics.FromImage(bmp))
                            screen.CopyFromScreen(g.Location, Point.Empty, g.Size);
                        for (int x = 0; x < bmp.Width; x++)
                            for (int y = 24; y < bmp.Height; y++)
                                if (bmp.GetPixel(x, y).ToArgb() == Color.LightGreen.ToArgb())
                                    green++;
                    }
                    // A left click on the graph is expected to close it; that lets the menu
                    // handler return and makes Visible read false afterwards.
                    Meter.Call(g, "Graph_MouseDown", g, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                });
                Meter.Call(f, "ToolStripMenuItem_Graph_Click", f, EventArgs.Empty);
                Assert.NotNull(shown);
                Assert.False(shown.Visible);
                Assert.True(green > 0);
            }
        }

        [Fact]
        public void AlwaysOnTopAndTransparency_ToggleFromTheMenu()
        {
            using (var f = Meter.Open())
            {
                // Each menu item toggles: one click turns on TopMost and a White transparency key,
                // and a second click restores false and AliceBlue.
                Meter.Call(f, "ToolStripMenuItem_AlwaysOnTop_Click", f, EventArgs.Empty);
                Meter.Call(f, "ToolStripMenuItem_Transparent_Click", f, EventArgs.Empty);
                Assert.True(f.TopMost);
                Assert.Equal(Color.White, f.TransparencyKey);
                Meter.Call(f, "ToolStripMenuItem_AlwaysOnTop_Click", f, EventArgs.Empty);
                Meter.Call(f, "ToolStripMenuItem_Transparent_Click", f, EventArgs.Empty);
                Assert.False(f.TopMost);
                Assert.Equal(Color.AliceBlue, f.TransparencyKey);
            }
        }

        [Fact]
        public void HiddenMeter_ComesBackOnALeftClickOnTheTrayIcon()
        {
            using (var f = Meter.Open())
            {
                // Hiding the meter also relabels the menu item to offer showing it again, and a
                // left mouse-up on the tray icon reverses both.
                var item = Meter.Get<ToolStripMenuItem>(f, "ToolStripMenuItem_Show");
                Meter.Call(f, "ToolStripMenuItem_Show_Click", f, EventArgs.Empty);
                Assert.False(f.Visible);
                Assert.Equal("メーター表示", item.Text);
                Meter.Call(f, "notifyIcon1_MouseUp", f, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(f.Visible);
                Assert.Equal("メーター非表示", item.Text);
            }
        }

        [Fact]
        public void Drag_MovesTheMeterWithTheLeftButton()
        {
            using (var f = Meter.Open())
            {
                Point at = f.Location;
                // Pressing at (10,10) and moving to (30,25) shifts the form by the difference,
                // (20,15).
                Meter.Call(f, "wattsan_form_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Meter.Call(f, "wattsan_form_MouseMove", f, new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
                Meter.Call(f, "wattsan_form_MouseUp", f, new MouseEventArgs(MouseButtons.Left, 1, 30, 25, 0));
                Assert.Equal(new Point(at.X + 20, at.Y + 15), f.Location);
            }
        }

        [Fact]
        public void Exit_SavesTheSettingsThatTheNextStartRestores()
        {
            // No using block here, because the exit handler disposes the form itself, as
            // IsDisposed then shows.
            var f = Meter.Open();
            f.Location = new Point(100, 120);
            Meter.Call(f, "ToolStripMenuItem_AlwaysOnTop_Click", f, EventArgs.Empty);
            Meter.Call(f, "ToolStripMenuItem_Transparent_Click", f, EventArgs.Empty);
            f.giEpcoType = 3;
            f.ciAlertLevel1 = 90;
            f.gsRequestUrl_User = "/tmp/own.csv";
            bool trayDisposed = false, trayDisposedOnClose = false;
            Meter.Get<NotifyIcon>(f, "notifyIcon1").Disposed += (s, e) => trayDisposed = true;
            // This flag copies trayDisposed at the moment FormClosed fires, so it shows that the
            // tray icon was disposed by closing, not only later by the Disposed handler that
            // Meter.Open adds.
            f.FormClosed += (s, e) => trayDisposedOnClose = trayDisposed;
            Meter.Call(f, "ToolStripMenuItem_exit_Click", f, EventArgs.Empty);
            Assert.True(f.IsDisposed);
            Assert.True(trayDisposedOnClose);
            // Open(false) skips Settings.Reset, so the new form loads what the exit saved.
            using (var g = Meter.Open(false))
            {
                Assert.Equal(new Point(100, 120), g.Location);
                Assert.True(g.TopMost);
                Assert.Equal(Color.White, g.TransparencyKey);
                Assert.Equal(3, g.giEpcoType);
                Assert.Equal(90.0, g.ciAlertLevel1);
                Assert.Equal("/tmp/own.csv", g.gsRequestUrl_User);
            }
        }

        [Theory]
        [InlineData("1.0.1.0", true)]
        [InlineData("0.9.9.9", false)]
        public void VersionCheck_ShowsTheBalloonOnlyForANewerVersion(string served, bool balloon)
        {
            using (var proxy = new Proxy())
            using (var f = Meter.Open())
            {
                proxy.Put(wattsan_form.gsVersionUrl, served + "\r\n");
                f.gbDLreq = true;
                Meter.Call(f, "timer1_Tick", f, EventArgs.Empty);
                // The check records today's day of the month, the value Meter.Tick presets so that
                // other tests skip the check.
                Assert.Equal(DateTime.Now.Day, f.iVersionCheckDate);
                Assert.Equal(balloon, Meter.Get<bool>(f, "gbBaloonNewVer"));
            }
        }

        [Fact]
        public void About_ShowsTheProductAndVersion()
        {
            using (var f = Meter.Open())
            {
                string text = null;
                Meter.WhenShown(typeof(AboutBox), d =>
                {
                    text = Meter.Text(d, "labelProductName") + " " + Meter.Text(d, "labelVersion");
                    Meter.Click(d, "okButton");
                });
                Meter.Call(f, "ToolStripMenuItem_About_Click", f, EventArgs.Empty);
                // Both parts come from assembly attributes, not from the designer code, which
                // leaves the labels without text.
                Assert.Equal("Wattsan バージョン 1.0.0.0", text);
            }
        }
    }
}
