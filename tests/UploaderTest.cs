/*
 * Gives every test its own temporary folder, points FACEBOOK_STUB_ROOT and PICASA_STUB_ROOT into
 * it, sets FACEBOOK_STUB_ACCOUNT and clears the program's registry key, so no test sees another's
 * data. A WinForms timer acts for the user: it records each modal form's text in Messages, answers
 * it through Reply, and closes other windows once CloseWindows is set. The helpers reach private
 * fields and methods of the forms by reflection. Tests run one at a time because environment
 * variables, the registry, open forms and the thread's culture belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets new stand-in folders and an empty registry key (the registry lives under the
/// HOME that test.runsettings gives), and message boxes are answered by Reply.
/// </summary>
public abstract class UploaderTest : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh folder, which Dispose
    /// deletes with everything in it.
    /// </summary>
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "photouploader-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The example photos are found four folders up from the test binaries, so this path depends on
    /// the build output staying that deep.
    /// </summary>
    protected static readonly string Examples = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example"));
    /// <summary>
    /// Holds the text of every modal dialog the timer saw, in the order shown; tests compare it
    /// with the whole expected list.
    /// </summary>
    protected readonly List<string> Messages = new List<string>();
    /// <summary>
    /// Dialogs are answered No unless a test swaps in another answer.
    /// </summary>
    protected Func<string, DialogResult> Reply = text => DialogResult.No;
    /// <summary>
    /// Set once the program's own window may be closed, so an entry point that runs a message loop
    /// returns instead of blocking the test.
    /// </summary>
    protected bool CloseWindows;
    /// <summary>
    /// A WinForms timer ticks on the UI thread and only while messages are pumped: by
    /// Application.Run, by a modal dialog's own loop, or by Pump.
    /// </summary>
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

    protected UploaderTest()
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("FACEBOOK_STUB_ROOT", Path.Combine(Folder, "facebook"));
        Environment.SetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT", "alice");
        Environment.SetEnvironmentVariable("PICASA_STUB_ROOT", Path.Combine(Folder, "picasa"));
        // Passing false keeps the delete from throwing when the key is absent, as on the first
        // test.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\Quaretix", false);
        timer.Interval = 50;
        timer.Tick += delegate
        {
            // The forms are copied to an array first, because closing a form changes
            // Application.OpenForms while it is being walked.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f.Modal)
                {
                    // Every modal form is expected to be the program's own message box and carry a
                    // private msgbox_text field.
                    string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    Messages.Add(text);
                    // Setting DialogResult on a modal form closes it and makes its ShowDialog
                    // return that value.
                    f.DialogResult = Reply(text);
                }
                else if (CloseWindows)
                    f.Close();
            }
        };
        timer.Start();
    }

    public void Dispose()
    {
        timer.Stop();
        // Closes forms a test left open, so the next test starts with none.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            f.Close();
        Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Writes a file list of the given elements, or of both example photos with their details.
    /// </summary>
    protected string FileList(params string[] elements)
    {
        // With no arguments both example photos go in: photo1 with title, description and
        // coordinates, photo2 with title and description only.
        if (elements.Length == 0)
            elements = new[] {
                "<file path=\"" + Examples + "/photo1.jpg\" T=\"Harbour\" D=\"At dusk\" CAM_LATITUDE=\"50.0875\" CAM_LONGITUDE=\"14.4214\"/>",
                "<file path=\"" + Examples + "/photo2.jpg\" T=\"Garden\" D=\"In spring\"/>" };
        // Each call gets a new file name, so one test can hold several lists side by side.
        string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, "<files>" + string.Join("", elements) + "</files>");
        return path;
    }

    /// <summary>
    /// Starts the program as the photo application does; CloseWindows ends its window.
    /// </summary>
    protected static void Main(Type program, params string[] args)
    {
        // args is wrapped in an object array so Invoke passes the string array as Main's single
        // parameter instead of spreading it. The call returns only when the program's code does,
        // so a window it shows needs CloseWindows or a dialog answer to end.
        program.Assembly.EntryPoint.Invoke(null, new object[] { args });
    }

    /// <summary>
    /// Job 1 of both programs: the start from the photo application.
    /// </summary>
    protected void CheckStart(Type uploader)
    {
        // With no arguments only the refusal message appears, answered by the timer.
        Main(uploader);
        Assert.Equal(new[] { "This program can only be launched from inside Quaretix Photo Studio." }, Messages);
        CloseWindows = true;
        // Without a culture argument the program must set the UI culture to cs-CZ.
        Main(uploader, FileList());
        Assert.Equal("cs-CZ", Thread.CurrentThread.CurrentUICulture.Name);
        Main(uploader, FileList(), "en-US");
        Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
        // The form is built directly rather than through Main, so its start position and first
        // page can be read before it is shown.
        Form form = (Form)Activator.CreateInstance(uploader, FileList(), "en-US");
        Assert.Equal(FormStartPosition.CenterScreen, form.StartPosition);
        Assert.Same(Get<TabPage>(form, "tabStart"), Page(form));
    }

    /// <summary>
    /// Job 10 of both programs: on the album page no key changes the page.
    /// </summary>
    protected static void CheckKeys(Form form)
    {
        TabControl tabs = Get<TabControl>(form, "tabControl");
        TextBox name = Get<TextBox>(form, "textNewAlbumName");
        // A true result means the form swallowed the key, so the tab control cannot switch pages
        // with arrows, Home or End, nor with Ctrl+Tab from the album name box.
        Assert.True(Key(form, tabs, Keys.Left));
        Assert.True(Key(form, tabs, Keys.Right));
        Assert.True(Key(form, tabs, Keys.Home));
        Assert.True(Key(form, tabs, Keys.End));
        Assert.True(Key(form, name, Keys.Tab | Keys.Control));
        // A false result means Right in the name box is left to the text box itself.
        Assert.False(Key(form, name, Keys.Right));
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
    }

    /// <summary>
    /// The sharpening of both programs: every inner pixel is worked out from its own neighbours,
    /// the one-pixel border stays as it is.
    /// </summary>
    protected static void CheckSharpen(Func<System.Drawing.Bitmap, int, bool> sharpen)
    {
        // Starts from an 8×8 picture, grey 100 everywhere.
        using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(8, 8, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
        {
            for (int i = 0; i < 64; i++)
                b.SetPixel(i % 8, i / 8, System.Drawing.Color.FromArgb(100, 100, 100));
            // The neighbours (7,6) and (6,7) of this brighter pixel are on the border and must
            // stay 100, while (6,5) and (5,6) are inner pixels and drop to 99; (6,6) itself rises
            // to 113.
            b.SetPixel(6, 6, System.Drawing.Color.FromArgb(110, 110, 110));
            Assert.True(sharpen(b, 9));
            // Lists every pixel whose green value changed, in row order: index i gives x = i % 8
            // and y = i / 8, so (6,5) is i = 46 and comes before (5,6) at 53 and (6,6) at 54.
            Assert.Equal(new[] { "6,5=99", "5,6=99", "6,6=113" }, Enumerable.Range(0, 64).Where(i => b.GetPixel(i % 8, i / 8).G != 100).Select(i => i % 8 + "," + i / 8 + "=" + b.GetPixel(i % 8, i / 8).G));
        }
    }

    /// <summary>
    /// Clicks the album link with a stand-in for the desktop's opener first on PATH, and returns
    /// what it was asked to open.
    /// </summary>
    protected string OpenLink(Form form)
    {
        string bin = Path.Combine(Folder, "bin");
        string opened = Path.Combine(Folder, "opened");
        Directory.CreateDirectory(bin);
        // The xdg-open script writes its first argument to a .tmp file and then renames it, so the
        // poll below never reads a half-written file.
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + ".tmp && mv " + opened + ".tmp " + opened + "\n");
        // The script must be executable to be run through PATH.
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        // Prepending with ':' puts this folder first in the search; PATH is restored once the
        // click handler has returned.
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        LinkLabel link = Get<LinkLabel>(form, "linkAlbumURL");
        Call(form, "linkAlbumURL_LinkClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0]));
        Environment.SetEnvironmentVariable("PATH", path);
        // Waits up to 100 × 50 ms = 5 seconds for the script, which runs as a separate process; if
        // the file never appears, ReadAllText throws FileNotFoundException.
        for (int i = 0; i < 100 && !File.Exists(opened); i++)
            Thread.Sleep(50);
        // Trim drops the newline that echo adds.
        return File.ReadAllText(opened).Trim();
    }

    protected static TabPage Page(Form form)
    {
        return Get<TabControl>(form, "tabControl").SelectedTab;
    }

    protected static T Show<T>(T form) where T : Form
    {
        form.Show();
        // Lets load handlers and any first dialog run before the test looks at the form.
        Pump();
        return form;
    }

    protected static void Pump()
    {
        // Ten rounds of about 10 ms give the 50 ms timer a chance to tick and answer a pending
        // dialog.
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    protected static T Get<T>(object o, string name)
    {
        // Searches public and non-public instance fields; for a missing name GetField returns null
        // and the call throws NullReferenceException.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    protected static object Call(object o, string name, params object[] args)
    {
        // Looks the method up by name alone, so GetMethod throws AmbiguousMatchException when the
        // name has overloads among the searched methods.
        return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
    }

    protected static void Click(object form, string button)
    {
        // PerformClick runs the Click handler on this thread; Pump then lets dialogs and follow-up
        // messages finish.
        Get<Button>(form, button).PerformClick();
        Pump();
    }

    protected static void Type(object form, string textBox, string text)
    {
        // Sets Text directly, which raises TextChanged but no key events.
        Get<TextBox>(form, textBox).Text = text;
    }

    protected static bool Key(Form form, Control focus, Keys keys)
    {
        // ProcessCmdKey works from the focused control, so focus is moved first.
        form.ActiveControl = focus;
        Message msg = Message.Create(form.Handle, 0x100, IntPtr.Zero, IntPtr.Zero);
        // Returns whether the form handled the key, with the keys passed as ProcessCmdKey's second
        // argument.
        return (bool)Call(form, "ProcessCmdKey", msg, keys);
    }

    protected static System.Drawing.Size ImageSize(string path)
    {
        // Disposing the image right away keeps the file from staying locked.
        using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            return image.Size;
    }

    protected static RegistryKey Settings(string name)
    {
        // Opens or creates the key under the program's key in HKEY_CURRENT_USER; the constructor's
        // delete makes it start empty in each test.
        return Registry.CurrentUser.CreateSubKey("Software\\Quaretix\\" + name);
    }
}
