/*
 * Uploads a list of photos to a Facebook album through a wizard form. The constructor sets the
 * thread culture, reads the file list from the XML file named by its first argument and restores
 * the resize settings from the registry. On Shown the form signs in, reusing a login stored in the
 * registry when it still works, and loads the user's albums. Only code switches the tab pages:
 * Next moves from album choice to size choice, then saves the size settings and runs CopyImages,
 * which ends on the success or error page. facebookService1 holds the session state that the
 * login, album and upload methods share.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Facebook.Winforms;
using Facebook.Utility;
using Facebook.Rest;
using Facebook.Schema;
using Facebook.Winforms.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Resources;
using System.Threading;

namespace ValtaRix
{
    public partial class PhotoUploader : Form
    {
        /// <summary>
        /// One entry of the existing-album combo box. GetName and GetAID are the DisplayMember and
        /// ValueMember names bound in LoadAlbums, so renaming them breaks that binding. CopyImages
        /// reads URL directly for the success link, and ToString returns the aid.
        /// </summary>
        private class AlbumItem
        {
            public string Name;
            public string aid;
            public string URL;

            public AlbumItem(string Name,string aid,string URL)
            {
                this.Name = Name;
                this.aid = aid;
                this.URL = URL;
            }

            public string GetName
            {
                get { return this.Name; }
            }

            public string GetAID
            {
                get { return this.aid; }
            }

            public string GetURL
            {
                get { return this.URL; }
            }

            public override string ToString()
            {
                return this.aid;
            }
        }

        /// <summary>
        /// One entry from the file list: the image path and the description sent with its upload.
        /// </summary>
        private class FileAttrib
        {
            public string Path;
            public string Description;

            public FileAttrib(string Path, string Description)
            {
                this.Path = Path;
                this.Description = Description;
            }

            public string GetPath
            {
                get { return this.Path; }
            }
            public string GetDescription
            {
                get { return Description; }
            }
        }

        /// <summary>
        /// Ordered list of FileAttrib built by ReadXMLFile. CopyImages reads it by index from 0 to
        /// GetCount()-1, so photos upload in the order of the file elements in the XML.
        /// </summary>
        private class UploadedFiles
        {
            private ArrayList Files = new ArrayList();

            public UploadedFiles()
            {
            }

            public int GetCount()
            {
                return Files.Count;
            }

            /// <summary>
            /// Throws for an index outside 0..GetCount()-1.
            /// </summary>
            public void GetItem(int idx,out string Path,out string Description)
            {
                FileAttrib fa = Files[idx] as FileAttrib;
                Path = fa.Path;
                Description = fa.Description;
            }

            /// <summary>
            /// Streams the XML and adds one FileAttrib for each element named file in any letter
            /// case. It takes the path attribute in any case and the attribute named exactly D. Any
            /// reader exception returns false, and entries added before the error stay in the list.
            /// A document with no file elements returns true and leaves the list empty.
            /// </summary>
            public bool ReadXMLFile(string path)
            {
                string strPath="";
                string strDescription="";
                XmlTextReader r = null;

                try
                {
                    r = new XmlTextReader(path);
                    // External DTDs and entities are not resolved.
                    r.XmlResolver = null;
                    while (r.Read())
                    {
                        switch (r.NodeType)
                        {
                            case XmlNodeType.Element :
                                // Example: an element written as File with attributes PATH and D
                                // matches, but an attribute written d in lower case is not read as
                                // the description.
                                if (r.Name.ToLower()=="file")
                                {
                                    // Other attribute names are visited and ignored.
                                    while (r.MoveToNextAttribute())
                                    {
	                                    if (r.Name.ToLower()=="path") strPath=r.Value;
	                                    if (r.Name=="D") strDescription=r.Value;
                                    };
                                    // An element without either attribute still adds an entry with
                                    // two empty strings.
                                    Files.Add(new FileAttrib(strPath,strDescription));
                                    // A file element without one of the attributes gets an empty
                                    // string, not the value of the previous element.
                                    strPath="";
                                    strDescription="";
                                }
                                break;
                            case XmlNodeType.Attribute :
                                break;
                            case XmlNodeType.Text :
                                break;
                            case XmlNodeType.EndElement :
                                break;
                        }
                    }
                }
                catch
                {
                    // A missing file and malformed XML both end here.
                    return false;
                }
                finally
                {
                    // Runs on every path, including the early return from catch.
                    if (r != null) r.Close();
                }

                return true;
            }
        }

        /// <summary>
        /// Looks up localized texts in the ValtaRix.Strings resources. The constructor creates it
        /// before any GetResString call.
        /// </summary>
        private ResourceManager m_ResMan;
        /// <summary>
        /// The file list read in the constructor and consumed by CopyImages.
        /// </summary>
        private UploadedFiles Files;

        public int propid;
 
        /// <summary>
        /// Resolves id for the UI culture set in the constructor. ResourceManager returns null for
        /// an id it cannot find.
        /// </summary>
        public string GetResString(string id)
        {
            return m_ResMan.GetString(id);
        }

        /// <summary>
        /// Stores the size page under the current user's Software key, creating the key when it is
        /// absent. Returns false only when the key cannot be created. The resize type is stored as
        /// its int value, and the width and height as the raw text of their boxes, so
        /// LoadFromRegistry restores exactly what was typed.
        /// </summary>
        public bool SaveToRegistry()
        {
            RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader", true);
            if (rkey == null)
            {

                rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader");
                if (rkey==null) return false;
            }

            // Exactly one of the three radio buttons is checked, so falling through to RESIZE_USER
            // means the user-size option.
            if (radioOriginalSize.Checked)
                rkey.SetValue("ResizeType", (int)resize_type.RESIZE_FULLSIZE);
            else
            if (radioStandardSize.Checked)
                rkey.SetValue("ResizeType", (int)resize_type.RESIZE_STANDARD);
            else
            rkey.SetValue("ResizeType", (int)resize_type.RESIZE_USER);

            rkey.SetValue("ResizeMaxWidth", textMaxWidth.Text);
            rkey.SetValue("ResizeMaxHeight", textMaxHeight.Text);

            rkey.Close();
            return true;

        }

        /// <summary>
        /// Restores what SaveToRegistry stored. Unchecking all three radio buttons first lets the
        /// branch below check exactly one. Each Checked change runs that button's CheckedChanged
        /// handler, which enables or disables the width and height boxes and updates Next.
        /// </summary>
        public bool LoadFromRegistry()
        {
            radioOriginalSize.Checked = false;
            radioStandardSize.Checked = false;
            radioUserSize.Checked = false;

            RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader");
            // With no saved key the standard size is selected and the boxes keep the 720 set by
            // the constructor. Returning false only signals that nothing was stored.
            if (rkey == null)
            {
                radioStandardSize.Checked = true;
                return false;
            }

            // A missing value defaults to RESIZE_STANDARD. Any stored value other than full or
            // standard size selects the user size.
            resize_type res=(resize_type)(rkey.GetValue("ResizeType", resize_type.RESIZE_STANDARD));
            if (res == resize_type.RESIZE_FULLSIZE)
                radioOriginalSize.Checked = true;
            else
                if (res == resize_type.RESIZE_STANDARD)
                    radioStandardSize.Checked = true;
                else
                    radioUserSize.Checked = true;

            // Missing values default to 720, the same limit CopyImages uses for the standard size.
            textMaxWidth.Text = (string)(rkey.GetValue("ResizeMaxWidth", "720"));
            textMaxHeight.Text = (string)(rkey.GetValue("ResizeMaxHeight", "720"));
            rkey.Close();

            return true;
        }

        /// <summary>
        /// Writes the session key, user id, session secret and auth token to the Login subkey.
        /// Login and buttonNewConnect_Click call it right after ResetLogin, which stores empty
        /// values so that a rejected session is not loaded on the next start.
        /// </summary>
        public bool SaveLogin()
        {
            RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader\\Login", true);
            if (rkey == null)
            {

                rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader\\Login");
                if (rkey == null) return false;
            }


            rkey.SetValue("SessionKey", facebookService1.SessionKey);
            rkey.SetValue("UserID", facebookService1.uid.ToString());
            rkey.SetValue("UserSecret", facebookService1.Users.Session.SessionSecret);
            rkey.SetValue("AuthToken", facebookService1.Api.AuthToken);

            rkey.Close();
            return true;
        }


        /// <summary>
        /// Copies the four values written by SaveLogin back into facebookService1. Returns false
        /// only when the Login subkey is missing, so a key that holds empty values still returns
        /// true and Login then checks the values themselves.
        /// </summary>
        public bool LoadLogin()
        {
            RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Quaretix\\GARBEDOR Facebook Uploader\\Login");
            if (rkey == null)
                return false;

            facebookService1.SessionKey = (string)(rkey.GetValue("SessionKey", ""));
            // UserID is stored as the decimal text of uid and parsed back here.
            facebookService1.uid = long.Parse(((string)(rkey.GetValue("UserID", ""))));
            facebookService1.Users.Session.SessionSecret = (string)(rkey.GetValue("UserSecret", ""));
            facebookService1.Api.AuthToken=(string)(rkey.GetValue("AuthToken", ""));

            rkey.Close();

            return true;
        }

        /// <summary>
        /// Clears only the in-memory session; pair it with SaveLogin to clear the stored copy as
        /// well. NewLogin and the Shown handler treat a uid of 0 as not signed in.
        /// </summary>
        public void ResetLogin()
        {
            facebookService1.SessionKey = "";
            facebookService1.uid = 0;
            facebookService1.Users.Session.SessionSecret = "";
            facebookService1.Api.AuthToken = "";
            facebookService1.Users.Session.SessionExpires = true;
        }

        /// <summary>
        /// Win32 message ids for key-down and system key-down, 0x100 and 0x104.
        /// </summary>
        private const int WM_KEYDOWN=256;
        private const int WM_SYSKEYDOWN = 260;
        /// <summary>
        /// Stops the keyboard from changing wizard pages. Left, Right, Home and End are swallowed
        /// while the tab control has focus, and Ctrl+Tab is swallowed anywhere on the form, so only
        /// code that sets tabControl.SelectedTab moves between pages. Returning true marks the key
        /// as handled; all other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Left :
                    case Keys.Right :
                    case Keys.Home :
                    case Keys.End :
                        if ((ActiveControl as System.Windows.Forms.TabControl) != null) return true;
                        break;
                    case Keys.Tab | Keys.Control :
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs the interactive Facebook connect asking for read_stream, publish_stream and
        /// create_album, and repeats while the user answers Yes to the retry question. A uid above
        /// zero after ConnectToFacebook counts as success. Any exception shows STR_LOGINERROR and
        /// returns false without a retry.
        /// </summary>
        public bool NewLogin()
        {
            // The Shown handler makes this button visible again once albums have loaded.
            buttonNewConnect.Visible = false;
            try
            {
                DialogResult result;
                do
                {
                    List<Facebook.Schema.Enums.ExtendedPermissions> extperm = new List<Facebook.Schema.Enums.ExtendedPermissions>();
                    extperm.Add(Facebook.Schema.Enums.ExtendedPermissions.read_stream);
                    extperm.Add(Facebook.Schema.Enums.ExtendedPermissions.publish_stream);
                    extperm.Add(Facebook.Schema.Enums.ExtendedPermissions.create_album);
                    facebookService1.ConnectToFacebook(extperm);
                    if (facebookService1.uid > 0) return true;

                    result=MessageBox.Show(GetResString("STR_CONNECTERROR")+" "+GetResString("STR_NEWCONNECT"), GetResString("STR_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                }
                while (result!=DialogResult.No);

                return false;
            }
            catch 
            {
                MessageBox.Show(GetResString("STR_LOGINERROR"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Signs in, preferring the stored login. When LoadLogin supplies a non-empty session key
        /// and a non-zero uid, GetLoggedInUser checks them, and success returns true without saving
        /// again. If that check throws, the stored login is cleared and, on Yes, the outer loop
        /// runs again; the now empty key then sends it to the interactive path. The interactive
        /// path repeats NewLogin and the same check until one passes, and only then saves the
        /// login.
        /// </summary>
        public bool Login()
        {
            DialogResult result;
            while (true)
            {
                // Example: on a first run there is no Login subkey, so LoadLogin returns false and
                // control goes straight to the NewLogin loop.
                if (LoadLogin() && facebookService1.SessionKey != "" && facebookService1.uid != 0)
                {
                    try
                    {
                        facebookService1.Users.GetLoggedInUser();
                    }
                    catch
                    {
                        // Clearing both the in-memory and the stored session keeps the next pass
                        // from reusing the rejected one.
                        ResetLogin();
                        SaveLogin();
                        result = MessageBox.Show(GetResString("STR_CONNECTERROR") + " " + GetResString("STR_NEWCONNECT"), GetResString("STR_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (result == DialogResult.No)
                            return false;
                        else
                            continue;
                    }
                    break;
                }

                // Reached only when no usable stored login was found.
                while (true)
                {
                    if (!NewLogin())
                        return false;

                    try
                    {
                        facebookService1.Users.GetLoggedInUser();
                    }
                    catch
                    {
                        result = MessageBox.Show(GetResString("STR_CONNECTERROR") + " " + GetResString("STR_NEWCONNECT"), GetResString("STR_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (result == DialogResult.No)
                            return false;
                        else
                            continue;
                    }
                    break;
                }

                // Only a login confirmed by GetLoggedInUser is stored.
                SaveLogin();
                break;
            }


            return true;
        }

        /// <summary>
        /// arg is the path of the XML file list and lngstring a culture name such as cs-CZ. The
        /// culture is set before InitializeComponent, so ApplyResources, which reads the current UI
        /// culture, loads the localized layout and texts. On a file-list error the constructor
        /// returns early; otherwise it prepares the size page and restores it from the registry.
        /// </summary>
        public PhotoUploader(string arg,string lngstring)
        {
            this.Cursor = Cursors.WaitCursor;
            System.Globalization.CultureInfo ci; 
            ci = new System.Globalization.CultureInfo(lngstring);
            if (ci != null)
            {
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            m_ResMan = new ResourceManager("ValtaRix.Strings", this.GetType().Assembly);

            InitializeComponent();


            // Replaces the key set in InitializeComponent with the one from the application
            // settings.
            facebookService1.ApplicationKey = Properties.Settings.Default.APIKey;
            facebookService1.uid = 0;
            labelWizardTitle.Text = GetResString("STR_AUTENTICATIONTITLE1");
            labelWizardDescription.Text = GetResString("STR_AUTENTICATIONTITLE2");

            Files=new UploadedFiles();
            if (!Files.ReadXMLFile(arg))
            {
                 MessageBox.Show(GetResString("STR_READFILELISTERROR"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                 // Without the whole list there is nothing to upload, so the window closes as soon
                 // as it is shown, in place of the sign-in.
                 Shown -= PhotoUploader_Shown;
                 Shown += delegate { Close(); };
                 return;
            }

            this.Cursor = Cursors.WaitCursor;

            // The size boxes start disabled. LoadFromRegistry enables them again through
            // radioUserSize_CheckedChanged when the user size was saved.
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;
            buttonNewConnect.Visible = false;

            buttonNext.Enabled = false;
            // Defaults for when the registry holds no size settings; LoadFromRegistry overwrites
            // them otherwise.
            textMaxWidth.Text = "720";
            textMaxHeight.Text = "720";
            LoadFromRegistry();

            StartPosition = FormStartPosition.CenterScreen;

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Fills the existing-album combo with the signed-in user's albums and selects the first
        /// one. Returns false on any exception. That includes an account with no listed albums,
        /// because setting SelectedIndex to 0 on an empty list throws. Callers then disable the
        /// existing-album option.
        /// </summary>
        public bool LoadAlbums()
        {
            System.Threading.Thread.Sleep(200);
            ArrayList albums = new ArrayList();

            IList<album> list;
            try
            {
                list = facebookService1.Photos.GetAlbums();

                foreach (album adesc in list)
                {
                    // Albums whose aid has a part after the first underscore that starts with '-'
                    // are left out. For example, an aid of 12_-3 is skipped, while 12_34 and 1234
                    // are kept.
                    int pos=adesc.aid.IndexOf("_");
                    if (pos != -1)
                    {
                        string s=adesc.aid.Substring(pos+1);
                        if (s[0]=='-') continue;
                    }
                    albums.Add(new AlbumItem(adesc.name,adesc.aid,adesc.link));                    
                }
                
                // The ValueMember and DisplayMember names must match AlbumItem's property names.
                // CopyImages reads SelectedValue as the aid.
                comboExistingAlbum.DataSource = albums;
                comboExistingAlbum.ValueMember = "GetAID";
                comboExistingAlbum.DisplayMember = "GetName";
                comboExistingAlbum.SelectedIndex = 0;
            }
            catch
            {
                return false;
            }
            return true;
        }

        private void friendList1_Load(object sender, EventArgs e)
        {

        }

        private void photoAlbum1_Load(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// radioNewAlbum starts checked, so the existing-album combo starts disabled. Its
        /// CheckedChanged handler is attached after Checked is set in InitializeComponent and does
        /// not run for that first value.
        /// </summary>
        private void PhotoUploader_Load(object sender, EventArgs e)
        {
            comboExistingAlbum.Enabled = false;
        }

        /// <summary>
        /// Runs the login and album loading once the window is visible. DoEvents lets the window
        /// paint before Login blocks the UI thread with network calls and dialogs. Next is disabled
        /// here because the radio handlers triggered by LoadFromRegistry in the constructor may
        /// have enabled it. A failed login or a uid of 0 or less closes the form, while a failed
        /// album load only disables the existing-album option.
        /// </summary>
        private void PhotoUploader_Shown(object sender, EventArgs e)
       {
            buttonNext.Enabled = false;
            Application.DoEvents();
            Cursor = Cursors.WaitCursor;

            if (!Login())
            {
                Close();
                return;
            }
            labelStartInfo.Text = GetResString("STR_LOADIGALBUMS");
            labelStartInfo.Update();
            if (facebookService1.uid <= 0)
            {
                 Close();
                return;
             }

            if (!LoadAlbums())
            {
                 radioExistingAlbum.Enabled = false;
            }

            Cursor = Cursors.Default;
            buttonNewConnect.Visible = true;

            labelWizardTitle.Text = GetResString("STR_ALBUMSELECTTITLE1");
            labelWizardDescription.Text = GetResString("STR_ALBUMSELECTTITLE2");
            // Next stays disabled on this page until the album name or the album option changes.
            tabControl.SelectedTab = tabPagesSelectAlbum;
        }

        /// <summary>
        /// CopyImages tells a new album from an existing one by textNewAlbumName.Enabled, so these
        /// two handlers must keep that box's Enabled state matching the selected radio button.
        /// </summary>
        private void radioNewAlbum_CheckedChanged(object sender, EventArgs e)
        {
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
        /// For this option UpdateAlbumNextState enables Next without checking any field.
        /// </summary>
        private void radioExistingAlbum_CheckedChanged(object sender, EventArgs e)
        {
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

        public void buttonStart_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Looks through GetImageDecoders for the codec whose FormatID equals format.Guid and
        /// returns null when none matches. ResizeImage and ResizeTest pass the result to
        /// Bitmap.Save for JPEG.
        /// </summary>
        static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
                if (codec.FormatID == format.Guid)
                    return codec;

            return null;
        }       

        /// <summary>
        /// Only emptiness is checked here; CopyImages replaces a non-numeric or non-positive size
        /// with a fallback. The two fixed options need no input, so Next is always enabled for
        /// them.
        /// </summary>
        public void UpdatePhotoSizeNextState()
        {
            if (radioUserSize.Checked)
            {
                if (textMaxWidth.Text == "" || textMaxHeight.Text == "")
                {
                    buttonNext.Enabled = false;
                    return;
                }
                else
                    buttonNext.Enabled = true;
            }
            else
                buttonNext.Enabled = true;
        }

        /// <summary>
        /// With the new-album option, Next needs a non-empty name. buttonNext_Click checks the same
        /// rule again before leaving the page.
        /// </summary>
        public void UpdateAlbumNextState()
        {
            if (radioNewAlbum.Checked)
            {
                if (textNewAlbumName.Text=="")
                {
                    buttonNext.Enabled = false;
                    return;
                }
                else
                    buttonNext.Enabled = true;
            }
            else
                buttonNext.Enabled = true;
        }

        /// <summary>
        /// Convolution 3x3 of an Image
        /// </summary>
        /// <param name="m">ConvMatrix</param>
        public unsafe static bool Conv3x3(Bitmap b, ConvMatrix m)
        {
            // Avoid divide by zero errors
            if (0 == m.Factor) return false;

            // The filter reads only from this copy and writes only into b, so each output pixel is
            // computed from unchanged neighbours.
            Bitmap bSrc = (Bitmap)b.Clone();

            // GDI+ still lies to us - the return format is BGR, NOT RGB.
            BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                                           ImageLockMode.ReadWrite,
                                           PixelFormat.Format24bppRgb);
            BitmapData bmSrc = bSrc.LockBits(new Rectangle(0, 0, bSrc.Width, bSrc.Height),
                                           ImageLockMode.ReadWrite,
                                           PixelFormat.Format24bppRgb);

            // stride is the byte length of one row including padding; stride2 reaches two rows
            // down.
            int stride = bmData.Stride;
            int stride2 = stride * 2;
            System.IntPtr Scan0 = bmData.Scan0;
            System.IntPtr SrcScan0 = bmSrc.Scan0;

            // Both pointers start at the top-left pixel of the 3x3 window. The result goes to the
            // window's centre, one row down and three bytes to the right.
            byte* p = (byte*)(void*)Scan0;
            byte* pSrc = (byte*)(void*)SrcScan0;

            // The loops cover Width-2 by Height-2 windows, so the outermost rows and columns keep
            // their values. After a row the pointers have moved (Width-2)*3 bytes, and adding
            // nOffset brings them to the start of the next row. Example: width 10 and stride 32
            // give 24 bytes moved and an nOffset of 8.
            int nOffset = stride - (b.Width - 2) * 3;
            int nWidth = b.Width - 2;
            int nHeight = b.Height - 2;

            int nPixel;

            for (int y = 0; y < nHeight; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    // Red channel, at offset 2 of each 3-byte BGR pixel and offsets 5 and 8 for
                    // the next two columns. Integer division truncates toward zero before Offset
                    // is added.
                    nPixel= (((pSrc[2] * m.TopLeft) 
                           + (pSrc[5] * m.TopMid) 
                           + (pSrc[8] * m.TopRight) 
                           + (pSrc[2 + stride] * m.MidLeft) 
                           + (pSrc[5 + stride] * m.Pixel) 
                           + (pSrc[8 + stride] * m.MidRight) 
                           + (pSrc[2 + stride2] * m.BottomLeft) 
                           + (pSrc[5 + stride2] * m.BottomMid) 
                           + (pSrc[8 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;

                    // Clamping to 0..255 keeps the byte cast from wrapping.
                    if (nPixel < 0) nPixel = 0;
                    if (nPixel > 255) nPixel = 255;
                    p[5 + stride] = (byte)nPixel;
                    
                    // Green channel, at offsets 1, 4 and 7.
                    nPixel=(((pSrc[1] * m.TopLeft) 
                           + (pSrc[4] * m.TopMid) 
                           + (pSrc[7] * m.TopRight) 
                           + (pSrc[1 + stride] * m.MidLeft) 
                           + (pSrc[4 + stride] * m.Pixel) 
                           + (pSrc[7 + stride] * m.MidRight) 
                           + (pSrc[1 + stride2] * m.BottomLeft) 
                           + (pSrc[4 + stride2] * m.BottomMid) 
                           + (pSrc[7 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;
                    
                    if (nPixel < 0) nPixel = 0;
                    if (nPixel > 255) nPixel = 255;
                    p[4 + stride] = (byte)nPixel;
                      
                    // Blue channel, at offsets 0, 3 and 6.
                    nPixel=((((*pSrc) * m.TopLeft) 
                           + (pSrc[3] * m.TopMid) 
                           + (pSrc[6] * m.TopRight) 
                           + (pSrc[0 + stride] * m.MidLeft) 
                           + (pSrc[3 + stride] * m.Pixel) 
                           + (pSrc[6 + stride] * m.MidRight) 
                           + (pSrc[0 + stride2] * m.BottomLeft) 
                           + (pSrc[3 + stride2] * m.BottomMid) 
                           + (pSrc[6 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;

                    if (nPixel < 0) nPixel = 0;
                    if (nPixel > 255) nPixel = 255;
                    p[3 + stride] = (byte)nPixel;

                    // Moves the window one pixel to the right.
                    p+=3;
                    pSrc+=3;
                }
                p += nOffset;
                pSrc += nOffset;
            }

            // b is unlocked with the filtered pixels in place, and then the copy is released.
            b.UnlockBits(bmData);
            bSrc.UnlockBits(bmSrc);
            bSrc.Dispose();

            return true;
        }

        /// <summary>
        /// SHARPEN 
        /// Sharpen an image
        /// </summary>
        public static bool Sharpen(Bitmap b, Int32 nWeight)
        {
            // The weights sum to 15 - 4 = 11, which equals Factor, so a flat area keeps its value:
            // with every pixel at 100, (1500 - 400) / 11 = 100. A pixel brighter than its four
            // edge neighbours is pushed further up, and Conv3x3 clamps the result to 0..255.
            ConvMatrix m = new ConvMatrix();
            // The corners stay 0; SetAll does not change Factor or Offset.
            m.SetAll(0);
            m.Pixel = 15;
            m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = -1;
            m.Factor = 11;

            return Conv3x3(b, m);
        }

        /// <summary>
        /// Scales an image to fit within Width x Height while keeping its aspect ratio, sharpens it
        /// and saves it in the temp folder as a JPEG at quality 95. It returns path unchanged when
        /// the image is already smaller in both sides or when anything in the try fails. CopyImages
        /// compares the result with path to decide whether to delete the file after upload. An
        /// exception from Image.FromFile is not caught here and reaches CopyImages.
        /// </summary>
        public string ResizeImage(string path,int Width,int Height)
        {
            Image img = Image.FromFile(path);
            int w = img.Width;
            int h = img.Height;

            // Both sides must be strictly smaller. An image of 720x500 with limits of 720x720 is
            // still re-encoded, at scale 1.
            if (w<Width && h <Height)
            {
                img.Dispose();
                return path;
            }

            System.Drawing.Bitmap b = null;
            try
            {
                // The side that overshoots its limit by the larger ratio sets the scale. Example:
                // 3000x2000 into 720x720 gives xs 4.17 and ys 2.78, so scale = 720/3000 = 0.24 and
                // the result is 720x480.
                float xs = ((float)w / (float)Width);
                float ys = ((float)h / (float)Height);
                float scale;
                if (xs>ys)
                    scale = (float)Width / (float)w;
                else
                    scale = (float)Height / (float)h;
                int nw = (int)(w * scale + 0.5f);
                int nh = (int)(h * scale + 0.5f);
                // Rounding with +0.5 could exceed a limit by one pixel; these clamps keep the size
                // within Width and Height.
                if (nw > Width) nw = Width;
                if (nh > Height) nh = Height;

                // A 24bpp bitmap matches the format in which Conv3x3 locks it.
                b = new System.Drawing.Bitmap(nw, nh, PixelFormat.Format24bppRgb);

                // Keeps the source's DPI in the output file.
                b.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);

                // The red fill is overdrawn, because the scaled image covers the whole bitmap.
                g.Clear(System.Drawing.Color.Red);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                System.Drawing.Imaging.ImageAttributes atr = new System.Drawing.Imaging.ImageAttributes();
                // TileFlipXY mirrors the source past its edges, so interpolation at the borders
                // samples image pixels instead of the background.
                atr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                Rectangle dr = new Rectangle(new Point(0, 0), new Size(nw, nh));

                g.DrawImage(img, dr,0, 0, w, h, GraphicsUnit.Pixel,atr);

                g.Dispose();
                atr.Dispose();
                // Copies the source's metadata items, such as EXIF data, into the output and skips
                // empty ones.
                foreach (PropertyItem p in img.PropertyItems)
                {
                    if (p.Len != 0 && p.Value!=null)
                    {
                        b.SetPropertyItem(p);
                    }
                }

                // The saved name is the temporary file name with its extension replaced by "jpg".
                // The empty ".tmp" file is deleted at once; the caller deletes the saved file after
                // uploading it.
                string pathd=System.IO.Path.GetTempFileName();
                File.Delete(pathd);
                int pos=pathd.LastIndexOf(".");
                if (pos>0)
                {
                    string spath=pathd.Substring(0,pos+1);
                    pathd=spath+"jpg";
                }                    

                ImageCodecInfo myImageCodecInfo;
                Encoder myEncoder;
                EncoderParameter myEncoderParameter;
                EncoderParameters myEncoderParameters;

                // Selects the JPEG codec with a single quality parameter of 95.
                myImageCodecInfo=GetEncoder(ImageFormat.Jpeg);
                myEncoder = System.Drawing.Imaging.Encoder.Quality;
                myEncoderParameters = new EncoderParameters(1);
                myEncoderParameter = new EncoderParameter(myEncoder, 95L);
                myEncoderParameters.Param[0] = myEncoderParameter;

                // Sharpening runs after scaling, on the final pixels.
                Sharpen(b, 9);
                b.Save(pathd, myImageCodecInfo, myEncoderParameters);

                return pathd;
            }
            catch
            {
                // On failure the original path comes back, so CopyImages uploads the file
                // unresized and does not delete it.
                return path;
            }
            finally
            {
                // Disposing img releases the file that Image.FromFile keeps open.
                img.Dispose();
                if (b != null) b.Dispose();
            }

        }

        /// <summary>
        /// Does what ResizeImage does, with these differences: it writes to the caller's destpath
        /// at JPEG quality 90, uses bicubic interpolation, skips sharpening and copies only the
        /// metadata item at index propcopy. Returns true only when a scaled file was saved. It
        /// returns false when the image is already smaller than the limits or when anything in the
        /// try fails.
        /// </summary>
        public bool ResizeTest(string path,string destpath, int Width, int Height,int propcopy)
        {
            Image img = Image.FromFile(path);
            int w = img.Width;
            int h = img.Height;

            if (w<Width && h <Height)
            {
                img.Dispose();
                return false;
            }

            System.Drawing.Bitmap b = null;
            try
            {
                float xs = ((float)w / (float)Width);
                float ys = ((float)h / (float)Height);
                float scale;
                if (xs>ys)
                    scale = (float)Width / (float)w;
                else
                    scale = (float)Height / (float)h;
                int nw = (int)(w * scale + 0.5f);
                int nh = (int)(h * scale + 0.5f);
                if (nw > Width) nw = Width;
                if (nh > Height) nh = Height;

                b = new System.Drawing.Bitmap(nw, nh, PixelFormat.Format24bppRgb);

                b.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);

                g.Clear(System.Drawing.Color.Red);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                System.Drawing.Imaging.ImageAttributes atr = new System.Drawing.Imaging.ImageAttributes();
                atr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

                Rectangle dr = new Rectangle(new Point(0, 0), new Size(nw, nh));

                g.DrawImage(img, dr,0, 0, w, h, GraphicsUnit.Pixel,atr);

                g.Dispose();
                atr.Dispose();

                // Example: propcopy 2 copies the third item of img.PropertyItems, and a value
                // outside the list copies none.
                int propidk=0;
                foreach (PropertyItem p in img.PropertyItems)
                {
                    if (propidk==propcopy) b.SetPropertyItem(p);
                    propidk++;
                }

                ImageCodecInfo myImageCodecInfo;
                Encoder myEncoder;
                EncoderParameter myEncoderParameter;
                EncoderParameters myEncoderParameters;

                myImageCodecInfo=GetEncoder(ImageFormat.Jpeg);
                myEncoder = System.Drawing.Imaging.Encoder.Quality;
                myEncoderParameters = new EncoderParameters(1);
                myEncoderParameter = new EncoderParameter(myEncoder, 90L);
                myEncoderParameters.Param[0] = myEncoderParameter;

                b.Save(destpath, myImageCodecInfo, myEncoderParameters);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                img.Dispose();
                if (b != null) b.Dispose();
            }

        }

        /// <summary>
        /// Runs the whole upload on the UI thread and keeps the window responsive with DoEvents. It
        /// settles the size limits, then creates the new album or takes the selected one. For each
        /// file it resizes when asked, uploads with the file's description and deletes any
        /// temporary copy. Any exception stops the loop and returns false, and files uploaded
        /// before it stay uploaded.
        /// </summary>
        public bool CopyImages(out string albumurl)
        {
          String albumid = "";
          albumurl = "";
          buttonNext.Enabled = false;
          labelWizardTitle.Text = GetResString("STR_IMAGEUPLOADINGTITLE1");
          labelWizardDescription.Text = GetResString("STR_IMAGEUPLOADINGTITLE2");
          tabControl.SelectedTab = tabPageCopyImages;
          Application.DoEvents();
          resize_type resizeType;
          // 720 x 720 is both the standard size and the fallback for a non-positive user value.
          int destwidth=720;
          int destheight=720;

          if (radioOriginalSize.Checked)
          {
             resizeType=resize_type.RESIZE_FULLSIZE;
          }
          else
          if (radioStandardSize.Checked)
          {
             resizeType=resize_type.RESIZE_STANDARD;
             destwidth=720;
             destheight=720;
          }
          else
          {
            resizeType=resize_type.RESIZE_USER;
            // Example: width "0" and height "abc" first set destwidth to 720. The height
            // conversion then throws, and the catch sets both sides to 500.
            try
            {
                destwidth = System.Convert.ToInt32(textMaxWidth.Text);
                if (destwidth<=0)
                   destwidth=720;
                destheight=System.Convert.ToInt32(textMaxHeight.Text);
                if (destheight<=0)
                   destheight=720;
            }
            catch 
            {
                destwidth=500;
                destheight=500;
            }
          }

          try
          {
              // textNewAlbumName.Enabled mirrors the new-album option, as the radio handlers keep
              // it.
              if (textNewAlbumName.Enabled)
              {
                  album alb = facebookService1.Photos.CreateAlbum(textNewAlbumName.Text, textNewAlbumLocation.Text, textNewAlbumDescription.Text);
                  albumid = alb.aid.ToString();
                  albumurl = alb.link;
              }
              else
                  if (comboExistingAlbum.SelectedIndex != -1)
                  {
                      // SelectedValue is the aid through ValueMember, and the selected AlbumItem
                      // supplies the link.
                      albumid = comboExistingAlbum.SelectedValue.ToString();
                      AlbumItem a = comboExistingAlbum.Items[comboExistingAlbum.SelectedIndex] as AlbumItem;
                      albumurl = a.URL;
                  }

                // An empty list uploads nothing and still returns true, after any new album has
                // been created.
                int count=Files.GetCount();

                progressUploading.Minimum = 0;
                progressUploading.Maximum = count;

                for (int n = 0; n < count; n++)
                {
                    string fname;
                    string desc;
                    string resizedfname;

                    Application.DoEvents();
                    Files.GetItem(n,out fname,out desc);
                    labelUploadFileName.Text = fname;
                    labelUploadFileName.Update();
                    if (resizeType==resize_type.RESIZE_FULLSIZE)
                    {
                        // The full-size option uploads the file as it is.
                        resizedfname=fname;
                    }
                    else
                    {
                        resizedfname = ResizeImage(fname, destwidth, destheight);
                    }

                    FileInfo fi=new FileInfo(resizedfname);
                    // The finally removes a temporary copy even when Upload throws and the
                    // exception leaves the loop.
                    try
                    {
                        facebookService1.Photos.Upload(albumid, desc, fi);
                    }
                    finally
                    {
                        if (resizedfname!=fname) File.Delete(resizedfname);
                    }

                    // The bar counts finished files: after the first of 4 files it shows 1 of 4.
                    progressUploading.Value=n+1;
                    Application.DoEvents();
                    progressUploading.Refresh();
                    progressUploading.Update();
                    // The DoEvents calls around this fixed 200 ms pause handle paint and input
                    // messages between uploads.
                    System.Threading.Thread.Sleep(200);
                    Application.DoEvents();
                }
          }
          catch
          {
              return false;
          }

          return true;

        }

        /// <summary>
        /// Switches to the success page and turns Cancel into the finish button. The link covers
        /// the label's whole text and carries albumurl as LinkData, which linkAlbumURL_LinkClicked
        /// opens; an empty url hides the link.
        /// </summary>
        public void CopySuccess(string albumurl)
        {
              labelWizardTitle.Text = GetResString("STR_COPYSUCCESSTITLE1");
              labelWizardDescription.Text = GetResString("STR_COPYSUCCESSTITLE2");
              tabControl.SelectedTab = tabCopySuccess;
              buttonNext.Visible = false;
              buttonCancel.Text = GetResString("STR_END");
              linkAlbumURL.Links.Add(new LinkLabel.Link(0,linkAlbumURL.Text.Length,albumurl));
              if (albumurl=="") linkAlbumURL.Visible=false;
        }

        /// <summary>
        /// Shows the error page, where the relabelled Cancel button is left to close the form.
        /// </summary>
        public void CopyError()
        {
              labelWizardTitle.Text = GetResString("STR_COPYERRORTITLE1");
              labelWizardDescription.Text = GetResString("STR_COPYERRORTITLE2");
              tabControl.SelectedTab = tabCopyError;
              buttonNext.Visible = false;
              buttonCancel.Text = GetResString("STR_END");

        }

        /// <summary>
        /// Next serves both remaining pages. On the album page it checks the name and moves to the
        /// size page. On the size page it saves the size settings and runs the upload, which ends
        /// on the success or error page.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (tabControl.SelectedTab == tabPagesSelectAlbum)
            {
                // Here too textNewAlbumName.Enabled stands for the new-album option.
                if (textNewAlbumName.Enabled && textNewAlbumName.Text == "")
                {
                    MessageBox.Show(GetResString("STR_MISSINGALBUMNAME"), GetResString("STR_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Once past the album page, the reconnect button is hidden, so the album list is
                // no longer reloaded.
                buttonNewConnect.Visible=false;
                labelWizardTitle.Text = GetResString("STR_RESIZETITLE1");
                labelWizardDescription.Text = GetResString("STR_RESIZETITLE2");
                tabControl.SelectedTab = tabPhotoSize;
                // Sets Next for the size option restored from the registry.
                UpdatePhotoSizeNextState();
            }
            else
            {
                // Disabled before the long upload so a second click cannot start it again;
                // CopySuccess and CopyError hide it afterwards.
                buttonNext.Enabled = false;
                Application.DoEvents();
                // The settings are saved even if the upload then fails.
                SaveToRegistry();
                string albumurl;
                if (CopyImages(out albumurl))
                    CopySuccess(albumurl);
                else
                    CopyError();
            }
        }

        /// <summary>
        /// On the last pages this same button is the finish button.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void labelEnd_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// LinkData holds the album URL set by CopySuccess, and Process.Start opens it with the
        /// shell's default handler.
        /// </summary>
        private void linkAlbumURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string albumurl = e.Link.LinkData as string;
            if (albumurl != null)
            {
                try
                {
                    Process.Start(albumurl);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // Mono's shell execute starts no opener, so the desktop's opener is called.
                    Process.Start("xdg-open", albumurl);
                }
            }
        }

        /// <summary>
        /// Both fixed-size options disable the size boxes and always allow Next.
        /// </summary>
        private void radioOriginalSize_CheckedChanged(object sender, EventArgs e)
        {
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;
            UpdatePhotoSizeNextState();
        }

        private void radioStandardSize_CheckedChanged(object sender, EventArgs e)
        {
            textMaxWidth.Enabled = false;
            labelMaxWidth.Enabled = false;
            textMaxHeight.Enabled = false;
            labelMaxHeight.Enabled = false;
            UpdatePhotoSizeNextState();
        }

        /// <summary>
        /// Enables the size boxes; Next then needs both to be non-empty.
        /// </summary>
        private void radioUserSize_CheckedChanged(object sender, EventArgs e)
        {
            textMaxWidth.Enabled = true;
            labelMaxWidth.Enabled = true;
            textMaxHeight.Enabled = true;
            labelMaxHeight.Enabled = true;
            UpdatePhotoSizeNextState();
        }

        /// <summary>
        /// The session is expired while its key is still set, then the stored login is cleared, so
        /// the following Login cannot reuse the old session. Expiry errors are ignored because the
        /// local data is cleared anyway.
        /// </summary>
        private void buttonNewConnect_Click(object sender, EventArgs e)
        {
            try
            {
                facebookService1.Api.Auth.ExpireSession();
            }
            catch
            {}
            ResetLogin();
            SaveLogin();

           // A failed or cancelled login closes the form, as in the Shown handler.
           if (!Login())
           {
                Close();
                return;
           }

            // Reloads the combo for the newly signed-in account; the existing-album option is
            // enabled only if that works.
            if (LoadAlbums())
            {
                radioExistingAlbum.Enabled=true;
            }
            else
                radioExistingAlbum.Enabled=false;
        }

        /// <summary>
        /// Each edit of the name keeps Next in step with the new-album rule.
        /// </summary>
        private void textNewAlbumName_TextChanged(object sender, EventArgs e)
        {
            UpdateAlbumNextState();
        }

        /// <summary>
        /// An edit in either size box checks the Next rule again.
        /// </summary>
        private void textMaxWidth_TextChanged(object sender, EventArgs e)
        {
            UpdatePhotoSizeNextState();
        }

        private void textMaxHeight_TextChanged(object sender, EventArgs e)
        {
            UpdatePhotoSizeNextState();
        }

        private void labelWizardDescription_Click(object sender, EventArgs e)
        {

        }

        private void label1_Click_1(object sender, EventArgs e)
        {

        }

        private void tabStart_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Weights for a 3x3 window around a pixel, plus a divisor and an offset. Conv3x3 reads
        /// them as (sum of weight times neighbour) / Factor + Offset. The defaults (Pixel 1, the
        /// rest 0, Factor 1, Offset 0) leave every pixel unchanged. Conv3x3 returns false without
        /// touching the image when Factor is 0.
        /// </summary>
        public class ConvMatrix
        {
            public int TopLeft = 0, TopMid = 0, TopRight = 0;
            public int MidLeft = 0, Pixel = 1, MidRight = 0;
            public int BottomLeft = 0, BottomMid = 0, BottomRight = 0;
            public int Factor = 1; 
            public int Offset = 0;
            /// <summary>
            /// Sets all nine weights, Pixel included, but not Factor or Offset.
            /// </summary>
            public void SetAll(int nVal)
            {
                TopLeft = TopMid = TopRight = MidLeft = Pixel = MidRight = BottomLeft = BottomMid = BottomRight = nVal;
            }
        } 
   }
}
