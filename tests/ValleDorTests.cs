/*
 * Drives PhotoUploader through its login, album, size and result pages as user bob against the
 * Picasa store in the test folder, checking what lands on disk and in the registry. Sign-ins save
 * the login, so a later form in the same test starts from the registry values the first one wrote.
 * Albums are numbered folders, so the first new album is folder 1 and the next is 2. Messages must
 * match exactly, so each test expects every dialog it triggers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValleDor;
using Xunit;

public class ValleDorTests : UploaderTest
{
    /// <summary>
    /// Insert numbers album folders from 1, so the first album bob creates lands here.
    /// </summary>
    string Album
    {
        get { return Path.Combine(Folder, "picasa", "bob", "1"); }
    }

    /// <summary>
    /// Save login is checked, so each sign-in also writes UserName and AuthToken to the registry.
    /// </summary>
    PhotoUploader SignIn(string password = "secret", string list = null, string culture = "en-US")
    {
        // The list defaults to both example photos and the culture to en-US.
        PhotoUploader form = Show(new PhotoUploader(list ?? FileList(), culture));
        Type(form, "textUserName", "bob");
        Type(form, "textPassword", password);
        Get<CheckBox>(form, "checkSaveLogin").Checked = true;
        Click(form, "buttonNext");
        return form;
    }

    /// <summary>
    /// Goes from the album page, with a new album "Trip" where that is chosen, to the end page.
    /// </summary>
    PhotoUploader Upload(PhotoUploader form, string size)
    {
        // Name and description are typed even when an existing album is picked; P6 shows they are
        // then ignored.
        Type(form, "textNewAlbumName", "Trip");
        Type(form, "textNewAlbumDescription", "Summer");
        Click(form, "buttonNext");
        // size is the name of the radio button to check on the size page.
        Get<RadioButton>(form, size).Checked = true;
        Click(form, "buttonNext");
        return form;
    }

    [Fact]
    public void P1_StartsFromTheFileListAndCulture()
    {
        CheckStart(typeof(PhotoUploader));
    }

    [Fact]
    public void P2_ReadsTheFileListWithEmptyMissingAttributes()
    {
        // a.jpg has every attribute and b.jpg none.
        PhotoUploader form = new PhotoUploader(FileList("<file path='a.jpg' T='t' D='d' CAM_LATITUDE='1.5' CAM_LONGITUDE='2'/>", "<file path='b.jpg'/>"), "en-US");
        object files = Get<object>(form, "Files");
        object[] first = { 0, null, null, null, null, null };
        object[] second = { 1, null, null, null, null, null };
        // GetItem takes an index and five out values; Invoke writes the out values back into the
        // same array, which is why first and second are compared afterwards.
        files.GetType().GetMethod("GetItem").Invoke(files, first);
        files.GetType().GetMethod("GetItem").Invoke(files, second);
        Assert.Equal(new object[] { 0, "a.jpg", "t", "d", "1.5", "2" }, first);
        // Missing attributes come back as empty strings, not null.
        Assert.Equal(new object[] { 1, "b.jpg", "", "", "", "" }, second);
        // A list file that does not exist ends in the read-error message rather than an exception.
        form = new PhotoUploader(Path.Combine(Folder, "missing.xml"), "en-US");
        Assert.Equal(new[] { form.GetResString("STR_READFILELISTERROR") }, Messages);
    }

    [Fact]
    public void P3_SavedLoginIsTestedBeforeItIsUsed()
    {
        // A first sign-in saves the login, and closing the form leaves it in the registry.
        SignIn().Close();
        PhotoUploader form = Show(new PhotoUploader(FileList(), "en-US"));
        // The saved token is still in the store, so the login page is skipped.
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
        form.Close();
        // Deleting the tokens folder makes the saved token unknown, so the form must go back to
        // the login page.
        Directory.Delete(Path.Combine(Folder, "picasa", "tokens"), true);
        form = Show(new PhotoUploader(FileList(), "en-US"));
        Assert.Same(Get<TabPage>(form, "tabPageLogin"), Page(form));
    }

    [Fact]
    public void P4_LoginPageRefusesAnEmptyPasswordAndSavesTheLogin()
    {
        // QueryClientLoginToken refuses an empty password, which must show as the connect error
        // and keep the login page.
        PhotoUploader form = SignIn("");
        Assert.Equal(new[] { form.GetResString("STR_CONNECTERROR") }, Messages);
        Assert.Same(Get<TabPage>(form, "tabPageLogin"), Page(form));
        // Creates one album folder without album.txt, so the album list must show exactly one
        // entry.
        Directory.CreateDirectory(Album);
        Type(form, "textPassword", "secret");
        Click(form, "buttonNext");
        Assert.Same(Get<TabPage>(form, "tabPagesSelectAlbum"), Page(form));
        Assert.Equal("bob", Settings("GARBEDOR Picasa Uploader\\Login").GetValue("UserName"));
        string token = (string)Settings("GARBEDOR Picasa Uploader\\Login").GetValue("AuthToken");
        // The saved token must be one the store issued.
        Assert.True(File.Exists(Path.Combine(Folder, "picasa", "tokens", token)));
        Assert.Single(Get<ComboBox>(form, "comboExistingAlbum").Items);
    }

    [Fact]
    public void P5_NewConnectClearsTheLogin()
    {
        SignIn().Close();
        PhotoUploader form = Show(new PhotoUploader(FileList(), "en-US"));
        // New connect must blank the saved token as an empty string rather than delete the value.
        Click(form, "buttonNewConnect");
        Assert.Same(Get<TabPage>(form, "tabPageLogin"), Page(form));
        Assert.Equal("", Settings("GARBEDOR Picasa Uploader\\Login").GetValue("AuthToken"));
    }

    [Fact]
    public void P6_AlbumPageNeedsANameAndCreatesPublicAlbums()
    {
        PhotoUploader form = SignIn();
        // Next with no album name must only raise the missing-name message.
        Click(form, "buttonNext");
        Assert.Equal(new[] { form.GetResString("STR_MISSINGALBUMNAME") }, Messages);
        Upload(form, "radioOriginalSize").Close();
        // album.txt holds title, summary and access, and a new album must be public.
        Assert.Equal(new[] { "Trip", "Summer", "public" }, File.ReadAllLines(Album + "/album.txt"));

        form = SignIn();
        // Picking the existing album must not create a second folder.
        Get<RadioButton>(form, "radioExistingAlbum").Checked = true;
        Upload(form, "radioOriginalSize");
        Assert.Single(Directory.GetDirectories(Path.GetDirectoryName(Album)));
    }

    [Fact]
    public void P7_SizeChoiceAndPresetAreSavedAndLoaded()
    {
        // ResizeType 1 with a 640×640 standard box must select the standard radio and the first
        // size preset.
        Settings("GARBEDOR Picasa Uploader").SetValue("ResizeType", 1);
        Settings("GARBEDOR Picasa Uploader").SetValue("ResizeStdMaxWidth", 640);
        Settings("GARBEDOR Picasa Uploader").SetValue("ResizeStdMaxHeight", 640);
        PhotoUploader form = SignIn();
        Assert.True(Get<RadioButton>(form, "radioStandardSize").Checked);
        Assert.Equal(0, Get<ComboBox>(form, "comboPhotoSize").SelectedIndex);
        // Choosing preset 1 must save 1024 as the standard width.
        Get<ComboBox>(form, "comboPhotoSize").SelectedIndex = 1;
        Upload(form, "radioStandardSize");
        Assert.Equal(1024, Settings("GARBEDOR Picasa Uploader").GetValue("ResizeStdMaxWidth"));

        form = SignIn();
        // A custom width of 300 must save ResizeType 2 and the width as the string "300".
        Get<TextBox>(form, "textMaxWidth").Text = "300";
        Upload(form, "radioUserSize");
        Assert.Equal(2, Settings("GARBEDOR Picasa Uploader").GetValue("ResizeType"));
        Assert.Equal("300", Settings("GARBEDOR Picasa Uploader").GetValue("ResizeMaxWidth"));
        // This run created a second album, folder 2, and a 300×200 copy must be among its resized
        // files.
        Assert.Contains(new Size(300, 200), Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Album), "2"), "tmp*.jpg").Select(ImageSize));
    }

    [Fact]
    public void P8_UploadsResizedPhotosWithDescriptionAndCoordinatesInAnyCulture()
    {
        // Under cs-CZ the decimal separator is a comma, yet the coordinates must still be written
        // with a point.
        PhotoUploader form = SignIn(culture: "cs-CZ");
        // Preset 0 is the 640 box.
        Get<ComboBox>(form, "comboPhotoSize").SelectedIndex = 0;
        Upload(form, "radioStandardSize");
        // Only photo1 comes out as a tmp*.jpg; photo2 keeps its own name.
        string resized = Directory.GetFiles(Album, "tmp*.jpg").Single();
        // 640 wide by 427 high keeps photo1's shape.
        Assert.Equal(new Size(640, 427), ImageSize(resized));
        // The details file holds the title (the uploaded file's name), the description and both
        // coordinates.
        Assert.Equal(new[] { Path.GetFileName(resized), "At dusk", "50.0875", "14.4214" }, File.ReadAllLines(resized + ".txt"));
        Assert.Equal("In spring", File.ReadAllLines(Album + "/photo2.jpg.txt")[1]);
    }

    [Theory]
    [InlineData("radioOriginalSize")]
    [InlineData("radioStandardSize")]
    public void P8_NonJpegIsConvertedAtOriginalSizeAndWhenSmallerThanTheBox(string size)
    {
        // Makes a PNG copy of photo2.
        string png = Path.Combine(Folder, "photo.png");
        using (Image image = Image.FromFile(Examples + "/photo2.jpg"))
            image.Save(png, ImageFormat.Png);
        Upload(SignIn(list: FileList("<file path='" + png + "' D='converted'/>")), size);
        // Exactly one .jpg must be uploaded, and it must really be JPEG data, at original size and
        // standard size alike.
        string uploaded = Directory.GetFiles(Album, "*.jpg").Single();
        using (Image image = Image.FromFile(uploaded))
            Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
        // The converted file must not remain in the temp folder.
        Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), Path.GetFileName(uploaded))));
    }

    [Fact]
    public void P8_SharpenWritesEveryInnerPixelAndKeepsTheBorder()
    {
        // Sharpen matches Func<Bitmap, int, bool>, so it is passed as a method group.
        CheckSharpen(PhotoUploader.Sharpen);
    }

    [Fact]
    public void P9_AllUploadedShowsTheLink()
    {
        PhotoUploader form = Upload(SignIn(), "radioOriginalSize");
        // With all photos uploaded, the form shows the success page with no error notice.
        Assert.Same(Get<TabPage>(form, "tabCopySuccess"), Page(form));
        Assert.False(Get<Label>(form, "labelFileCopyError").Visible);
        // The link opens the album folder's file URI, with a trailing slash.
        Assert.Equal(new Uri(Album + "/").ToString(), OpenLink(form));
        Click(form, "buttonCancel");
        // Cancel on the last page disposes the form.
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void P9_SomeFailedShowsTheNoticeAllFailedTheErrorPage()
    {
        // A path with no file behind it.
        string missing = "<file path='" + Folder + "/missing.jpg'/>";
        PhotoUploader form = Upload(SignIn(list: FileList(missing, "<file path='" + Examples + "/photo2.jpg'/>")), "radioOriginalSize");
        Assert.Same(Get<TabPage>(form, "tabCopySuccess"), Page(form));
        // With one of two failed, the form still shows the success page, now with the error
        // notice.
        Assert.True(Get<Label>(form, "labelFileCopyError").Visible);
        form.Close();
        form = Upload(SignIn(list: FileList(missing)), "radioOriginalSize");
        Assert.Same(Get<TabPage>(form, "tabCopyError"), Page(form));
        // With all failed, the form shows the error page with a specific text, not the generic
        // upload failure.
        Assert.NotEqual(form.GetResString("STR_UPLOADFAIL"), Get<Label>(form, "labelCopyError").Text);
    }

    [Fact]
    public void P9_FailedAlbumCreationShowsUploadFail()
    {
        PhotoUploader form = SignIn();
        // Removing the tokens after sign-in makes Insert's token check throw when the album is
        // created.
        Directory.Delete(Path.Combine(Folder, "picasa", "tokens"), true);
        Upload(form, "radioOriginalSize");
        Assert.Same(Get<TabPage>(form, "tabCopyError"), Page(form));
        // That failure must show the generic STR_UPLOADFAIL text.
        Assert.Equal(form.GetResString("STR_UPLOADFAIL"), Get<Label>(form, "labelCopyError").Text);
    }

    [Fact]
    public void P10_KeysNeverChangeThePage()
    {
        // SignIn ends on the album page, where CheckKeys starts.
        CheckKeys(SignIn());
    }
}
