/*
 * Pins the rules under the parsers and the refresh: ratio rounding, trend state, unit, rejection
 * and clearing of bad files, the Kyushu fallback to yesterday, user sources given as URLs, and the
 * refresh interval. Like JobTests, it opens a fresh form per test, calls private members by name
 * and answers web requests from a local Proxy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using wattsan;
using Xunit;

namespace wattsan.Tests
{
    // The rules that the feeds, the refresh and the user source rest on.
    public class RuleTests
    {
        [Theory]
        [InlineData(4000, 66.7)]
        [InlineData(0, 0.0)]
        public void Ratio_RoundsToOneDecimalAndIsZeroWithoutCapacity(double capacity, double ratio)
        {
            using (var f = Meter.Open())
            {
                // 2667/4000 is 66.675, rounded to 66.7; with no capacity the ratio is 0 rather
                // than the result of dividing by zero.
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(capacity, "万kW", "13:35,2667"));
                Assert.Equal(ratio, f.gdPowerRatio);
            }
        }

        /// <summary>
        /// Against a current 4321: a previous 4000 gives state 3 and a red ↑, 4500 gives 2 and a
        /// green ↓, 4300 is close enough for state 1 with no arrow, and no previous row gives state
        /// 0.
        /// </summary>
        [Theory]
        [InlineData("GetXMLNodeString", "13:30,4000", 3, "↑")]
        [InlineData("GetXMLNodeString", "13:30,4500", 2, "↓")]
        [InlineData("GetXMLNodeString", "13:30,4300", 1, "")]
        [InlineData("GetXMLNodeString", null, 0, "")]
        [InlineData("GetXMLNodeString_Chuden", "12:00,4500", 1, "")]
        public void TrendArrow_ComparesWithThePreviousReading(string parser, string previous, int state, string arrow)
        {
            using (var f = Meter.Open())
            {
                // For Chubu the previous reading is hour 12, set to 4500, and the current one is
                // 4321 at 13:00; this fall of 179 still gives state 1 and no arrow.
                if (parser == "GetXMLNodeString_Chuden")
                {
                    string[] hours = Feed.Hours(13);
                    hours[12] = previous;
                    hours[13] = "13:00,4321";
                    Meter.Parse(f, parser, Feed.Daily(5000, hours));
                }
                else if (previous == null)
                    Meter.Parse(f, parser, Feed.Tokyo(5000, "万kW", "13:35,4321"));
                else
                    Meter.Parse(f, parser, Feed.Tokyo(5000, "万kW", previous, "13:35,4321"));
                Meter.Shown(f);
                Assert.Equal(state, f.giFluctuationState);
                Assert.Equal(arrow, Meter.Text(f, "lbl_allow"));
                if (arrow != "")
                    Assert.Equal(arrow == "↑" ? Color.Red : Color.Green, Meter.Get<Label>(f, "lbl_allow").ForeColor);
            }
        }

        [Theory]
        [InlineData("万kW")]
        [InlineData("kW")]
        [InlineData("万KW")]
        public void Unit_IsReadFromTheBlockHeader(string unit)
        {
            using (var f = Meter.Open())
            {
                // The unit is kept as written, including case and 万, with no normalising.
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, unit, "13:35,4321"));
                Assert.Equal(unit, f.PowerData.sUnit);
            }
        }

        [Fact]
        public void Chubu_RejectsAFileWhoseFirstHourHoldsNoUsage()
        {
            using (var f = Meter.Open())
            {
                // The first, good parse sets capacity 5000 and ratio 73.0; the second, with an
                // empty 0:00 row, returns false and must leave both untouched.
                Meter.Parse(f, "GetXMLNodeString_Chuden", Feed.Daily(5000, Feed.Hours(13)));
                string[] hours = Feed.Hours(13);
                hours[0] = "0:00,";
                Assert.False(Meter.Parse(f, "GetXMLNodeString_Chuden", Feed.Daily(4000, hours)));
                Assert.Equal(5000, f.PowerData.dCapacity);
                Assert.Equal(73.0, f.gdPowerRatio);
                Assert.True(f.PowerData24[13].bValid);
            }
        }

        [Fact]
        public void RowWithoutUsage_MarksItsSlotInvalid()
        {
            using (var f = Meter.Open())
            {
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "13:35,4321", "13:40,4330"));
                // Reparsing clears slot 164, the 13:40 slot that the first parse filled, so no
                // slot keeps a stale value.
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "13:35,4321", "13:40,"));
                Assert.False(f.PowerData5m[13 * 12 + 8].bValid);
                Assert.Equal(0, f.PowerData5m[13 * 12 + 8].dUsage);
            }
        }

        [Fact]
        public void FileWithNoData_ClearsTheFigures()
        {
            using (var f = Meter.Open())
            {
                Meter.Parse(f, "GetXMLNodeString", Feed.Tokyo(5000, "万kW", "13:35,4321"));
                // Unlike the rejected Chubu file, a file with no rows at all zeroes usage,
                // capacity, ratio and hour.
                Assert.False(Meter.Parse(f, "GetXMLNodeString", "<html>not found</html>\r\n"));
                Assert.Equal(new double[] { 0, 0, 0 }, new[] { f.PowerData.dUsage, f.PowerData.dCapacity, f.gdPowerRatio });
                Assert.Equal(0, f.PowerData.iHour);
            }
        }

        [Fact]
        public void Kyushu_TriesYesterdaysFileWhenTodaysIsMissing()
        {
            using (var proxy = new Proxy())
            using (var f = Meter.Open())
            {
                DateTime yesterday = DateTime.Now.AddDays(-1);
                // Only yesterday's file is put, so today's URL gets a 404 from the proxy, and the
                // tick must still succeed through the fallback.
                proxy.Put(wattsan_form.gsRequestUrl_Kyushu + yesterday.ToString("yyyyMMdd") + ".csv",
                    Feed.Daily(1600, "13:35,1447"));
                f.giEpcoType = 5;
                Meter.Tick(f);
                Assert.True(f.gbUpdate);
                Assert.Equal("九州電力", f.PowerData.sArea);
                Assert.Equal(90.4, f.gdPowerRatio);
            }
        }

        [Fact]
        public void UserSource_IsFetchedAsAUrlWhenItIsNoFile()
        {
            using (var proxy = new Proxy())
            using (var f = Meter.Open())
            {
                // The entry is not an existing file, so it is requested as a URL, which the proxy
                // answers.
                proxy.Put("http://feed.example/own.csv", Feed.Tokyo(5000, "万kW", "13:35,4321"));
                f.giEpcoType = 6;
                f.gsRequestUrl_User = "http://feed.example/own.csv";
                Meter.Tick(f);
                Assert.True(f.gbUpdate);
                Assert.Equal(4321, f.PowerData.dUsage);
            }
        }

        [Fact]
        public void UserSource_EmptyEntryChangesNothing()
        {
            using (var f = Meter.Open())
            {
                f.gsRequestUrl_User = "/tmp/own.csv";
                f.gbDLreq = false;
                Meter.WhenShown(typeof(UserSpec), d =>
                {
                    // An empty entry confirmed with OK must keep type 1 from the reset, the
                    // previous path and no download request.
                    Meter.Get<TextBox>(d, "textBox1").Text = "";
                    Meter.Click(d, "button_OK");
                });
                Meter.Call(f, "ToolStripMenuItem_User_Click", f, EventArgs.Empty);
                Assert.Equal(1, f.giEpcoType);
                Assert.Equal("/tmp/own.csv", f.gsRequestUrl_User);
                Assert.False(f.gbDLreq);
            }
        }

        [Theory]
        [InlineData(1, 6, true)]
        [InlineData(4, 6, false)]
        [InlineData(4, 11, true)]
        public void Refresh_IsDueAfterFiveMinutesOrTenForChubu(int type, int minutesAgo, bool due)
        {
            // The proxy keeps any fetch local, and a moved gDTprev shows that a fetch was due: 6
            // minutes ago is due for Tokyo but not for Chubu, which needs the 11-minute case.
            using (new Proxy())
            using (var f = Meter.Open())
            {
                f.giEpcoType = type;
                f.gbDLreq = false;
                DateTime before = DateTime.Now.AddMinutes(-minutesAgo);
                f.gDTprev = before;
                Meter.Tick(f);
                Assert.Equal(due, f.gDTprev != before);
            }
        }
    }
}
