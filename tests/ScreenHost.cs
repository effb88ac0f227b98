using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EtherNetIPExample;
using Stubs.Hosts;

/// <summary>The screen opened on the stand-ins through the example's window, as the start does.</summary>
sealed class ScreenHost : IDisposable
{
    public readonly CommDtm Dtm;
    public readonly HostForm Form;

    public ScreenHost(Action<CommDtm> setup = null)
    {
        Dtm = StandIn.Create();
        setup?.Invoke(Dtm);
        Form = new HostForm(Dtm);
        Form.Show();
        Pump();
    }

    public EtherNetIPCommGUI.EtherNetIP Control => Form.Screen;

    /// <summary>A private field of the screen, or of the object given.</summary>
    public T Get<T>(string field, object owner = null)
    {
        owner = owner ?? Control;
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (f != null) return (T)f.GetValue(owner);
        }
        throw new MissingFieldException(owner.GetType().Name, field);
    }

    public TabControl Tabs => Get<TabControl>("tabControl1");

    /// <summary>Selects a tab page by its text.</summary>
    public void Select(string tabText)
    {
        Tabs.SelectedTab = Tabs.TabPages.Cast<TabPage>().Single(p => p.Text == tabText);
        Pump();
    }

    public static T[] All<T>(Control c) where T : Control =>
        c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(All<T>(x))).ToArray();

    public static void Pump()
    {
        for (int i = 0; i < 5; i++) Application.DoEvents();
    }

    /// <summary>Pumps the message loop until done, at most the given seconds; gives done().</summary>
    public static bool Until(Func<bool> done, int seconds = 10)
    {
        for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; System.Threading.Thread.Sleep(10))
            Application.DoEvents();
        return done();
    }

    /// <summary>
    /// Runs the action and answers each message box it opens with the button given; gives their
    /// texts (under Mono the message is in the box's field msgbox_text).
    /// </summary>
    public static List<string> Dialogs(string button, Action act)
    {
        var texts = new List<string>();
        var before = Application.OpenForms.Cast<Form>().ToList();
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (o, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Except(before).ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) ?? box.Text);
                    All<Button>(box).First(b => b.Text.Replace("&", "") == button).PerformClick();
                }
            };
            timer.Start();
            act();
            Pump();
        }
        return texts;
    }

    public void Dispose()
    {
        Form.Close();
        Form.Dispose();
    }
}
