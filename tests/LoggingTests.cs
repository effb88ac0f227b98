/*
 * Exercises the Logging page: connection counters, the log file path and mode, and the checks
 * Apply runs before logging starts. Each test opens a ScreenHost and reaches the page's controls
 * by name under pageRuntime1. Apply types a path, picks a mode index and clicks the frame's Apply.
 * Whether logging is on is read from the channel. Check failures are read either from the frame's
 * ErrorMessages, when private dialogs are off, or from the dialogs answered through
 * ScreenHost.Dialogs, when they are on. All files go in a per-instance temp directory removed on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EtherNetIPCommGUI;
using JaldeMex.DtmGuiLibrary;
using Xunit;

/// <summary>The Logging page (PageRuntime): counters, log file and mode, and the checks on Apply.</summary>
public class LoggingTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own directory.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    /// <summary>
    /// Removes the directory together with every log file and subdirectory the test created.
    /// </summary>
    public void Dispose() => Directory.Delete(dir, true);

    static T Field<T>(ScreenHost s, string name) => s.Get<T>(name, s.Get<PageRuntime>("pageRuntime1"));

    static ComboBox Mode(ScreenHost s) => (ComboBox)Field<dcComboBoxLabel>(s, "dcComboBoxLogMode").Controls[0].Controls[0];

    static TextBox LogFile(ScreenHost s) => Field<dcTextBox>(s, "dcTextBoxLogfile").dscTextBox1;

    static bool Browse(ScreenHost s) => Field<Button>(s, "buttonBrowse").Enabled;

    static bool Logging(ScreenHost s) => s.Dtm.Channel.IsLoggingActive() == 1;

    /// <summary>Types the log file (when given) and picks the log mode, then clicks the frame's Apply.</summary>
    static void Apply(ScreenHost s, int mode, string file = null)
    {
        // A null file keeps the current path, so later calls can change only the mode.
        if (file != null) LogFile(s).Text = file;
        Mode(s).SelectedIndex = mode;
        s.Form.ApplyButton.PerformClick();
        // Pumping lets UI work queued by Apply run before the caller asserts.
        ScreenHost.Pump();
    }

    [Fact]
    public void Job4_CountersRefreshAndReset()
    {
        using (var s = new ScreenHost())
        {
            s.Select("Logging");
            var channel = s.Dtm.Channel;
            // After one good call and one failing call, the counters are expected to show nonzero
            // send and receive counts, one exception, no timeouts and one connection.
            channel.GetParameter("Device1");
            Assert.ThrowsAny<Exception>(() => channel.GetParameter("NoSuchDevice"));
            string[] boxes = { "textBoxSend", "textBoxRecv", "textBoxExceptions", "textBoxTimeouts", "textBoxConnections" };
            // Joins the five boxes into the same "M:a:b:c:d:e" form GetConnectionCounters returns,
            // so the two compare directly.
            Func<string> shown = () => "M:" + string.Join(":", boxes.Select(b => Field<TextBox>(s, b).Text));

            // The page refreshes the counters on its own, so the test waits with Until; on failure
            // the message is the last shown text.
            Assert.True(ScreenHost.Until(() => shown() == channel.GetConnectionCounters()), shown());
            Assert.Matches("^M:[1-9][0-9]*:[1-9][0-9]*:1:0:1$", shown());

            // Reset zeroes the channel's counters at once; the first four boxes read zero
            // immediately, while the connections box only catches up on a later refresh.
            Field<Button>(s, "buttonReset").PerformClick();
            Assert.StartsWith("M:0:0:0:0:", shown());
            Assert.Equal("M:0:0:0:0:0", channel.GetConnectionCounters());
            Assert.True(ScreenHost.Until(() => shown() == "M:0:0:0:0:0"), shown());
        }
    }

    [Fact]
    public void Job5_LogFileAndMode()
    {
        using (var s = new ScreenHost())
        {
            s.Select("Logging");
            var file = Path.Combine(dir, "screen.log");
            Assert.True(Browse(s));

            // Mode 2 with a new path stores both parameters, starts logging, writes the SetLogging
            // call with path and mode into the log, and locks the path and Browse.
            Apply(s, 2, file);
            Assert.Equal(file, s.Dtm["P_LogFile_ID"]);
            Assert.Equal("2", s.Dtm["P_LogMode_ID"]);
            Assert.True(Logging(s));
            Assert.Contains("SetLogging " + file + " 2", File.ReadAllText(file));
            Assert.True(LogFile(s).ReadOnly);
            Assert.False(Browse(s));

            Apply(s, 0);
            Assert.Equal("0", s.Dtm["P_LogMode_ID"]);
            Assert.False(Logging(s));
            Assert.False(LogFile(s).ReadOnly);
            Assert.True(Browse(s));

            // An empty path turns logging off and lets the rest of the screen apply.
            ConfigurationTests.Timeout(s).Text = "2500";
            Apply(s, 2, "");
            Assert.Equal("0", s.Dtm["P_LogMode_ID"]);
            Assert.Equal("2500", s.Dtm["P_MessageTimeout_ID"]);
        }
    }

    [Fact]
    public void LoggingActiveAtOpen_LocksThePath()
    {
        var file = Path.Combine(dir, "open.log");
        // Logging already running when the screen opens locks the path and Browse just as an Apply
        // would.
        using (var s = new ScreenHost(d => { d["P_LogFile_ID"] = file; d.Channel.SetLogging(file, 1); }))
        {
            Assert.True(LogFile(s).ReadOnly);
            Assert.False(Browse(s));
        }
    }

    [Fact]
    public void PrivateDialogsOff_ChecksReportThroughDtmEvents()
    {
        using (var s = new ScreenHost(d => d.PrivateDialogEnabled = 0))
        {
            s.Select("Logging");
            var errors = s.Dtm.Frame.ErrorMessages;
            var sub = Path.Combine(dir, "sub");
            var file = Path.Combine(sub, "a.log");
            // With private dialogs off, Browse is disabled even while logging is off.
            Assert.False(Browse(s));

            // mode off: no checks, nothing created
            Apply(s, 0, file);
            Assert.False(Directory.Exists(sub));
            Assert.Empty(errors);

            // a missing directory is created and reported
            Apply(s, 2);
            Assert.True(Directory.Exists(sub));
            Assert.Equal(new[] { "The path " + sub + " does not exist." }, errors);
            Assert.True(Logging(s));
            Assert.False(Browse(s));

            // an existing file is used without asking
            Apply(s, 0);
            // Switching off and on again with the now-existing file adds no message, so the list
            // still holds only the earlier one.
            Apply(s, 1);
            Assert.True(Logging(s));
            Assert.Single(errors);

            // a directory that cannot be created, then a file that cannot be opened: reported, mode off
            Apply(s, 0);
            // A plain file named f makes the directory below it impossible to create. Apply then
            // reports three messages in this order and forces the mode back to 0 on the page and
            // in P_LogMode_ID.
            File.WriteAllText(Path.Combine(dir, "f"), "");
            var bad = Path.Combine(dir, "f", "sub");
            errors.Clear();
            Apply(s, 2, Path.Combine(bad, "a.log"));
            Assert.Equal(new[] { "The path " + bad + " does not exist.", "The path " + bad + " could not be created.",
                "The log file could not be opened." }, errors);
            Assert.False(Logging(s));
            Assert.Equal(0, Mode(s).SelectedIndex);
            Assert.Equal("0", s.Dtm["P_LogMode_ID"]);

            // an empty path turns the mode off without calling the channel
            errors.Clear();
            // Unchanged connection counters after Apply show that the channel was not called.
            var counters = s.Dtm.Channel.GetConnectionCounters();
            Apply(s, 2, "");
            Assert.Equal(0, Mode(s).SelectedIndex);
            Assert.Equal(counters, s.Dtm.Channel.GetConnectionCounters());
            Assert.Empty(errors);
        }
    }

    [Fact]
    public void PrivateDialogsOn_AskBeforeCreatingAndOverwriting()
    {
        using (var s = new ScreenHost())
        {
            s.Select("Logging");
            var sub = Path.Combine(dir, "sub");
            var file = Path.Combine(sub, "a.log");

            // directory question: Cancel keeps the mode, No turns it off, Yes creates the directory
            Assert.Contains("does not exist", Assert.Single(ScreenHost.Dialogs("Cancel", () => Apply(s, 2, file))));
            Assert.Equal(2, Mode(s).SelectedIndex);
            Assert.Contains("does not exist", Assert.Single(ScreenHost.Dialogs("No", () => Apply(s, 2))));
            Assert.Equal(0, Mode(s).SelectedIndex);
            Assert.False(Directory.Exists(sub));
            Assert.Contains("does not exist", Assert.Single(ScreenHost.Dialogs("Yes", () => Apply(s, 2))));
            Assert.True(Logging(s));

            // overwrite question for an existing file: No turns the mode off, Yes starts logging
            Apply(s, 0);
            Assert.Contains("overwrite", Assert.Single(ScreenHost.Dialogs("No", () => Apply(s, 2))));
            Assert.Equal(0, Mode(s).SelectedIndex);
            Assert.False(Logging(s));
            Assert.Contains("overwrite", Assert.Single(ScreenHost.Dialogs("Yes", () => Apply(s, 2))));
            Assert.True(Logging(s));

            // a file that cannot be opened: message box, mode off
            Apply(s, 0);
            // Using the directory itself as the log file makes the open fail; with dialogs on this
            // shows only as a message box, not in ErrorMessages.
            Assert.Equal("The log file could not be opened.", Assert.Single(ScreenHost.Dialogs("OK", () => Apply(s, 2, sub))));
            Assert.False(Logging(s));
            Assert.Equal(0, Mode(s).SelectedIndex);
            Assert.Empty(s.Dtm.Frame.ErrorMessages);
        }
    }
}
