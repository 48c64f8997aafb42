using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalviZaService.Tests
{
    [CollectionDefinition("installer")]
    public class InstallerCollection : ICollectionFixture<StubServer>
    {
    }

    /// <summary>
    /// Serves stubs/server.py's folder on the port of DALVIZA_DOMAIN (test.runsettings), and makes a
    /// working folder laid out as stubs/run.sh does the current directory.
    /// </summary>
    public class StubServer : IDisposable
    {
        public static readonly string Repo = FindRepo();
        public readonly string Root = NewFolder();
        public readonly string WorkDir = NewFolder();
        private Process server;

        public StubServer()
        {
            string tool = Path.Combine(WorkDir, "Microsoft.NET", "Framework64", "v4.0.30319");
            Directory.CreateDirectory(tool);
            File.WriteAllText(Path.Combine(WorkDir, "Microsoft.NET\\Framework64\\v4.0.30319\\RegAsm.exe"), "");
            File.WriteAllText(Path.Combine(tool, "RegAsm.exe"), "#!/bin/sh\nexec mono \"" + Path.Combine(Repo, "stubs", "bin", "RegAsm.exe") + "\" \"$@\"\n");
            Process.Start("chmod", "+x \"" + Path.Combine(tool, "RegAsm.exe") + "\"").WaitForExit();
            Environment.CurrentDirectory = WorkDir;
            Start();
        }

        public void Start()
        {
            int port = new Uri(Environment.GetEnvironmentVariable("DALVIZA_DOMAIN")).Port;
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Repo, "stubs", "server.py") + "\" " + port + " \"" + Root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            Assert.StartsWith("serving", server.StandardOutput.ReadLine());
        }

        public string Pack => Path.Combine(Root, "Release", "rennerio", "rennerio_Release.zip");

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string FindRepo()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "stubs", "server.py")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return folder;
        }

        public void Stop()
        {
            server.Kill();
            server.WaitForExit();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    /// <summary>
    /// Runs test bodies against a shown main window, all on one UI thread, as Program does: mono's
    /// WinForms posts to the first UI thread it saw.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> work = StartUiThread();
        private static Thread thread;

        private static BlockingCollection<Action> StartUiThread()
        {
            BlockingCollection<Action> queue = new BlockingCollection<Action>();
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in queue.GetConsumingEnumerable()) action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        public static void Run(Action<FrmMain> body)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    using (FrmMain form = new FrmMain())
                    {
                        form.Show();
                        body(form);
                    }
                }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            Stopwatch watch = Stopwatch.StartNew();
            while (!done.Wait(1000))
            {
                Assert.True(thread.IsAlive, "the UI thread has ended: the tests need an X display (DISPLAY)");
                Assert.True(watch.Elapsed.TotalMinutes < 3, "the UI thread is stuck");
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps messages until the window shows a screen of type T.</summary>
        public static T WaitFor<T>(FrmMain form, int seconds = 90) where T : Control
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!(form.Controls[0] is T))
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "on " + form.Controls[0].GetType().Name + ": " + Text(form, "txtError"));
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return (T)form.Controls[0];
        }

        public static Control Find(Control owner, string name)
        {
            Control[] found = owner.Controls.Find(name, true);
            return found.Length == 0 ? null : found[0];
        }

        public static string Text(Control owner, string name)
        {
            Control control = Find(owner, name);
            return control == null ? null : control.Text;
        }
    }

    /// <summary>
    /// Reads back what Shortcut writes of a shell link: the Unicode target of the LinkInfo, then
    /// description, working folder and arguments from the string data.
    /// </summary>
    public static class LinkReader
    {
        public static string[] Read(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            Assert.Equal(0x4C, BitConverter.ToInt32(bytes, 0));
            Assert.Equal(new Guid("00021401-0000-0000-C000-000000000046"), new Guid(bytes.Skip(4).Take(16).ToArray()));
            uint flags = BitConverter.ToUInt32(bytes, 20);
            Assert.Equal(0x82u, flags & 0x83u);

            int linkInfo = 0x4C;
            int start = linkInfo + BitConverter.ToInt32(bytes, linkInfo + 28);
            int end = start;
            while (bytes[end] != 0 || bytes[end + 1] != 0) end += 2;
            string[] result = { Encoding.Unicode.GetString(bytes, start, end - start), null, null, null };

            int position = linkInfo + BitConverter.ToInt32(bytes, linkInfo);
            uint[] stringFlags = { 0x04, 0x10, 0x20 };
            for (int i = 0; i < stringFlags.Length; i++)
            {
                if ((flags & stringFlags[i]) == 0) continue;
                int count = BitConverter.ToUInt16(bytes, position);
                result[i + 1] = Encoding.Unicode.GetString(bytes, position + 2, count * 2);
                position += 2 + count * 2;
            }
            Assert.Equal(bytes.Length - 4, position);
            return result;
        }
    }
}
