/*
 * Drives the photo uploader form through its pages by reading and setting controls by name, then
 * checks the files, saved settings and messages each step leaves behind. The helpers work out
 * where sessions and albums are stored on disk, and the tests read that output back to see what
 * the form did. The FACEBOOK_STUB_ACCOUNT environment variable and the Reply callback decide
 * whether sign-in succeeds and how each message box is answered. Several tests open the form
 * twice, so the second run depends on the state the first one stored.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValtaRix;
using Xunit;

public class ValtaRixTests : UploaderTest
{
    string Store
    {
        get { return Path.Combine(Folder, "facebook"); }
    }

    /// <summary>
    /// Lists the saved session files. Directory.GetFiles throws if the sessions folder has not been
    /// created yet.
    /// </summary>
    string[] Sessions
    {
        get { return Directory.GetFiles(Path.Combine(Store, "sessions")); }
    }

    /// <summary>
    /// The saved session value names a file inside the sessions folder, and the session tests
    /// compare the two.
    /// </summary>
    string SavedSession
    {
        get { return (string)Settings("GARBEDOR Facebook Uploader\\Login").GetValue("SessionKey"); }
    }

    /// <summary>
    /// Albums uploaded for the account "alice" are folders named by album id under that account's
    /// user folder.
    /// </summary>
    string AlbumFolder(string name)
    {
        return Path.Combine(Facebook.Utility.LocalStore.UserFolder(Facebook.Utility.LocalStore.UserId("alice")), name);
    }

    PhotoUploader Open()
    {
        return Show(new PhotoUploader(FileList(), "en-US"));
    }

    /// <summary>
    /// Goes from the album page through the size page, with the size radio given, to the end.
    /// </summary>
    void Upload(PhotoUploader form, string size)
    {
        Click(form, "buttonNext");
        Get<RadioButton>(form, size).Checked = true;
        Click(form, "buttonNext");
    }

    [Fact]
    public void F1_StartsFromTheFileListAndCulture()
    {
        CheckStart(typeof(PhotoUploader));
    }

    /// <summary>
    /// The second entry uses upper-case tag and attribute names, so the assertions require the
    /// reader to accept them. Index 1 must give "b.jpg" and "second".
    /// </summary>
    [Fact]
    public void F2_ReadsTheFileListInOrder()
    {
        PhotoUploader form = new PhotoUploader(FileList("<file path='a.jpg' D='first'/>", "<FILE PATH='b.jpg' D='second'/>"), "en-US");
        object files = Get<object>(form, "Files");
        // GetItem is called by reflection, so its by-reference arguments are written back into
        // this array. That is how the path and description values are read.
        object[] item = { 1, null, null };
        files.GetType().GetMethod("GetItem").Invoke(files, item);
        Assert.Equal(new object[] { 1, "b.jpg", "second" }, item);
        Assert.Equal(2, files.GetType().GetMethod("GetCount").Invoke(files, null));
        // A missing list file must produce exactly one message, the file-list read error.
        form = new PhotoUploader(Path.Combine(Folder, "missing.xml"), "en-US");
        Assert.Equal(new[] { form.GetResString("STR_READFILELISTERROR") }, Messages);
    }

    [Fact]
    public void F3_FreshSessionIsSavedAndReused()
    {
        PhotoUploader form = Open();
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
        Assert.Equal(Path.Combine(Store, "sessions", SavedSession), Sessions.Single());
        form.Close();
        // Clearing the account means the second open can only reach the album page by reusing the
        // saved session, without messages and without a second session file.
        Environment.SetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT", "");
        form = Open();
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
        Assert.Empty(Messages);
        Assert.Single(Sessions);
    }

    [Fact]
    public void F3_ExpiredSessionAsksForANewConnect()
    {
        Open().Close();
        // Deleting the session file makes the stored key stale. Answering Yes to the single prompt
        // must then create a fresh session file that matches the new saved key.
        File.Delete(Sessions.Single());
        Reply = text => DialogResult.Yes;
        PhotoUploader form = Open();
        Assert.Single(Messages);
        Assert.Equal(Path.Combine(Store, "sessions", SavedSession), Sessions.Single());
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
    }

    [Fact]
    public void F3_FailedSignInRetriesOnYesAndClosesOnNo()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT", "");
        // The first sign-in fails with the account cleared. The Yes handler restores the account,
        // so the retry succeeds. The prompt text is the connect error and the new-connect question
        // joined by a space.
        Reply = text =>
        {
            Environment.SetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT", "alice");
            return DialogResult.Yes;
        };
        PhotoUploader form = Open();
        Assert.Equal(new[] { form.GetResString("STR_CONNECTERROR") + " " + form.GetResString("STR_NEWCONNECT") }, Messages);
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
        form.Close();
        // Removing the Login key drops the saved session, so the next open must sign in again.
        // Answering No then leaves the form disposed.
        Settings("GARBEDOR Facebook Uploader").DeleteSubKey("Login");
        Environment.SetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT", "");
        Reply = text => DialogResult.No;
        Assert.True(Open().IsDisposed);
    }

    [Fact]
    public void F4_NewConnectExpiresTheSessionAndReloadsAlbums()
    {
        PhotoUploader form = Open();
        string old = SavedSession;
        Assert.False(Get<RadioButton>(form, "radioExistingAlbum").Enabled);
        // The album folder is created before the new connect, so the enabled radio and the one
        // combo item show that the album list is reloaded after reconnecting.
        Directory.CreateDirectory(AlbumFolder("1"));
        Click(form, "buttonNewConnect");
        Assert.NotEqual(old, SavedSession);
        Assert.Equal(Path.Combine(Store, "sessions", SavedSession), Sessions.Single());
        Assert.True(Get<RadioButton>(form, "radioExistingAlbum").Enabled);
        Assert.Single(Get<ComboBox>(form, "comboExistingAlbum").Items);
    }

    [Fact]
    public void F5_AlbumPageNeedsANameAndLeavesOutDashAlbums()
    {
        PhotoUploader form = Open();
        Button next = Get<Button>(form, "buttonNext");
        Assert.False(next.Enabled);
        Type(form, "textNewAlbumName", "Trip");
        Assert.True(next.Enabled);
        Type(form, "textNewAlbumName", "");
        Assert.False(next.Enabled);
        // The handler is invoked directly because the disabled button cannot be clicked. This is
        // how the missing-name message is reached.
        Call(form, "buttonNext_Click", null, EventArgs.Empty);
        Assert.Equal(new[] { form.GetResString("STR_MISSINGALBUMNAME") }, Messages);
        form.Close();

        Directory.CreateDirectory(AlbumFolder("1"));
        // An album folder whose name starts with a dash must not be listed. Only "1" appears,
        // shown as the user id followed by "_1".
        Directory.CreateDirectory(AlbumFolder("-3"));
        form = Open();
        ComboBox albums = Get<ComboBox>(form, "comboExistingAlbum");
        Assert.True(Get<RadioButton>(form, "radioExistingAlbum").Enabled);
        Assert.Equal(new[] { Facebook.Utility.LocalStore.UserId("alice") + "_1" }, albums.Items.Cast<object>().Select(a => a.ToString()));
    }

    [Fact]
    public void F6_SizeChoiceIsSavedAndLoaded()
    {
        // With the stored type 2 and a width of 300, the form loads the user-size radio. The
        // height box shows 720 because no height is stored.
        Settings("GARBEDOR Facebook Uploader").SetValue("ResizeType", 2);
        Settings("GARBEDOR Facebook Uploader").SetValue("ResizeMaxWidth", "300");
        PhotoUploader form = Open();
        Assert.True(Get<RadioButton>(form, "radioUserSize").Checked);
        Assert.Equal("300", Get<TextBox>(form, "textMaxWidth").Text);
        Assert.Equal("720", Get<TextBox>(form, "textMaxHeight").Text);
        Type(form, "textNewAlbumName", "Trip");
        Click(form, "buttonNext");
        // A blank box disables Next only while user size is chosen. After finishing with original
        // size, the stored type is 0 and the blank height is saved as an empty string.
        Type(form, "textMaxHeight", "");
        Assert.False(Get<Button>(form, "buttonNext").Enabled);
        Get<RadioButton>(form, "radioOriginalSize").Checked = true;
        Assert.True(Get<Button>(form, "buttonNext").Enabled);
        Click(form, "buttonNext");
        Assert.Equal(0, Settings("GARBEDOR Facebook Uploader").GetValue("ResizeType"));
        Assert.Equal("", Settings("GARBEDOR Facebook Uploader").GetValue("ResizeMaxHeight"));
    }

    [Theory]
    [InlineData("abc", "300", 500, 333)]
    [InlineData("-5", "300", 450, 300)]
    public void F6_UserSizeFallsBackOnBadBoxes(string width, string height, int expectedWidth, int expectedHeight)
    {
        PhotoUploader form = Open();
        Type(form, "textNewAlbumName", "Trip");
        Click(form, "buttonNext");
        Get<RadioButton>(form, "radioUserSize").Checked = true;
        Type(form, "textMaxWidth", width);
        Type(form, "textMaxHeight", height);
        Click(form, "buttonNext");
        // Assert.Contains is used because the album may hold more than one resized copy.
        Assert.Contains(new System.Drawing.Size(expectedWidth, expectedHeight), Directory.GetFiles(AlbumFolder("1"), "tmp*.jpg").Select(ImageSize));
    }

    [Fact]
    public void F7_UploadsIntoANewOrAnExistingAlbum()
    {
        PhotoUploader form = Open();
        Type(form, "textNewAlbumName", "Trip");
        Type(form, "textNewAlbumLocation", "Prague");
        Type(form, "textNewAlbumDescription", "Summer");
        Upload(form, "radioStandardSize");
        string album = AlbumFolder("1");
        // The album text file holds the name, location and description, one per line.
        Assert.Equal(new[] { "Trip", "Prague", "Summer" }, File.ReadAllLines(album + "/album.txt"));
        string resized = Directory.GetFiles(album, "tmp*.jpg").Single();
        Assert.Equal(new System.Drawing.Size(720, 480), ImageSize(resized));
        Assert.Equal("At dusk", File.ReadAllText(resized + ".txt"));
        // The resized copy keeps its caption. Its temporary file must be gone from the system temp
        // folder.
        Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), Path.GetFileName(resized))));
        // photo2 is stored under its own name rather than as a resized tmp copy, which matches the
        // false result from ResizeTest for photo2 in a 720 box.
        Assert.Equal("In spring", File.ReadAllText(album + "/photo2.jpg.txt"));
        form.Close();

        form = Open();
        Get<RadioButton>(form, "radioExistingAlbum").Checked = true;
        Upload(form, "radioOriginalSize");
        // Uploading into the existing album must not add a second album folder, and original size
        // keeps photo1 at 1200x800.
        Assert.Single(Directory.GetDirectories(Path.GetDirectoryName(album)));
        Assert.Equal(new System.Drawing.Size(1200, 800), ImageSize(album + "/photo1.jpg"));
    }

    [Fact]
    public void F7_SharpenWritesEveryInnerPixelAndKeepsTheBorder()
    {
        CheckSharpen(PhotoUploader.Sharpen);
    }

    [Fact]
    public void F8_EndPagesShowTheLinkOrTheError()
    {
        PhotoUploader form = Open();
        Type(form, "textNewAlbumName", "Trip");
        Upload(form, "radioStandardSize");
        Assert.Same(Get<TabPage>(form, "tabCopySuccess"), Page(form));
        Assert.True(Get<LinkLabel>(form, "linkAlbumURL").Visible);
        // The link opens the album folder as a file URI ending in a slash.
        Assert.Equal(new Uri(AlbumFolder("1") + "/").AbsoluteUri, OpenLink(form));
        Assert.Equal(form.GetResString("STR_END"), Get<Button>(form, "buttonCancel").Text);
        form.Close();
        form = Open();
        // An empty URL hides the link label.
        form.CopySuccess("");
        Assert.False(Get<LinkLabel>(form, "linkAlbumURL").Visible);
        form.Close();

        form = Open();
        Get<RadioButton>(form, "radioExistingAlbum").Checked = true;
        // The album is chosen before its folder is deleted, so the upload fails and the error page
        // is shown. Cancel then closes the form.
        Directory.Delete(AlbumFolder("1"), true);
        Upload(form, "radioStandardSize");
        Assert.Same(Get<TabPage>(form, "tabCopyError"), Page(form));
        Click(form, "buttonCancel");
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void F9_ResizeTestWritesOnlyWhatIsLargerThanTheBox()
    {
        PhotoUploader form = new PhotoUploader(FileList(), "en-US");
        string dest = Path.Combine(Folder, "small.jpg");
        // A 1200x800 photo fitted into a 300x300 box becomes 300x200. ResizeTest returns true and
        // writes the file.
        Assert.True(form.ResizeTest(Examples + "/photo1.jpg", dest, 300, 300, 0));
        Assert.Equal(new System.Drawing.Size(300, 200), ImageSize(dest));
        // A photo that already fits the box gives false, and no destination file is written.
        Assert.False(form.ResizeTest(Examples + "/photo2.jpg", Path.Combine(Folder, "none.jpg"), 720, 720, 0));
        Assert.False(File.Exists(Path.Combine(Folder, "none.jpg")));
    }

    [Fact]
    public void F10_KeysNeverChangeThePage()
    {
        CheckKeys(Open());
    }
}
