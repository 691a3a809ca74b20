/*
 * Reads a list of image files from an XML file, signs in to the Picasa web albums service, lets
 * the user pick or create an album and a size limit, then uploads each listed image as JPEG with
 * its description and optional coordinates. The constructor loads the file list and the saved size
 * settings. PhotoUploader_Shown either reuses a stored token and opens the album page or opens the
 * login page. buttonNext_Click moves through the pages according to the selected tab and, from the
 * size page, runs CopyImages. CopyImages makes a temporary JPEG where needed, uploads it and
 * deletes it, and its return code picks the success or error page. The fields authToken and
 * userName tie together login, registry storage and every service query.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Google.GData.Client;
using System.Diagnostics;
using Google.GData.Extensions.Location;
using Google.GData.Photos;

namespace ValleDor {
    /// <summary>
    /// Wizard form whose pages are the tab pages of tabControl; the arrow, Home/End and Ctrl+Tab
    /// keys are blocked in ProcessCmdKey, so pages change only through the buttons.
    /// </summary>
    public class PhotoUploader : System.Windows.Forms.Form {
        /// <summary>
        /// Looks up the localized strings under "ValleDor.Strings" through GetResString, after the
        /// constructor has set the thread's UI culture.
        /// </summary>
        ResourceManager m_ResMan;

        /// <summary>
        /// Standard Win32 message ids for a key press and a key press with Alt or F10, checked in
        /// ProcessCmdKey.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        const int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// One service instance is shared by login, album listing, album creation and photo upload,
        /// so the token set on it applies to all later requests.
        /// </summary>
        PicasaService picasaService = new PicasaService("PhotoUploader");

        /// <summary>
        /// Token from QueryClientLoginToken or from the registry; an empty string means no usable
        /// login.
        /// </summary>
        private string authToken;
        /// <summary>
        /// Account name used to build every album URI, so it must be set before LoadAlbums or
        /// CopyImages runs.
        /// </summary>
        private string userName;
        public int propid;

        private Service service;

        /// <summary>
        /// Images read from the XML list in the constructor; CopyImages uploads them in list order.
        /// </summary>
        private UploadedFiles Files;

        /// <summary>
        /// Entry in the existing-album combo box: display name, album id and web address. The combo
        /// binds to GetName for display and GetAID for SelectedValue.
        /// </summary>
        private class AlbumItem {
            public string Name;
            public string aid;
            public string URL;

            public AlbumItem(string Name, string aid, string URL) {
                this.Name = Name;
                this.aid = aid;
                this.URL = URL;
            }

            public string GetName {
                get {
                    return Name;
                }
            }

            public string GetAID {
                get {
                    return aid;
                }
            }

            public string GetURL {
                get {
                    return URL;
                }
            }

            /// <summary>
            /// Returns the id, so a plain string conversion of an item gives the album id rather
            /// than its name.
            /// </summary>
            public override string ToString() {
                return aid;
            }
        }

        /// <summary>
        /// Pairs a display name with a parameter string; ToString returns the parameter.
        /// </summary>
        private class AlbumVisibility {
            public string Name;
            public string Param;

            public AlbumVisibility(string Name, string Param) {
                this.Name = Name;
                this.Param = Param;
            }

            public string GetName {
                get {
                    return Name;
                }
            }

            public string GetParam {
                get {
                    return Param;
                }
            }

            public override string ToString() {
                return Param;
            }
        }

        /// <summary>
        /// Preset maximum box for the standard-size option; CopyImages and the registry code read
        /// width and height directly from the selected item.
        /// </summary>
        private class PhotoSize {
            public int width;
            public int height;

            public PhotoSize(int width, int height) {
                this.width = width;
                this.height = height;
            }

            public string GetSizeText {
                get {
                    return String.Format("{0}", width, height);
                }
            }

            public int GetWidth {
                get {
                    return width;
                }
            }

            public int GetHeight {
                get {
                    return height;
                }
            }

            public override string ToString() {
                return String.Format("{0}", width, height);
            }
        }



        /// <summary>
        /// One entry of the XML list: source image path, title, description and the coordinate
        /// strings, kept as read from the file.
        /// </summary>
        private class FileAttrib {
            public string Path;
            public string Title;
            public string Description;
            public string Latitude;
            public string Longitude;

            public FileAttrib(string Path, string Title, string Description, string Latitude, string Longitude) {
                this.Path = Path;
                this.Title = Title;
                this.Description = Description;
                this.Longitude = Longitude;
                this.Latitude = Latitude;
            }

            public string GetPath {
                get {
                    return Path;
                }
            }

            public string GetTitle {
                get {
                    return Title;
                }
            }

            public string GetDescription {
                get {
                    return Description;
                }
            }

        }



        /// <summary>
        /// Ordered list of FileAttrib entries filled by ReadXMLFile and read by index through
        /// GetItem.
        /// </summary>
        private class UploadedFiles {
            /// <summary>
            /// Untyped list; every item added is a FileAttrib, and GetItem casts back to that type.
            /// </summary>
            private ArrayList Files = new ArrayList();

            public UploadedFiles() {

            }

            // Get functions
            public int GetCount() {
                return Files.Count;
            }

            /// <summary>
            /// idx must be in 0..GetCount()-1; all five values are copied out, with empty strings
            /// for attributes the file left out.
            /// </summary>
            public void GetItem(int idx, out string Path, out string Title, out string Description, out string Latitude, out string Longitude) {
                FileAttrib Item = (Files[idx] as FileAttrib);
                Path = Item.Path;
                Title = Item.Title;
                Description = Item.Description;
                Latitude = Item.Latitude;
                Longitude = Item.Longitude;

            }

            /// <summary>
            /// Returns false on any read or parse error. Entries added before the error stay in the
            /// list, while the caller treats false as fatal. A file with no "file" elements returns
            /// true and leaves the list empty.
            /// </summary>
            public bool ReadXMLFile(string path) {
                string Path = "";
                string Title = "";
                string Description = "";
                string Latitude = "";
                string Longitude = "";
                // Kept outside the try block so the finally block can close it whatever happens.
                XmlTextReader reader = null;

                try {
                    reader = new XmlTextReader(path);
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    reader.XmlResolver = null;
                    while (reader.Read()) {
                        switch (reader.NodeType) {
                            case XmlNodeType.Element:
                                // Every element named "file", in any letter case, becomes one
                                // entry built from its attributes; other elements and text are
                                // ignored.
                                if (reader.Name.ToLower() == "file") {

                                    // Only the "path" attribute name is compared
                                    // case-insensitively; "T", "D", "CAM_LATITUDE" and
                                    // "CAM_LONGITUDE" must match exactly.
                                    while (reader.MoveToNextAttribute()) {
                                        if (reader.Name.ToLower() == "path") {
                                            Path = reader.Value;
                                        }

                                        if (reader.Name == "T") {
                                            Title = reader.Value;
                                        }

                                        if (reader.Name == "D") {
                                            Description = reader.Value;
                                        }
                                        if (reader.Name == "CAM_LATITUDE") {
                                            Latitude = reader.Value;
                                        }
                                        if (reader.Name == "CAM_LONGITUDE") {
                                            Longitude = reader.Value;
                                        }
                                    }

                                    // An entry is added even when no path attribute was found,
                                    // with Path left as the empty string.
                                    Files.Add(new FileAttrib(Path, Title, Description, Latitude, Longitude));
                                    // The reset keeps attributes of one "file" element from
                                    // carrying over to the next.
                                    Path = "";
                                    Title = "";
                                    Description = "";
                                    Latitude = "";
                                    Longitude = "";
                                }

                                break;

                            case XmlNodeType.Attribute:
                                break;

                            case XmlNodeType.Text:
                                break;

                            case XmlNodeType.EndElement:
                                break;
                        }
                    }

                } catch {
                    // Any exception, including a missing file or malformed XML, is reported only
                    // as false.
                    return false;
                } finally {
                    // The reader is null when the constructor threw, for example because the path
                    // does not exist.
                    if (reader != null) {
                        reader.Close();
                    }
                }
                return true;
            }
        }



        /// <summary>
        /// Returns the string for the thread's current UI culture, falling back through the
        /// resource hierarchy; the result is null when no resource has that id.
        /// </summary>
        public string GetResString(string id) {
            return (m_ResMan.GetString(id));
        }

        /// <summary>
        /// Stores the size choice under the program's key in the current user's hive, creating the
        /// key when it is absent; returns false only when it cannot be created.
        /// </summary>
        public bool SaveToRegistry() {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader", true);

            if (reg == null) {
                reg = Registry.CurrentUser.CreateSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader");
                if (reg == null) {
                    return false;
                };
            }

            // Resize type 0 is original size, 1 a preset and 2 user values; CopyImages uses the
            // same numbering.
            if (radioOriginalSize.Checked) {
                reg.SetValue("ResizeType", 0);
            } else if (radioStandardSize.Checked) {
                reg.SetValue("ResizeType", 1);
                // Requires a selected preset; SelectedIndex -1 would make this indexer throw.
                PhotoSize size = (PhotoSize)comboPhotoSize.Items[comboPhotoSize.SelectedIndex];
                reg.SetValue("ResizeStdMaxWidth", size.width);
                reg.SetValue("ResizeStdMaxHeight", size.height);

            } else {
                reg.SetValue("ResizeType", 2);
            }

            // The custom box texts are stored as strings in every mode, so they survive a switch
            // to another mode.
            reg.SetValue("ResizeMaxWidth", textMaxWidth.Text);
            reg.SetValue("ResizeMaxHeight", textMaxHeight.Text);

            reg.Close();

            return true;
        }

        /// <summary>
        /// Clears all three radio buttons first so that exactly one ends up checked and its
        /// CheckedChanged handler sets the matching enabled state. Returns false when nothing was
        /// saved, and selects the preset option in that case.
        /// </summary>
        public bool LoadFromRegistry() {
            radioOriginalSize.Checked = false;
            radioStandardSize.Checked = false;
            radioUserSize.Checked = false;


            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader");

            // First run: the preset option is chosen and the combo keeps the index set by the
            // constructor.
            if (reg == null) {
                radioStandardSize.Checked = true;
                return false;
            }

            // SetValue with an int stores a DWORD, which GetValue returns as a boxed int, so the
            // cast holds for values written by SaveToRegistry.
            int resizeType = (int)reg.GetValue("ResizeType", 1);

            if (resizeType == 0) {
                radioOriginalSize.Checked = true;
            } else if (resizeType == 1) {
                radioStandardSize.Checked = true;
                // 500x500 is used only when the key lacks these values; the presets are 640, 1024
                // and 1600 square.
                int width = (int)reg.GetValue("ResizeStdMaxWidth", 500);
                int height = (int)reg.GetValue("ResizeStdMaxHeight", 500);

                // A stored size is matched against the presets; when none matches, the combo
                // selection is left unchanged.
                int idx = 0;
                foreach (PhotoSize Item in comboPhotoSize.Items) {
                    if ((Item.width == width) && (Item.height == height)) {
                        comboPhotoSize.SelectedIndex = idx;
                        break;
                    }
                    idx++;
                }
            } else {
                radioUserSize.Checked = true;
            }

            // These values were written as strings, so the string cast matches what SaveToRegistry
            // stores.
            textMaxWidth.Text = (string)reg.GetValue("ResizeMaxWidth", "720");
            textMaxHeight.Text = (string)reg.GetValue("ResizeMaxHeight", "720");

            reg.Close();
            return true;
        }


        /// <summary>
        /// Writes the token and account name to a Login subkey. Called with empty values by
        /// buttonNewConnect_Click to clear a stored login.
        /// </summary>
        public bool SaveLogin() {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader\\Login", true);

            if (reg == null) {
                reg = Registry.CurrentUser.CreateSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader\\Login");
                if (reg == null) {
                    return false;
                };
            }

            // SetValue throws on a null value; the values here come from Login, LoadLogin or
            // ResetLogin.
            reg.SetValue("AuthToken", authToken);
            reg.SetValue("UserName", userName);

            reg.Close();

            return true;
        }

        /// <summary>
        /// Returns false only when the Login subkey is missing; missing values come back as empty
        /// strings, which PhotoUploader_Shown treats as no login.
        /// </summary>
        public bool LoadLogin() {
            RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Picasa Uploader\\Login");

            if (reg == null) {
                return false;
            }

            // Values overwrite the in-memory login even when they are empty.
            authToken = (string)reg.GetValue("AuthToken", "");
            userName = (string)reg.GetValue("UserName", "");

            reg.Close();
            return true;
        }

        /// <summary>
        /// Clears only the in-memory login; the stored copy stays until SaveLogin is called.
        /// </summary>
        public void ResetLogin() {
            authToken = "";
            userName = "";
        }

        /// <summary>
        /// Handles keys before the focused control sees them; returning true swallows the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN) {
                switch (keyData) {
                    case Keys.Up:
                        break;
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.Home:
                    case Keys.End:
                        // Only when the tab strip has focus, so these keys still work normally
                        // inside the text boxes.
                        if (this.ActiveControl is TabControl)
                            return true;
                        break;
                    // Ctrl+Tab is blocked whatever control has focus.
                    case Keys.Tab | Keys.Control:
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Checks the current token by listing the user's albums; any exception, such as an expired
        /// token or no network, counts as failure.
        /// </summary>
        public bool TestLogin() {
            try {
                // Depends on userName having been set, from the registry or from Login.
                AlbumQuery query = new AlbumQuery(PicasaQuery.CreatePicasaUri(userName));
                picasaService.Query(query);

            } catch {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Obtains a ClientLogin token for the given account and installs it on the shared service;
        /// any exception returns false and leaves userName unchanged.
        /// </summary>
        public bool Login(string Username, string Password) {
            try {
                // Setting credentials alone does not send a request; the token query below does
                // the network call.
                picasaService.setUserCredentials(Username, Password);
                authToken = picasaService.QueryClientLoginToken();

                // set the token to the service, this way all future requests are
                // authenticated properly
                picasaService.SetAuthenticationToken(authToken);

                // The account name is read from the login text box, which buttonNext_Click also
                // passes as Username.
                userName = textUserName.Text;

            } catch {
                return false;
            }

            return true;
        }

        /// <summary>
        /// arg is the path of the XML image list and lngstring a culture name. The culture is set
        /// before InitializeComponent so the localized layout and strings load in that language.
        /// </summary>
        public PhotoUploader(string arg, string lngstring) {
            Cursor = Cursors.WaitCursor;

            // An unknown culture name makes this constructor throw, which ends form construction.
            CultureInfo newCulture = new CultureInfo(lngstring);

            if (newCulture != null) {
                Thread.CurrentThread.CurrentCulture = newCulture;
                Thread.CurrentThread.CurrentUICulture = newCulture;
            }

            // Created after the culture switch, so GetString returns strings for the chosen
            // language.
            m_ResMan = new ResourceManager("ValleDor.Strings", GetType().Assembly);
            InitializeComponent();

            // The list is read before any network activity, so a bad list ends the wizard before
            // sign-in.
            Files = new UploadedFiles();
            // On a read error the message is shown, the remaining setup is skipped and the window
            // closes as soon as it is shown, in place of the sign-in.
            if (!Files.ReadXMLFile(arg)) {
                MessageBox.Show(GetResString("STR_READFILELISTERROR"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Removing the normal Shown handler stops the saved-login check and service
                // queries from running.
                Shown -= PhotoUploader_Shown;
                Shown += delegate { Close(); };
                return;
            }

            // Custom-size boxes start disabled; LoadFromRegistry re-enables them when the custom
            // option is restored.
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;

            textMaxWidth.Text = "720";
            textMaxHeight.Text = "720";

            // Preset list bound to the combo box; its order fixes the indexes used here and by
            // LoadFromRegistry.
            ArrayList PS = new ArrayList();

            PS.Add(new PhotoSize(640, 640));
            PS.Add(new PhotoSize(1024, 1024));
            PS.Add(new PhotoSize(1600, 1600));

            // Binding the list makes each PhotoSize an item, which the size code reads back by
            // index.
            comboPhotoSize.DataSource = PS;

            // SelectedValue becomes the preset width. The display text comes from GetSizeText.
            comboPhotoSize.ValueMember = "GetWidth";
            comboPhotoSize.DisplayMember = "GetSizeText";
            // Default preset is the third entry, 1600x1600, unless LoadFromRegistry finds a stored
            // match.
            comboPhotoSize.SelectedIndex = 2;

            // Runs after the combo is filled, because restoring the preset searches the combo
            // items.
            LoadFromRegistry();

            StartPosition = FormStartPosition.CenterScreen;
            Cursor = Cursors.Default;

            buttonNext.Enabled = true;
        }

        /// <summary>
        /// Fills the existing-album combo with the user's albums; returns false on any error,
        /// including an account with no albums.
        /// </summary>
        public bool LoadAlbums() {
            Thread.Sleep(200);

            ArrayList Albums = new ArrayList();

            try {

                AlbumQuery query = new AlbumQuery(PicasaQuery.CreatePicasaUri(userName));
                PicasaFeed feed = picasaService.Query(query);

                foreach (PicasaEntry entry in feed.Entries) {
                    AlbumAccessor ac = new AlbumAccessor(entry);
                    Albums.Add(new AlbumItem(entry.Title.Text, ac.Id.ToString(), entry.AlternateUri.ToString()));
                }

                // Binding replaces any earlier album list, so a second login shows only that
                // account's albums.
                comboExistingAlbum.DataSource = Albums;

                comboExistingAlbum.ValueMember = "GetAID";
                comboExistingAlbum.DisplayMember = "GetName";
                // On an empty list this assignment throws ArgumentOutOfRangeException, caught
                // below, so no albums gives false and the existing-album option is disabled.
                comboExistingAlbum.SelectedIndex = 0;


            } catch {
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressUploading;
        private System.Windows.Forms.Label labelUploadFileNameText;
        private System.Windows.Forms.Label labelUploadFileName;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPagesSelectAlbum;
        private System.Windows.Forms.TextBox textNewAlbumDescription;
        private System.Windows.Forms.Label labelNewAlbumDescription;
        private System.Windows.Forms.ComboBox comboExistingAlbum;
        private System.Windows.Forms.TextBox textNewAlbumLocation;
        private System.Windows.Forms.Label labelNewAlbumLocation;
        private System.Windows.Forms.Label labelNewAlbumName;
        private System.Windows.Forms.TextBox textNewAlbumName;
        private System.Windows.Forms.RadioButton radioExistingAlbum;
        private System.Windows.Forms.RadioButton radioNewAlbum;
        private System.Windows.Forms.TabPage tabPageCopyImages;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelWizardDescription;
        private System.Windows.Forms.Label labelWizardTitle;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelCopyFiles;
        private System.Windows.Forms.TabPage tabCopySuccess;
        private System.Windows.Forms.Label labelEnd;
        private System.Windows.Forms.TabPage tabCopyError;
        private System.Windows.Forms.Label labelCopyError;
        private System.Windows.Forms.LinkLabel linkAlbumURL;
        private System.Windows.Forms.TabPage tabPhotoSize;
        private System.Windows.Forms.RadioButton radioOriginalSize;
        private System.Windows.Forms.Label labelMaxHeight;
        private System.Windows.Forms.Label labelMaxWidth;
        private System.Windows.Forms.RadioButton radioUserSize;
        private System.Windows.Forms.RadioButton radioStandardSize;
        private System.Windows.Forms.TextBox textMaxHeight;
        private System.Windows.Forms.TextBox textMaxWidth;
        private System.Windows.Forms.Button buttonNewConnect;
        private System.Windows.Forms.TabPage tabPageLogin;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.TextBox textUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.CheckBox checkSaveLogin;
        private System.Windows.Forms.ComboBox comboPhotoSize;
        private System.Windows.Forms.TabPage tabStart;
        private System.Windows.Forms.Label labelStartInfo;
        private System.Windows.Forms.Label labelFileCopyError;

        /// <summary>
        /// Builds the controls and applies the localized layout from the form resources; the order
        /// tabs are added gives the wizard pages: start, login, album, size, uploading, success,
        /// error.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoUploader));
            this.progressUploading = new System.Windows.Forms.ProgressBar();
            this.labelUploadFileNameText = new System.Windows.Forms.Label();
            this.labelUploadFileName = new System.Windows.Forms.Label();
            this.buttonNext = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabStart = new System.Windows.Forms.TabPage();
            this.labelStartInfo = new System.Windows.Forms.Label();
            this.tabPageLogin = new System.Windows.Forms.TabPage();
            this.checkSaveLogin = new System.Windows.Forms.CheckBox();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textUserName = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.tabPagesSelectAlbum = new System.Windows.Forms.TabPage();
            this.textNewAlbumDescription = new System.Windows.Forms.TextBox();
            this.labelNewAlbumDescription = new System.Windows.Forms.Label();
            this.comboExistingAlbum = new System.Windows.Forms.ComboBox();
            this.textNewAlbumLocation = new System.Windows.Forms.TextBox();
            this.labelNewAlbumLocation = new System.Windows.Forms.Label();
            this.labelNewAlbumName = new System.Windows.Forms.Label();
            this.textNewAlbumName = new System.Windows.Forms.TextBox();
            this.radioExistingAlbum = new System.Windows.Forms.RadioButton();
            this.radioNewAlbum = new System.Windows.Forms.RadioButton();
            this.tabPhotoSize = new System.Windows.Forms.TabPage();
            this.comboPhotoSize = new System.Windows.Forms.ComboBox();
            this.textMaxHeight = new System.Windows.Forms.TextBox();
            this.textMaxWidth = new System.Windows.Forms.TextBox();
            this.labelMaxHeight = new System.Windows.Forms.Label();
            this.labelMaxWidth = new System.Windows.Forms.Label();
            this.radioUserSize = new System.Windows.Forms.RadioButton();
            this.radioStandardSize = new System.Windows.Forms.RadioButton();
            this.radioOriginalSize = new System.Windows.Forms.RadioButton();
            this.tabPageCopyImages = new System.Windows.Forms.TabPage();
            this.labelCopyFiles = new System.Windows.Forms.Label();
            this.tabCopySuccess = new System.Windows.Forms.TabPage();
            this.labelFileCopyError = new System.Windows.Forms.Label();
            this.linkAlbumURL = new System.Windows.Forms.LinkLabel();
            this.labelEnd = new System.Windows.Forms.Label();
            this.tabCopyError = new System.Windows.Forms.TabPage();
            this.labelCopyError = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelWizardDescription = new System.Windows.Forms.Label();
            this.labelWizardTitle = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNewConnect = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabStart.SuspendLayout();
            this.tabPageLogin.SuspendLayout();
            this.tabPagesSelectAlbum.SuspendLayout();
            this.tabPhotoSize.SuspendLayout();
            this.tabPageCopyImages.SuspendLayout();
            this.tabCopySuccess.SuspendLayout();
            this.tabCopyError.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressUploading
            // 
            resources.ApplyResources(this.progressUploading, "progressUploading");
            this.progressUploading.Name = "progressUploading";
            // 
            // labelUploadFileNameText
            // 
            resources.ApplyResources(this.labelUploadFileNameText, "labelUploadFileNameText");
            this.labelUploadFileNameText.Name = "labelUploadFileNameText";
            // 
            // labelUploadFileName
            // 
            resources.ApplyResources(this.labelUploadFileName, "labelUploadFileName");
            this.labelUploadFileName.Name = "labelUploadFileName";
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabStart);
            this.tabControl.Controls.Add(this.tabPageLogin);
            this.tabControl.Controls.Add(this.tabPagesSelectAlbum);
            this.tabControl.Controls.Add(this.tabPhotoSize);
            this.tabControl.Controls.Add(this.tabPageCopyImages);
            this.tabControl.Controls.Add(this.tabCopySuccess);
            this.tabControl.Controls.Add(this.tabCopyError);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabStop = false;
            // 
            // tabStart
            // 
            resources.ApplyResources(this.tabStart, "tabStart");
            this.tabStart.Controls.Add(this.labelStartInfo);
            this.tabStart.Name = "tabStart";
            this.tabStart.UseVisualStyleBackColor = true;
            // 
            // labelStartInfo
            // 
            resources.ApplyResources(this.labelStartInfo, "labelStartInfo");
            this.labelStartInfo.Name = "labelStartInfo";
            // 
            // tabPageLogin
            // 
            resources.ApplyResources(this.tabPageLogin, "tabPageLogin");
            this.tabPageLogin.Controls.Add(this.checkSaveLogin);
            this.tabPageLogin.Controls.Add(this.textPassword);
            this.tabPageLogin.Controls.Add(this.textUserName);
            this.tabPageLogin.Controls.Add(this.labelPassword);
            this.tabPageLogin.Controls.Add(this.labelUserName);
            this.tabPageLogin.Name = "tabPageLogin";
            this.tabPageLogin.UseVisualStyleBackColor = true;
            // 
            // checkSaveLogin
            // 
            resources.ApplyResources(this.checkSaveLogin, "checkSaveLogin");
            this.checkSaveLogin.Name = "checkSaveLogin";
            this.checkSaveLogin.UseVisualStyleBackColor = true;
            // 
            // textPassword
            // 
            resources.ApplyResources(this.textPassword, "textPassword");
            this.textPassword.Name = "textPassword";
            // 
            // textUserName
            // 
            resources.ApplyResources(this.textUserName, "textUserName");
            this.textUserName.Name = "textUserName";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // labelUserName
            // 
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            // 
            // tabPagesSelectAlbum
            // 
            resources.ApplyResources(this.tabPagesSelectAlbum, "tabPagesSelectAlbum");
            this.tabPagesSelectAlbum.BackColor = System.Drawing.Color.Transparent;
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumDescription);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumDescription);
            this.tabPagesSelectAlbum.Controls.Add(this.comboExistingAlbum);
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumLocation);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumLocation);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumName);
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumName);
            this.tabPagesSelectAlbum.Controls.Add(this.radioExistingAlbum);
            this.tabPagesSelectAlbum.Controls.Add(this.radioNewAlbum);
            this.tabPagesSelectAlbum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPagesSelectAlbum.Name = "tabPagesSelectAlbum";
            this.tabPagesSelectAlbum.UseVisualStyleBackColor = true;
            // 
            // textNewAlbumDescription
            // 
            resources.ApplyResources(this.textNewAlbumDescription, "textNewAlbumDescription");
            this.textNewAlbumDescription.Name = "textNewAlbumDescription";
            // 
            // labelNewAlbumDescription
            // 
            resources.ApplyResources(this.labelNewAlbumDescription, "labelNewAlbumDescription");
            this.labelNewAlbumDescription.Name = "labelNewAlbumDescription";
            // 
            // comboExistingAlbum
            // 
            this.comboExistingAlbum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExistingAlbum.FormattingEnabled = true;
            resources.ApplyResources(this.comboExistingAlbum, "comboExistingAlbum");
            this.comboExistingAlbum.Name = "comboExistingAlbum";
            // 
            // textNewAlbumLocation
            // 
            resources.ApplyResources(this.textNewAlbumLocation, "textNewAlbumLocation");
            this.textNewAlbumLocation.Name = "textNewAlbumLocation";
            // 
            // labelNewAlbumLocation
            // 
            resources.ApplyResources(this.labelNewAlbumLocation, "labelNewAlbumLocation");
            this.labelNewAlbumLocation.Name = "labelNewAlbumLocation";
            // 
            // labelNewAlbumName
            // 
            resources.ApplyResources(this.labelNewAlbumName, "labelNewAlbumName");
            this.labelNewAlbumName.Name = "labelNewAlbumName";
            // 
            // textNewAlbumName
            // 
            resources.ApplyResources(this.textNewAlbumName, "textNewAlbumName");
            this.textNewAlbumName.Name = "textNewAlbumName";
            this.textNewAlbumName.TextChanged += new System.EventHandler(this.textNewAlbumName_TextChanged);
            // 
            // radioExistingAlbum
            // 
            resources.ApplyResources(this.radioExistingAlbum, "radioExistingAlbum");
            this.radioExistingAlbum.Name = "radioExistingAlbum";
            this.radioExistingAlbum.UseVisualStyleBackColor = true;
            this.radioExistingAlbum.CheckedChanged += new System.EventHandler(this.radioExistingAlbum_CheckedChanged);
            // 
            // radioNewAlbum
            // 
            resources.ApplyResources(this.radioNewAlbum, "radioNewAlbum");
            this.radioNewAlbum.Checked = true;
            this.radioNewAlbum.Name = "radioNewAlbum";
            this.radioNewAlbum.TabStop = true;
            this.radioNewAlbum.UseVisualStyleBackColor = true;
            this.radioNewAlbum.CheckedChanged += new System.EventHandler(this.radioNewAlbum_CheckedChanged);
            // 
            // tabPhotoSize
            // 
            resources.ApplyResources(this.tabPhotoSize, "tabPhotoSize");
            this.tabPhotoSize.Controls.Add(this.comboPhotoSize);
            this.tabPhotoSize.Controls.Add(this.textMaxHeight);
            this.tabPhotoSize.Controls.Add(this.textMaxWidth);
            this.tabPhotoSize.Controls.Add(this.labelMaxHeight);
            this.tabPhotoSize.Controls.Add(this.labelMaxWidth);
            this.tabPhotoSize.Controls.Add(this.radioUserSize);
            this.tabPhotoSize.Controls.Add(this.radioStandardSize);
            this.tabPhotoSize.Controls.Add(this.radioOriginalSize);
            this.tabPhotoSize.Name = "tabPhotoSize";
            this.tabPhotoSize.UseVisualStyleBackColor = true;
            // 
            // comboPhotoSize
            // 
            this.comboPhotoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPhotoSize.FormattingEnabled = true;
            resources.ApplyResources(this.comboPhotoSize, "comboPhotoSize");
            this.comboPhotoSize.Name = "comboPhotoSize";
            // 
            // textMaxHeight
            // 
            resources.ApplyResources(this.textMaxHeight, "textMaxHeight");
            this.textMaxHeight.Name = "textMaxHeight";
            this.textMaxHeight.TextChanged += new System.EventHandler(this.textMaxHeight_TextChanged);
            // 
            // textMaxWidth
            // 
            resources.ApplyResources(this.textMaxWidth, "textMaxWidth");
            this.textMaxWidth.Name = "textMaxWidth";
            this.textMaxWidth.TextChanged += new System.EventHandler(this.textMaxWidth_TextChanged);
            // 
            // labelMaxHeight
            // 
            resources.ApplyResources(this.labelMaxHeight, "labelMaxHeight");
            this.labelMaxHeight.Name = "labelMaxHeight";
            // 
            // labelMaxWidth
            // 
            resources.ApplyResources(this.labelMaxWidth, "labelMaxWidth");
            this.labelMaxWidth.Name = "labelMaxWidth";
            // 
            // radioUserSize
            // 
            resources.ApplyResources(this.radioUserSize, "radioUserSize");
            this.radioUserSize.Name = "radioUserSize";
            this.radioUserSize.UseVisualStyleBackColor = true;
            this.radioUserSize.CheckedChanged += new System.EventHandler(this.radioUserSize_CheckedChanged);
            // 
            // radioStandardSize
            // 
            resources.ApplyResources(this.radioStandardSize, "radioStandardSize");
            this.radioStandardSize.Name = "radioStandardSize";
            this.radioStandardSize.UseVisualStyleBackColor = true;
            this.radioStandardSize.CheckedChanged += new System.EventHandler(this.radioStandardSize_CheckedChanged);
            // 
            // radioOriginalSize
            // 
            resources.ApplyResources(this.radioOriginalSize, "radioOriginalSize");
            this.radioOriginalSize.Checked = true;
            this.radioOriginalSize.Name = "radioOriginalSize";
            this.radioOriginalSize.TabStop = true;
            this.radioOriginalSize.UseVisualStyleBackColor = true;
            this.radioOriginalSize.CheckedChanged += new System.EventHandler(this.radioOriginalSize_CheckedChanged);
            // 
            // tabPageCopyImages
            // 
            resources.ApplyResources(this.tabPageCopyImages, "tabPageCopyImages");
            this.tabPageCopyImages.BackColor = System.Drawing.Color.Transparent;
            this.tabPageCopyImages.Controls.Add(this.labelCopyFiles);
            this.tabPageCopyImages.Controls.Add(this.progressUploading);
            this.tabPageCopyImages.Controls.Add(this.labelUploadFileNameText);
            this.tabPageCopyImages.Controls.Add(this.labelUploadFileName);
            this.tabPageCopyImages.Name = "tabPageCopyImages";
            this.tabPageCopyImages.UseVisualStyleBackColor = true;
            // 
            // labelCopyFiles
            // 
            resources.ApplyResources(this.labelCopyFiles, "labelCopyFiles");
            this.labelCopyFiles.Name = "labelCopyFiles";
            // 
            // tabCopySuccess
            // 
            resources.ApplyResources(this.tabCopySuccess, "tabCopySuccess");
            this.tabCopySuccess.BackColor = System.Drawing.Color.Transparent;
            this.tabCopySuccess.Controls.Add(this.labelFileCopyError);
            this.tabCopySuccess.Controls.Add(this.linkAlbumURL);
            this.tabCopySuccess.Controls.Add(this.labelEnd);
            this.tabCopySuccess.Name = "tabCopySuccess";
            this.tabCopySuccess.UseVisualStyleBackColor = true;
            // 
            // labelFileCopyError
            // 
            resources.ApplyResources(this.labelFileCopyError, "labelFileCopyError");
            this.labelFileCopyError.ForeColor = System.Drawing.Color.Red;
            this.labelFileCopyError.Name = "labelFileCopyError";
            // 
            // linkAlbumURL
            // 
            resources.ApplyResources(this.linkAlbumURL, "linkAlbumURL");
            this.linkAlbumURL.Name = "linkAlbumURL";
            this.linkAlbumURL.TabStop = true;
            this.linkAlbumURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAlbumURL_LinkClicked);
            // 
            // labelEnd
            // 
            resources.ApplyResources(this.labelEnd, "labelEnd");
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Click += new System.EventHandler(this.labelEnd_Click);
            // 
            // tabCopyError
            // 
            resources.ApplyResources(this.tabCopyError, "tabCopyError");
            this.tabCopyError.BackColor = System.Drawing.Color.Transparent;
            this.tabCopyError.Controls.Add(this.labelCopyError);
            this.tabCopyError.Name = "tabCopyError";
            this.tabCopyError.UseVisualStyleBackColor = true;
            // 
            // labelCopyError
            // 
            resources.ApplyResources(this.labelCopyError, "labelCopyError");
            this.labelCopyError.Name = "labelCopyError";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel1.Controls.Add(this.labelWizardDescription);
            this.panel1.Controls.Add(this.labelWizardTitle);
            this.panel1.Name = "panel1";
            // 
            // labelWizardDescription
            // 
            resources.ApplyResources(this.labelWizardDescription, "labelWizardDescription");
            this.labelWizardDescription.ForeColor = System.Drawing.SystemColors.Control;
            this.labelWizardDescription.Name = "labelWizardDescription";
            // 
            // labelWizardTitle
            // 
            resources.ApplyResources(this.labelWizardTitle, "labelWizardTitle");
            this.labelWizardTitle.ForeColor = System.Drawing.SystemColors.Control;
            this.labelWizardTitle.Name = "labelWizardTitle";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNewConnect
            // 
            resources.ApplyResources(this.buttonNewConnect, "buttonNewConnect");
            this.buttonNewConnect.Name = "buttonNewConnect";
            this.buttonNewConnect.UseVisualStyleBackColor = true;
            this.buttonNewConnect.Click += new System.EventHandler(this.buttonNewConnect_Click);
            // 
            // PhotoUploader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonNewConnect);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonNext);
            this.Name = "PhotoUploader";
            this.Load += new System.EventHandler(this.PhotoUploader_Load);
            this.Shown += new System.EventHandler(this.PhotoUploader_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabStart.ResumeLayout(false);
            this.tabPageLogin.ResumeLayout(false);
            this.tabPageLogin.PerformLayout();
            this.tabPagesSelectAlbum.ResumeLayout(false);
            this.tabPagesSelectAlbum.PerformLayout();
            this.tabPhotoSize.ResumeLayout(false);
            this.tabPhotoSize.PerformLayout();
            this.tabPageCopyImages.ResumeLayout(false);
            this.tabPageCopyImages.PerformLayout();
            this.tabCopySuccess.ResumeLayout(false);
            this.tabCopySuccess.PerformLayout();
            this.tabCopyError.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private void friendList1_Load(object sender, EventArgs e) {

        }

        private void photoAlbum1_Load(object sender, EventArgs e) {

        }

        private void label1_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// The new-album option is checked by default, so the album combo starts disabled.
        /// </summary>
        private void PhotoUploader_Load(object sender, EventArgs e) {
            comboExistingAlbum.Enabled = false;
        }

        /// <summary>
        /// Runs once after the window first appears, so the start page is visible while a saved
        /// login is checked over the network.
        /// </summary>
        private void PhotoUploader_Shown(object sender, EventArgs e) {
            this.Update();

            // The stored token is reused only when both the token and the account name are
            // non-empty.
            if (LoadLogin() && (authToken != "") && (userName != "")) {

                // The token must be on the service before TestLogin, which queries with it.
                picasaService.SetAuthenticationToken(authToken);

                // A working token skips the login page and goes straight to album selection.
                if (TestLogin()) {
                    labelStartInfo.Text = GetResString("STR_LOADIGALBUMS");
                    labelStartInfo.Update();

                    // Album loading failure still allows a new album to be created.
                    if (!LoadAlbums()) {
                        radioExistingAlbum.Enabled = false;
                    };

                    UpdateAlbumNextState();
                    buttonNewConnect.Visible = true;


                    labelWizardTitle.Text = GetResString("STR_ALBUMSELECTTITLE1");
                    labelWizardDescription.Text = GetResString("STR_ALBUMSELECTTITLE2");

                    tabControl.SelectedTab = tabPagesSelectAlbum;
                } else {
                    // A rejected token is cleared in memory; the user must sign in again on the
                    // login page.
                    ResetLogin();

                    buttonNewConnect.Visible = false;
                    tabControl.SelectedTab = tabPageLogin;
                }
            } else {
                buttonNewConnect.Visible = false;
                tabControl.SelectedTab = tabPageLogin;
            }
        }

        /// <summary>
        /// Runs whenever this button's checked state changes, in either direction; it does not read
        /// Checked and always applies the new-album layout.
        /// </summary>
        private void radioNewAlbum_CheckedChanged(object sender, EventArgs e) {
            textNewAlbumName.Enabled = true;
            labelNewAlbumName.Enabled = true;
            textNewAlbumLocation.Enabled = true;
            labelNewAlbumName.Enabled = true;
            textNewAlbumDescription.Enabled = true;
            labelNewAlbumDescription.Enabled = true;
            labelNewAlbumLocation.Enabled = true;

            comboExistingAlbum.Enabled = false;
            UpdateAlbumNextState();
        }

        /// <summary>
        /// Runs on every checked-state change of this button and always applies the existing-album
        /// layout, then refreshes the Next button.
        /// </summary>
        private void radioExistingAlbum_CheckedChanged(object sender, EventArgs e) {
            textNewAlbumName.Enabled = false;
            labelNewAlbumName.Enabled = false;
            textNewAlbumLocation.Enabled = false;
            labelNewAlbumName.Enabled = false;
            textNewAlbumDescription.Enabled = false;
            labelNewAlbumDescription.Enabled = false;
            labelNewAlbumLocation.Enabled = false;

            comboExistingAlbum.Enabled = true;
            UpdateAlbumNextState();
        }


        public void buttonStart_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Returns the first installed codec whose format id equals the requested format's GUID, or
        /// null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format) {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
            foreach (ImageCodecInfo codec in codecs) {
                if (codec.FormatID == format.Guid) {
                    return codec;
                }
            }
            return null;
        }


        /// <summary>
        /// Next is disabled only in custom-size mode while a box is empty; non-numeric text still
        /// enables it and is handled later by CopyImages.
        /// </summary>
        public void UpdatePhotoSizeNextState() {
            if (radioUserSize.Checked) {
                if ((textMaxWidth.Text == "") || (textMaxHeight.Text == "")) {
                    buttonNext.Enabled = false;
                } else {
                    buttonNext.Enabled = true;
                }
            } else {
                buttonNext.Enabled = true;
            }
        }

        /// <summary>
        /// Next is disabled only while a new album is selected and its name is empty.
        /// </summary>
        public void UpdateAlbumNextState() {

            if (radioNewAlbum.Checked) {
                if (textNewAlbumName.Text == "") {
                    buttonNext.Enabled = false;
                } else {
                    buttonNext.Enabled = true;
                }
            } else {
                buttonNext.Enabled = true;
            }
        }

        /// <summary>
        /// Weights of a 3x3 kernel plus a divisor and an offset; the result for each channel is
        /// (weighted sum / Factor) + Offset, clipped to 0..255.
        /// </summary>
        public class ConvMatrix {
            public int TopLeft;
            public int TopMid;
            public int TopRight;
            public int MidLeft;
            /// <summary>
            /// Default kernel copies the centre pixel unchanged, with Factor 1 and Offset 0.
            /// </summary>
            public int Pixel = 1;
            public int MidRight;
            public int BottomLeft;
            public int BottomMid;
            public int BottomRight;
            public int Factor = 1;
            public int Offset = 0;
            public void SetAll(int nVal) {
                TopLeft = TopMid = TopRight =
                           MidLeft = Pixel = MidRight =
                            BottomLeft = BottomMid =
                                BottomRight = nVal;

            }
        }

        /// <summary>
        /// Applies the kernel in place to b, reading from an unchanged copy so each output uses
        /// original neighbour values. The outer one-pixel border is left as it was. Returns false
        /// only when Factor is 0.
        /// </summary>
        public static bool Conv3x3(Bitmap b, ConvMatrix m) {
            // Avoid divide by zero errors
            if (0 == m.Factor)
                return false;

            // The clone is the read source; writing into b while reading b would feed changed
            // pixels into later sums.
            Bitmap bSrc = (Bitmap)b.Clone();
            unsafe {
                // Both bitmaps are locked as 24-bit, three bytes per pixel, which the fixed
                // offsets 0..8 below rely on.
                BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                BitmapData bmSrc = bSrc.LockBits(new Rectangle(0, 0, bSrc.Width, bSrc.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                int stride = bmData.Stride;
                int stride2 = stride * 2;
                System.IntPtr Scan0 = bmData.Scan0;
                System.IntPtr SrcScan0 = bmSrc.Scan0;

                byte* p = (byte*)(void*)Scan0;
                byte* pSrc = (byte*)(void*)SrcScan0;

                // Bytes left at the end of a row after the processed pixels, including stride
                // padding. Example: width 10 gives a stride of 32, 8 processed pixels use 24
                // bytes, so nOffset is 8.
                int nOffset = stride - (b.Width - 2) * 3;
                int nWidth = b.Width - 2;
                int nHeight = b.Height - 2;

                int nPixel;

                // Each pass reads the 3x3 block whose top-left corner is at pSrc and writes its
                // centre, one row down and one pixel right.
                for (int y = 0; y < nHeight; ++y) {
                    for (int x = 0; x < nWidth; ++x) {
                        // Same channel byte of all nine neighbours; integer division truncates
                        // toward zero before the offset is added.
                        nPixel = ((((pSrc[2] * m.TopLeft) +
                            (pSrc[5] * m.TopMid) +
                            (pSrc[8] * m.TopRight) +
                            (pSrc[2 + stride] * m.MidLeft) +
                            (pSrc[5 + stride] * m.Pixel) +
                            (pSrc[8 + stride] * m.MidRight) +
                            (pSrc[2 + stride2] * m.BottomLeft) +
                            (pSrc[5 + stride2] * m.BottomMid) +
                            (pSrc[8 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        // Clipping keeps negative or oversized sums from wrapping when cast to a
                        // byte.
                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        // Writes the centre pixel's channel at byte 2 within the pixel; the two
                        // blocks below handle bytes 1 and 0.
                        p[5 + stride] = (byte)nPixel;

                        nPixel = ((((pSrc[1] * m.TopLeft) +
                            (pSrc[4] * m.TopMid) +
                            (pSrc[7] * m.TopRight) +
                            (pSrc[1 + stride] * m.MidLeft) +
                            (pSrc[4 + stride] * m.Pixel) +
                            (pSrc[7 + stride] * m.MidRight) +
                            (pSrc[1 + stride2] * m.BottomLeft) +
                            (pSrc[4 + stride2] * m.BottomMid) +
                            (pSrc[7 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        p[4 + stride] = (byte)nPixel;

                        nPixel = ((((pSrc[0] * m.TopLeft) +
                            (pSrc[3] * m.TopMid) +
                            (pSrc[6] * m.TopRight) +
                            (pSrc[0 + stride] * m.MidLeft) +
                            (pSrc[3 + stride] * m.Pixel) +
                            (pSrc[6 + stride] * m.MidRight) +
                            (pSrc[0 + stride2] * m.BottomLeft) +
                            (pSrc[3 + stride2] * m.BottomMid) +
                            (pSrc[6 + stride2] * m.BottomRight)) / m.Factor) + m.Offset);

                        if (nPixel < 0) nPixel = 0;
                        if (nPixel > 255) nPixel = 255;

                        p[3 + stride] = (byte)nPixel;

                        // Move one pixel right in both buffers; the block read next overlaps this
                        // one by two columns.
                        p += 3;
                        pSrc += 3;
                    }
                    // Skips the two unprocessed edge pixels and any padding, landing at the start
                    // of the next row.
                    p += nOffset;
                    pSrc += nOffset;
                }

                // Unlock before Dispose so the pixel changes are committed to b.
                b.UnlockBits(bmData);
                bSrc.UnlockBits(bmSrc);
                bSrc.Dispose();
                return true;
            }
        }


        /// <summary>
        /// Sharpens with centre weight 15, the four edge neighbours -1 and divisor 11. The weights
        /// sum to 11, so a flat area of 100 stays (1500 - 400) / 11 = 100, while a 200 centre among
        /// 100s becomes (3000 - 400) / 11 = 236.
        /// </summary>
        public static bool Sharpen(Bitmap b, int nWeight) {
            ConvMatrix m = new ConvMatrix();
            m.SetAll(0);
            // Diagonal weights stay 0 after SetAll(0).
            m.Pixel = 15;
            m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = -1;
            m.Factor = 11;

            return Conv3x3(b, m);
        }

        /// <summary>
        /// Returns the path of a new temporary JPEG scaled to fit Width x Height with the aspect
        /// ratio kept, or the original path when no resize is needed or any step fails.
        /// </summary>
        public string ResizeImage(string path, int Width, int Height) {
            Image SourceImage = Image.FromFile(path);

            int OriginalWidth = SourceImage.Width;
            int OriginalHeight = SourceImage.Height;

            // Returns unchanged only when both sides are strictly smaller; an image exactly at the
            // limit is still re-encoded at scale 1.
            if ((OriginalWidth < Width) && (OriginalHeight < Height)) {
                SourceImage.Dispose();
                return path;
            }

            Bitmap tempImage = null;
            try {
                // Ratios of size to limit; the larger one shows which side limits the scale.
                // Example: 4000x3000 into 1600x1600 gives 2.5 and 1.875.
                float percWidth = (float)OriginalWidth / (float)Width;
                float percHeight = (float)OriginalHeight / (float)Height;

                float proc;
                // Example continued: width limits, proc = 1600 / 4000 = 0.4, giving 1600x1200.
                if (percWidth > percHeight) {
                    proc = (float)Width / (float)OriginalWidth;
                } else {
                    proc = (float)Height / (float)OriginalHeight;
                }

                // Adding 0.5 before truncation rounds to the nearest pixel.
                int imageWidth = (int)(OriginalWidth * proc + 0.5f);
                int imageHeight = (int)(OriginalHeight * proc + 0.5f);

                // The clamp keeps rounding from exceeding the limit by one pixel.
                if (imageWidth > Width) {
                    imageWidth = Width;
                }

                if (imageHeight > Height) {
                    imageHeight = Height;
                }

                // jpeg support only 24 or 32 pixels per pixel !!!
                tempImage = new Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                tempImage.SetResolution(SourceImage.HorizontalResolution, SourceImage.VerticalResolution);

                // DrawImage below fills the whole bitmap, so the clear colour is covered.
                Graphics graphicsImg = Graphics.FromImage(tempImage);
                graphicsImg.Clear(Color.Red);
                graphicsImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

                ImageAttributes graphattr = new ImageAttributes();
                // Mirrored edge sampling keeps the filter from blending the outer pixels with
                // empty space, which would darken the border.
                graphattr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                Rectangle rectDestination = new Rectangle(new Point(0, 0), new Size(imageWidth, imageHeight));
                graphicsImg.DrawImage(SourceImage, rectDestination, 0, 0, OriginalWidth, OriginalHeight, GraphicsUnit.Pixel, graphattr);
                graphicsImg.Dispose();
                graphattr.Dispose();

                // Copies the source metadata items onto the new bitmap, skipping items with no
                // data.
                foreach (PropertyItem item in SourceImage.PropertyItems) {
                    if (item.Len == 0) {
                        continue;
                    }

                    if (item.Value == null) {
                        continue;
                    }

                    tempImage.SetPropertyItem(item);
                }

                // GetTempFileName returns a unique name ending in ".tmp" and creates that empty
                // file, which is deleted. Only the text after the last dot is replaced, so the
                // uploaded file name ends in ".jpg".
                string destfile = Path.GetTempFileName();
                File.Delete(destfile);
                int idx = destfile.LastIndexOf(".");
                if (idx > 0) {
                    string prefix = destfile.Substring(0, idx + 1);
                    destfile = prefix + "jpg";
                }

                // Quality 95 is used for the JPEG written here and in ConvertImageToJPEG.
                ImageCodecInfo jpginfo = GetEncoder(ImageFormat.Jpeg);
                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 95L);
                myEncoderParameters.Param[0] = myEncoderParameter;

                // Sharpens the reduced image before saving; its weight argument is not read by
                // Sharpen.
                Sharpen(tempImage, 9);

                tempImage.Save(destfile, jpginfo, myEncoderParameters);

                return (destfile);
            } catch {
                // Any failure falls back to the source path; CopyImages then uploads the original
                // and does not delete it.
                return path;
            } finally {
                SourceImage.Dispose();
                if (tempImage != null) {
                    tempImage.Dispose();
                }
            };
        }

        /// <summary>
        /// Re-encodes the image at path as a quality-95 JPEG in a temporary ".jpg" file and returns
        /// that path, or returns path itself on any error during conversion.
        /// </summary>
        public string ConvertImageToJPEG(string path) {
            Image SourceImage = Image.FromFile(path);

            try {
                // Same temporary naming as in ResizeImage: the created ".tmp" file is removed and
                // a ".jpg" name with the same stem is used.
                string destfile = Path.GetTempFileName();
                File.Delete(destfile);
                int idx = destfile.LastIndexOf(".");
                if (idx > 0) {
                    string prefix = destfile.Substring(0, idx + 1);
                    destfile = prefix + "jpg";
                }

                ImageCodecInfo jpgcodec = GetEncoder(ImageFormat.Jpeg);
                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters myEncoderParameters = new EncoderParameters(1);

                EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 95L);
                myEncoderParameters.Param[0] = myEncoderParameter;

                SourceImage.Save(destfile, jpgcodec, myEncoderParameters);

                return (destfile);
            } catch {
                // The caller uploads the original file in this case, keeping its own format.
                return path;
            } finally {
                SourceImage.Dispose();
            };
        }

        /// <summary>
        /// Uploads every listed image into the chosen or new album and reports the outcome: 0 all
        /// uploaded, 1 some failed, 2 all failed, 3 album creation or the setup failed. albumurl is
        /// the album's web address, or empty when unknown.
        /// </summary>
        public int CopyImages(out string albumurl) {
            string albumId = "";
            albumurl = "";

            // Blocks a second click while the upload runs on the UI thread.
            buttonNext.Enabled = false;

            labelWizardTitle.Text = GetResString("STR_IMAGEUPLOADINGTITLE1");
            labelWizardDescription.Text = GetResString("STR_IMAGEUPLOADINGTITLE2");
            tabControl.SelectedTab = tabPageCopyImages;
            // Paints the uploading page before the blocking work starts.
            Application.DoEvents();

            int cnt;
            // Fallback limits used when custom sizes are zero or negative.
            int MaxX = 720;
            int MaxY = 720;
            int FailedCount = 0;

            int ResizeType;
            // The resize mode follows the same 0, 1, 2 numbering stored by SaveToRegistry.
            if (radioOriginalSize.Checked) {
                ResizeType = 0;
            } else if (radioStandardSize.Checked) {

                PhotoSize item = (PhotoSize)comboPhotoSize.Items[comboPhotoSize.SelectedIndex];

                ResizeType = 1;
                MaxX = item.width;
                MaxY = item.height;
            } else {
                // Custom sizes are parsed here. Example: "0" gives 720, while non-numeric text
                // throws and both sides become 500, even if the width parsed.
                ResizeType = 2;
                try {
                    MaxX = Convert.ToInt32(textMaxWidth.Text);
                    if (MaxX <= 0) {
                        MaxX = 720;
                    }
                    MaxY = Convert.ToInt32(textMaxHeight.Text);
                    if (MaxY <= 0) {
                        MaxY = 720;
                    }
                } catch {
                    MaxX = 500;
                    MaxY = 500;
                }
            }

            try {
                // The new-album fields are enabled only while the new-album option is selected, so
                // this tells the two modes apart.
                if (textNewAlbumName.Enabled) {

                    AlbumEntry albumEntry = new AlbumEntry();
                    albumEntry.Title.Text = textNewAlbumName.Text;
                    albumEntry.Summary.Text = textNewAlbumDescription.Text;
                    
                    // set the access level
                    AlbumAccessor aa = new AlbumAccessor(albumEntry);
                    // New albums are always created with public access.
                    aa.Access = "public";

                    // Posting to the user's feed URI creates the album; the returned entry
                    // supplies the id used for the photo uploads.
                    Uri postUri1 = new Uri(PicasaQuery.CreatePicasaUri(userName));

                    // send the request and receive the response:
                    AlbumEntry insertedEntry = picasaService.Insert(postUri1, albumEntry);
                    AlbumAccessor acc = new AlbumAccessor(insertedEntry);
                    albumId = acc.Id.ToString();
                    albumurl = insertedEntry.AlternateUri.ToString();
                    
                } else {
                    // With no selection albumId and albumurl stay empty.
                    if (this.comboExistingAlbum.SelectedIndex != -1) {
                        albumId = this.comboExistingAlbum.SelectedValue.ToString();
                        AlbumItem item = (AlbumItem)comboExistingAlbum.Items[comboExistingAlbum.SelectedIndex];
                        albumurl = item.URL;
                    }
                }

                // An empty list leaves FailedCount at 0, so the method returns 0 without any
                // upload.
                cnt = Files.GetCount();

                progressUploading.Minimum = 0;
                // Maximum equals the file count so Value = idx + 1 reaches the end after the last
                // file.
                progressUploading.Maximum = cnt;

                string Path;
                string Title;
                string Description;

                string Geo_lat;
                string Geo_long;

                // And upload loop
                for (int idx = 0; idx < cnt; idx++) {
                    // Lets the window repaint and respond between uploads, since the loop runs on
                    // the UI thread.
                    Application.DoEvents();

                    Files.GetItem(idx, out Path, out Title, out Description, out Geo_lat, out Geo_long);
                    labelUploadFileName.Text = Path;
                    labelUploadFileName.Update();

                    // needconvert matters when ResizeType is 0, and in the resize modes when
                    // ResizeImage leaves the original file as it is.
                    bool needconvert = false;
                    // Extension is the text after the last dot. Example: "IMG.PNG" gives "png", so
                    // it is converted. A path with no dot, or whose only dot is its first
                    // character, is uploaded as JPEG unchanged.
                    int i = Path.LastIndexOf(".");
                    if (i > 0) {
                        string ext = Path.Substring(i + 1, Path.Length - (i + 1));
                        if ((ext.ToLower() != "jpg") && (ext.ToLower() != "jpeg")) {
                            needconvert = true;
                        }

                    }

                    // filename differs from Path only when a temporary JPEG was made; the finally
                    // block relies on that to delete it.
                    string filename = Path;
                    FileStream fileStream = null;
                    try {
                        if (ResizeType == 0) {
                            if (needconvert) {
                                filename = ConvertImageToJPEG(Path);
                            } else {
                                filename = Path;
                            }
                        } else {
                            // A resized result is already JPEG; a non-JPEG source that was not
                            // resized, or whose resize failed, still needs converting.
                            filename = ResizeImage(Path, MaxX, MaxY);
                            if (needconvert && (filename == Path)) {
                                filename = ConvertImageToJPEG(Path);
                            }
                        }

                        // Photos are posted to the album's feed for this user and album id.
                        Uri postUri = new Uri(PicasaQuery.CreatePicasaUri(userName, albumId));

                        // open the file
                        FileInfo fileInfo = new FileInfo(filename);
                        // The stream stays open until the finally block, after the upload has
                        // finished.
                        fileStream = fileInfo.OpenRead();

                        // Uploaded with the JPEG content type, using the temporary file's path as
                        // the slug when a copy was made.
                        PicasaEntry entry = (PicasaEntry)picasaService.Insert(postUri, fileStream, "image/jpeg", filename);
                        entry.Summary.Text = Description;

                        // Culture-neutral parsing: "." is the decimal separator regardless of the
                        // culture set in the constructor. Example: "45.5" parses to 45.5.
                        var nfi = new NumberFormatInfo();
                        nfi.NumberDecimalSeparator = ".";
                        nfi.NumberGroupSeparator = "";
                        nfi.NumberGroupSizes = new int[] { 3 };

                        // Errors while setting the location or saving the entry are ignored, so
                        // the photo still counts as uploaded.
                        try {
                            if (entry.Location == null)
                                entry.Location = new GeoRssWhere();

                            // Empty coordinates leave that value unset; only the entry's own data
                            // and description are then saved.
                            if(Geo_lat != "")
                                entry.Location.Latitude = Convert.ToDouble(Geo_lat, nfi);
                            if(Geo_long != "")
                                entry.Location.Longitude = Convert.ToDouble(Geo_long, nfi);

                            // Sends the description and location changes to the service in a
                            // second request after the upload.
                            entry.Update();
                        }
                        catch {}

                    } catch {
                        // Counts files whose upload threw, for the failure codes below.
                        FailedCount++;
                    } finally {
                        // clean up, also after a failed upload
                        if (fileStream != null) {
                            fileStream.Close();
                        }
                        // Only temporary copies are deleted, never the user's original file.
                        if (filename != Path) {
                            File.Delete(filename);
                        }
                    }

                    // The bar advances for failed files too, so it always reaches Maximum.
                    progressUploading.Value = idx + 1;
                    Application.DoEvents();
                    progressUploading.Refresh();
                    progressUploading.Update();

                    // A short pause between uploads, with messages processed before and after it.
                    Thread.Sleep(200);
                    Application.DoEvents();

                }
            } catch {
                // Reached when the album insert or setup throws; files already uploaded stay
                // online.
                return 3;
            }

            // Example: 5 files with 2 failures returns 1; 5 failures returns 2.
            if (FailedCount == 0) return 0;
            if (FailedCount < cnt) return 1;

            return 2;
        }

        /// <summary>
        /// Shows the end page; result 1 reveals the red note that some files failed. An empty
        /// albumurl hides the link.
        /// </summary>
        public void CopySuccess(string albumurl, int result) {
            labelWizardTitle.Text = GetResString("STR_COPYSUCCESSTITLE1");
            labelWizardDescription.Text = GetResString("STR_COPYSUCCESSTITLE2");
            tabControl.SelectedTab = tabCopySuccess;
            buttonNext.Visible = false;
            buttonCancel.Text = GetResString("STR_END");

            if (result != 0) {
                labelFileCopyError.Visible = true;
            }

            // The link text opens albumurl through linkAlbumURL_LinkClicked.
            linkAlbumURL.Links.Add(0, linkAlbumURL.Text.Length, albumurl);
            if (albumurl == "") {
                linkAlbumURL.Visible = false;
            };
        }

        /// <summary>
        /// Shows the error page for results 2 and 3; only 3 replaces the page text with the
        /// upload-failure message.
        /// </summary>
        public void CopyError(int result) {
            labelWizardTitle.Text = GetResString("STR_COPYERRORTITLE1");
            labelWizardDescription.Text = GetResString("STR_COPYERRORTITLE2");
            tabControl.SelectedTab = tabCopyError;
            buttonNext.Visible = false;
            buttonCancel.Text = GetResString("STR_END");

            if (result == 3) {
                labelCopyError.Text = GetResString("STR_UPLOADFAIL");
            }
        }


        /// <summary>
        /// Next acts on the page shown: login signs in, album selection checks the name, and any
        /// other page starts the upload.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e) {
            // The login page signs in with the typed credentials and loads the album list before
            // moving on.
            if (tabControl.SelectedTab == tabPageLogin) {
                if (Login(textUserName.Text, textPassword.Text)) {
                    // The token is stored only when the user asked for it; PhotoUploader_Shown
                    // reuses it on the next start.
                    if (checkSaveLogin.Checked) {
                        SaveLogin();
                    }
                    // If no albums can be listed, only the new-album option remains available.
                    if (!LoadAlbums()) {
                        radioExistingAlbum.Enabled = false;
                    };

                    labelWizardTitle.Text = GetResString("STR_ALBUMSELECTTITLE1");
                    labelWizardDescription.Text = GetResString("STR_ALBUMSELECTTITLE2");
                    tabControl.SelectedTab = tabPagesSelectAlbum;

                } else {
                    MessageBox.Show(GetResString("STR_CONNECTERROR"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }


            } else if (tabControl.SelectedTab == tabPagesSelectAlbum) {
                // A new album needs a name; the check repeats the rule used to disable Next.
                if (textNewAlbumName.Enabled && (textNewAlbumName.Text == "")) {
                    MessageBox.Show(GetResString("STR_MISSINGALBUMNAME"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // Once past album selection the switch-account button is hidden.
                buttonNewConnect.Visible = false;
                labelWizardTitle.Text = GetResString("STR_RESIZETITLE1");
                labelWizardDescription.Text = GetResString("STR_RESIZETITLE2");
                tabControl.SelectedTab = tabPhotoSize;

                // Sets Next according to the restored size choice and box contents.
                UpdatePhotoSizeNextState();


            } else {
                // The remaining case is the size page, where Next starts the upload; the first
                // click disables Next.
                buttonNext.Enabled = false;
                Application.DoEvents();

                // The size choice is saved before uploading, so it is kept even when the upload
                // fails.
                SaveToRegistry();

                string albumurl;
                int result = CopyImages(out albumurl);

                // Partial failure (1) still counts as success, with a warning shown.
                if (result >= 2) {
                    CopyError(result);
                } else {
                    CopySuccess(albumurl, result);
                }
            }
        }

        /// <summary>
        /// Closes the window at any step, including after the upload.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void labelEnd_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// LinkData is the album address added in CopySuccess; nothing happens when it is not a
        /// string.
        /// </summary>
        private void linkAlbumURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            string target = e.Link.LinkData as string;
            // Process.Start opens the address through the shell's default handler on Windows.
            if (target != null) {
                try {
                    Process.Start(target);
                } catch (Win32Exception) {
                    // Mono's shell execute starts no opener, so the desktop's opener is called.
                    Process.Start("xdg-open", target);
                }
            }
        }

        /// <summary>
        /// Original size: neither the preset combo nor the custom boxes apply.
        /// </summary>
        private void radioOriginalSize_CheckedChanged(object sender, EventArgs e) {
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;
            comboPhotoSize.Enabled = false;

            UpdatePhotoSizeNextState();
        }

        /// <summary>
        /// Preset size: only the combo is enabled.
        /// </summary>
        private void radioStandardSize_CheckedChanged(object sender, EventArgs e) {
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;
            comboPhotoSize.Enabled = true;

            UpdatePhotoSizeNextState();
        }

        /// <summary>
        /// Custom size: only the boxes are enabled, and Next depends on both being non-empty.
        /// </summary>
        private void radioUserSize_CheckedChanged(object sender, EventArgs e) {
            textMaxWidth.Enabled = true;
            labelMaxWidth.Enabled = true;
            textMaxHeight.Enabled = true;
            labelMaxHeight.Enabled = true;
            comboPhotoSize.Enabled = false;

            UpdatePhotoSizeNextState();
        }

        /// <summary>
        /// Switches account: clears the login in memory and in the registry, so the next start also
        /// asks for a login.
        /// </summary>
        private void buttonNewConnect_Click(object sender, EventArgs e) {
            ResetLogin();
            // Writes empty strings, which PhotoUploader_Shown treats as no stored login.
            SaveLogin();

            buttonNewConnect.Visible = false;
            buttonNext.Enabled = true;

            labelWizardTitle.Text = GetResString("STR_LOGINTITLE1");
            labelWizardDescription.Text = GetResString("STR_LOGINTITLE2");
            tabControl.SelectedTab = tabPageLogin;
        }

        /// <summary>
        /// Keeps Next in step with the new-album name as it is typed.
        /// </summary>
        private void textNewAlbumName_TextChanged(object sender, EventArgs e) {
            UpdateAlbumNextState();
        }

        /// <summary>
        /// Both size boxes re-check whether Next may be enabled on every edit.
        /// </summary>
        private void textMaxWidth_TextChanged(object sender, EventArgs e) {
            UpdatePhotoSizeNextState();
        }

        private void textMaxHeight_TextChanged(object sender, EventArgs e) {
            UpdatePhotoSizeNextState();
        }
    }
}
