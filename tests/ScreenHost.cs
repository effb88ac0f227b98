using System;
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

    public void Dispose()
    {
        Form.Close();
        Form.Dispose();
    }
}
