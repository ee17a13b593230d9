using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using wattsan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wattsan.Tests
{
    // Opens the meter as Program does and reaches its private members by name.
    static class Meter
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        public static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(wattsan_form).Assembly.GetType("wattsan.Parameter").GetProperty("Default").GetValue(null, null); }
        }

        // A new meter, with default settings unless told otherwise, shown so that its Load runs;
        // the download timer is stopped so that nothing is fetched unless a test ticks it.
        public static wattsan_form Open(bool defaults = true)
        {
            if (defaults)
                Settings.Reset();
            var f = new wattsan_form();
            // Mono's NotifyIcon does not join the form's components, and a form disposed without
            // closing skips the FormClosed that disposes it; left to its finalizer, a balloon it
            // showed fails once X has closed.
            f.Disposed += (s, e) => Get<NotifyIcon>(f, "notifyIcon1").Dispose();
            f.Show();
            Get<System.Windows.Forms.Timer>(f, "timer1").Enabled = false;
            Application.DoEvents();
            return f;
        }

        public static object Call(object o, string name, params object[] args)
        {
            try { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        public static string Text(object f, string label)
        {
            return Get<Label>(f, label).Text;
        }

        // What the meter shows for the last reading: area, ratio, usage/capacity with unit and time.
        public static string Shown(wattsan_form f)
        {
            Call(f, "UpdateData", true);
            return Get<NotifyIcon>(f, "notifyIcon1").Text;
        }

        public static bool Parse(wattsan_form f, string parser, string csv)
        {
            return (bool)Call(f, parser, csv);
        }

        // One download step of the refresh timer, with the version check already done today.
        public static void Tick(wattsan_form f)
        {
            if (f.iVersionCheckDate == 0)
                f.iVersionCheckDate = DateTime.Now.Day;
            Call(f, "timer1_Tick", f, EventArgs.Empty);
        }

        // Runs act on the first shown form of that type once a modal loop is pumping messages;
        // when none shows within ten seconds, closes every open form instead so that the test ends.
        public static void WhenShown(Type type, Action<Form> act)
        {
            var t = new System.Windows.Forms.Timer { Interval = 100 };
            DateTime deadline = DateTime.Now.AddSeconds(10);
            t.Tick += (s, e) =>
            {
                if (DateTime.Now > deadline)
                {
                    t.Stop();
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                        form.Close();
                    return;
                }
                foreach (Form form in Application.OpenForms)
                    if (form.GetType() == type && form.Visible)
                    {
                        t.Stop();
                        t.Dispose();
                        act(form);
                        return;
                    }
            };
            t.Start();
        }

        // Clicks a dialog's button by its field name.
        public static void Click(Form dialog, string button)
        {
            Get<Button>(dialog, button).PerformClick();
        }
    }

    // Every web request of the meter goes through this proxy on 127.0.0.1, which answers with
    // the files put under each full URL and 404 for any other.
    sealed class Proxy : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly System.Collections.Generic.Dictionary<string, byte[]> files = new System.Collections.Generic.Dictionary<string, byte[]>();

        public Proxy()
        {
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Put(string url, string text)
        {
            lock (files) files[url] = Meter.Sjis.GetBytes(text);
        }

        void Serve()
        {
            try
            {
                while (true)
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        string url = reader.ReadLine().Split(' ')[1];
                        while (reader.ReadLine() != "") { }
                        byte[] body;
                        lock (files) files.TryGetValue(url, out body);
                        string head = body == null ? "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n"
                            : "HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n";
                        byte[] h = Encoding.ASCII.GetBytes(head);
                        stream.Write(h, 0, h.Length);
                        if (body != null) stream.Write(body, 0, body.Length);
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { } // stopped before the first accept
        }

        public void Dispose()
        {
            listener.Stop();
            WebRequest.DefaultWebProxy = null;
        }
    }
}
