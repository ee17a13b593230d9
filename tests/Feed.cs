using System.Linq;

namespace wattsan.Tests
{
    // Feed texts in the layouts the parsers read, for 2026/12/14.
    static class Feed
    {
        public static string Head(double capacity, string unit)
        {
            return "2026/12/14 13:40 UPDATE\r\n"
                + "ピーク時供給力(" + unit + "),時間帯,供給力情報更新日,供給力情報更新時刻\r\n"
                + capacity + ",17:00～18:00,12/14,8:30\r\n"
                + "予想最大電力(" + unit + "),時間帯,予想最大電力情報更新日,予想最大電力情報更新時刻\r\n"
                + "4500,16:00～17:00,12/14,8:30\r\n";
        }

        // A DATE block; each row is "H:MM,usage" and gets the day in front and a previous-day
        // value behind.
        public static string Block(string title, string unit, params string[] rows)
        {
            return "DATE,TIME," + title + "(" + unit + "),前日実績(" + unit + ")\r\n"
                + string.Concat(rows.Select(r => "2026/12/14," + r + ",3000\r\n"));
        }

        // 24 hourly rows, with usage up to lastHour and none after it.
        public static string[] Hours(int lastHour)
        {
            return Enumerable.Range(0, 24).Select(h => h + ":00," + (h <= lastHour ? 3000 + h * 50 : 0)).ToArray();
        }

        // Chubu and Kyushu: capacity, forecast peak and one block of rows, in 万kW.
        public static string Daily(double capacity, params string[] rows)
        {
            return Head(capacity, "万kW") + Block("当日実績", "万kW", rows);
        }

        // Tokyo and Tohoku: capacity, forecast peak, hourly block, then the 5-minute block.
        public static string Tokyo(double capacity, string unit, params string[] fiveMinuteRows)
        {
            return Head(capacity, unit) + Block("当日実績", unit, Hours(13)) + Block("当日実績(５分間隔値)", unit, fiveMinuteRows);
        }
    }
}
