using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

public class LoaderTests
{
    // The built Loader, copied alone into a new folder so that nothing it needs can be found as a file.
    private static string CopyLoader()
    {
        // The path climbs four folders from the test output to the Loader's Debug build.
        string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../PelriviaUtil/bin/Debug/net48/PelriviaUtil.exe"));
        string folder = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string loader = Path.Combine(folder, "PelriviaUtil.exe");
        File.Copy(built, loader);
        return loader;
    }

    private static Process Start(string file, string arguments)
    {
        var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
        return Process.Start(info);
    }

    [Fact]
    public void ExtractBootFilesWritesTheAssembliesBesideTheLoader()
    {
        string loader = CopyLoader();
        // The loader runs under mono, so the test needs mono on the path.
        using (Process process = Start("mono", "\"" + loader + "\" extract_boot_files"))
        {
            // Extraction must finish within 60 s and exit with code 0.
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(0, process.ExitCode);
        }
        foreach (string name in new[] { "Pelrivia.Hardware.Native.dll", "Pelrivia.Usb.Classes.dll", "Pelrivia.UsbCore.dll" })
        {
            // Each extracted assembly must exist beside the loader and hold at least one byte.
            Assert.True(new FileInfo(Path.Combine(Path.GetDirectoryName(loader), name)).Length > 0, name);
        }
    }

    [Fact]
    public void LoaderStartsThePackedEditorWithTheScript()
    {
        string loader = CopyLoader();
        string script = Path.Combine(Path.GetDirectoryName(loader), "blink.script");
        File.WriteAllText(script, "Identifier");
        using (Process process = Start("mono", "\"" + loader + "\" \"" + script + "\""))
        {
            try
            {
                bool shown = false;
                // Polls every 500 ms for up to 120 tries (about 60 s), and stops early if the
                // loader exits.
                for (int i = 0; i < 120 && !shown && !process.HasExited; i++)
                {
                    Thread.Sleep(500);
                    // xwininfo lists every window's title under the X root window; the editor's
                    // title should contain the script's file name.
                    using (Process windows = Start("xwininfo", "-root -tree"))
                    {
                        shown = windows.StandardOutput.ReadToEnd().Contains("blink.script");
                        windows.WaitForExit();
                    }
                }
                Assert.True(shown, "no window titled with the script's name");
            }
            finally
            {
                // The editor is killed so it does not outlive the test.
                if (!process.HasExited) process.Kill();
            }
        }
    }
}
