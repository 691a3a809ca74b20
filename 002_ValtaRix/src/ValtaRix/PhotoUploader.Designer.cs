namespace ValtaRix
{
    partial class PhotoUploader
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoUploader));
            this.facebookService1 = new Facebook.Winforms.Components.FacebookService(this.components);
            this.progressUploading = new System.Windows.Forms.ProgressBar();
            this.labelUploadFileNameText = new System.Windows.Forms.Label();
            this.labelUploadFileName = new System.Windows.Forms.Label();
            this.buttonNext = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabStart = new System.Windows.Forms.TabPage();
            this.labelStartInfo = new System.Windows.Forms.Label();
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
            this.tabPagesSelectAlbum.SuspendLayout();
            this.tabPhotoSize.SuspendLayout();
            this.tabPageCopyImages.SuspendLayout();
            this.tabCopySuccess.SuspendLayout();
            this.tabCopyError.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // facebookService1
            // 
            this.facebookService1.ApplicationKey = "YOUR_FACEBOOK_API_KEY";
            this.facebookService1.SessionKey = null;
            this.facebookService1.uid = ((long)(0));
            // 
            // progressUploading
            // 
            this.progressUploading.AccessibleDescription = null;
            this.progressUploading.AccessibleName = null;
            resources.ApplyResources(this.progressUploading, "progressUploading");
            this.progressUploading.BackgroundImage = null;
            this.progressUploading.Font = null;
            this.progressUploading.Name = "progressUploading";
            // 
            // labelUploadFileNameText
            // 
            this.labelUploadFileNameText.AccessibleDescription = null;
            this.labelUploadFileNameText.AccessibleName = null;
            resources.ApplyResources(this.labelUploadFileNameText, "labelUploadFileNameText");
            this.labelUploadFileNameText.Font = null;
            this.labelUploadFileNameText.Name = "labelUploadFileNameText";
            // 
            // labelUploadFileName
            // 
            this.labelUploadFileName.AccessibleDescription = null;
            this.labelUploadFileName.AccessibleName = null;
            resources.ApplyResources(this.labelUploadFileName, "labelUploadFileName");
            this.labelUploadFileName.Font = null;
            this.labelUploadFileName.Name = "labelUploadFileName";
            // 
            // buttonNext
            // 
            this.buttonNext.AccessibleDescription = null;
            this.buttonNext.AccessibleName = null;
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackgroundImage = null;
            this.buttonNext.Font = null;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // tabControl
            // 
            this.tabControl.AccessibleDescription = null;
            this.tabControl.AccessibleName = null;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.BackgroundImage = null;
            this.tabControl.Controls.Add(this.tabStart);
            this.tabControl.Controls.Add(this.tabPagesSelectAlbum);
            this.tabControl.Controls.Add(this.tabPhotoSize);
            this.tabControl.Controls.Add(this.tabPageCopyImages);
            this.tabControl.Controls.Add(this.tabCopySuccess);
            this.tabControl.Controls.Add(this.tabCopyError);
            this.tabControl.Font = null;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabStop = false;
            // 
            // tabStart
            // 
            this.tabStart.AccessibleDescription = null;
            this.tabStart.AccessibleName = null;
            resources.ApplyResources(this.tabStart, "tabStart");
            this.tabStart.BackgroundImage = null;
            this.tabStart.Controls.Add(this.labelStartInfo);
            this.tabStart.Font = null;
            this.tabStart.Name = "tabStart";
            this.tabStart.UseVisualStyleBackColor = true;
            this.tabStart.Click += new System.EventHandler(this.tabStart_Click);
            // 
            // labelStartInfo
            // 
            this.labelStartInfo.AccessibleDescription = null;
            this.labelStartInfo.AccessibleName = null;
            resources.ApplyResources(this.labelStartInfo, "labelStartInfo");
            this.labelStartInfo.Font = null;
            this.labelStartInfo.Name = "labelStartInfo";
            this.labelStartInfo.Click += new System.EventHandler(this.label1_Click_1);
            // 
            // tabPagesSelectAlbum
            // 
            this.tabPagesSelectAlbum.AccessibleDescription = null;
            this.tabPagesSelectAlbum.AccessibleName = null;
            resources.ApplyResources(this.tabPagesSelectAlbum, "tabPagesSelectAlbum");
            this.tabPagesSelectAlbum.BackColor = System.Drawing.Color.Transparent;
            this.tabPagesSelectAlbum.BackgroundImage = null;
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumDescription);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumDescription);
            this.tabPagesSelectAlbum.Controls.Add(this.comboExistingAlbum);
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumLocation);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumLocation);
            this.tabPagesSelectAlbum.Controls.Add(this.labelNewAlbumName);
            this.tabPagesSelectAlbum.Controls.Add(this.textNewAlbumName);
            this.tabPagesSelectAlbum.Controls.Add(this.radioExistingAlbum);
            this.tabPagesSelectAlbum.Controls.Add(this.radioNewAlbum);
            this.tabPagesSelectAlbum.Font = null;
            this.tabPagesSelectAlbum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPagesSelectAlbum.Name = "tabPagesSelectAlbum";
            this.tabPagesSelectAlbum.UseVisualStyleBackColor = true;
            // 
            // textNewAlbumDescription
            // 
            this.textNewAlbumDescription.AccessibleDescription = null;
            this.textNewAlbumDescription.AccessibleName = null;
            resources.ApplyResources(this.textNewAlbumDescription, "textNewAlbumDescription");
            this.textNewAlbumDescription.BackgroundImage = null;
            this.textNewAlbumDescription.Font = null;
            this.textNewAlbumDescription.Name = "textNewAlbumDescription";
            // 
            // labelNewAlbumDescription
            // 
            this.labelNewAlbumDescription.AccessibleDescription = null;
            this.labelNewAlbumDescription.AccessibleName = null;
            resources.ApplyResources(this.labelNewAlbumDescription, "labelNewAlbumDescription");
            this.labelNewAlbumDescription.Font = null;
            this.labelNewAlbumDescription.Name = "labelNewAlbumDescription";
            // 
            // comboExistingAlbum
            // 
            this.comboExistingAlbum.AccessibleDescription = null;
            this.comboExistingAlbum.AccessibleName = null;
            resources.ApplyResources(this.comboExistingAlbum, "comboExistingAlbum");
            this.comboExistingAlbum.BackgroundImage = null;
            this.comboExistingAlbum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExistingAlbum.Font = null;
            this.comboExistingAlbum.FormattingEnabled = true;
            this.comboExistingAlbum.Name = "comboExistingAlbum";
            // 
            // textNewAlbumLocation
            // 
            this.textNewAlbumLocation.AccessibleDescription = null;
            this.textNewAlbumLocation.AccessibleName = null;
            resources.ApplyResources(this.textNewAlbumLocation, "textNewAlbumLocation");
            this.textNewAlbumLocation.BackgroundImage = null;
            this.textNewAlbumLocation.Font = null;
            this.textNewAlbumLocation.Name = "textNewAlbumLocation";
            // 
            // labelNewAlbumLocation
            // 
            this.labelNewAlbumLocation.AccessibleDescription = null;
            this.labelNewAlbumLocation.AccessibleName = null;
            resources.ApplyResources(this.labelNewAlbumLocation, "labelNewAlbumLocation");
            this.labelNewAlbumLocation.Font = null;
            this.labelNewAlbumLocation.Name = "labelNewAlbumLocation";
            // 
            // labelNewAlbumName
            // 
            this.labelNewAlbumName.AccessibleDescription = null;
            this.labelNewAlbumName.AccessibleName = null;
            resources.ApplyResources(this.labelNewAlbumName, "labelNewAlbumName");
            this.labelNewAlbumName.Font = null;
            this.labelNewAlbumName.Name = "labelNewAlbumName";
            // 
            // textNewAlbumName
            // 
            this.textNewAlbumName.AccessibleDescription = null;
            this.textNewAlbumName.AccessibleName = null;
            resources.ApplyResources(this.textNewAlbumName, "textNewAlbumName");
            this.textNewAlbumName.BackgroundImage = null;
            this.textNewAlbumName.Font = null;
            this.textNewAlbumName.Name = "textNewAlbumName";
            this.textNewAlbumName.TextChanged += new System.EventHandler(this.textNewAlbumName_TextChanged);
            // 
            // radioExistingAlbum
            // 
            this.radioExistingAlbum.AccessibleDescription = null;
            this.radioExistingAlbum.AccessibleName = null;
            resources.ApplyResources(this.radioExistingAlbum, "radioExistingAlbum");
            this.radioExistingAlbum.BackgroundImage = null;
            this.radioExistingAlbum.Font = null;
            this.radioExistingAlbum.Name = "radioExistingAlbum";
            this.radioExistingAlbum.UseVisualStyleBackColor = true;
            this.radioExistingAlbum.CheckedChanged += new System.EventHandler(this.radioExistingAlbum_CheckedChanged);
            // 
            // radioNewAlbum
            // 
            this.radioNewAlbum.AccessibleDescription = null;
            this.radioNewAlbum.AccessibleName = null;
            resources.ApplyResources(this.radioNewAlbum, "radioNewAlbum");
            this.radioNewAlbum.BackgroundImage = null;
            this.radioNewAlbum.Checked = true;
            this.radioNewAlbum.Font = null;
            this.radioNewAlbum.Name = "radioNewAlbum";
            this.radioNewAlbum.TabStop = true;
            this.radioNewAlbum.UseVisualStyleBackColor = true;
            this.radioNewAlbum.CheckedChanged += new System.EventHandler(this.radioNewAlbum_CheckedChanged);
            // 
            // tabPhotoSize
            // 
            this.tabPhotoSize.AccessibleDescription = null;
            this.tabPhotoSize.AccessibleName = null;
            resources.ApplyResources(this.tabPhotoSize, "tabPhotoSize");
            this.tabPhotoSize.BackgroundImage = null;
            this.tabPhotoSize.Controls.Add(this.textMaxHeight);
            this.tabPhotoSize.Controls.Add(this.textMaxWidth);
            this.tabPhotoSize.Controls.Add(this.labelMaxHeight);
            this.tabPhotoSize.Controls.Add(this.labelMaxWidth);
            this.tabPhotoSize.Controls.Add(this.radioUserSize);
            this.tabPhotoSize.Controls.Add(this.radioStandardSize);
            this.tabPhotoSize.Controls.Add(this.radioOriginalSize);
            this.tabPhotoSize.Font = null;
            this.tabPhotoSize.Name = "tabPhotoSize";
            this.tabPhotoSize.UseVisualStyleBackColor = true;
            // 
            // textMaxHeight
            // 
            this.textMaxHeight.AccessibleDescription = null;
            this.textMaxHeight.AccessibleName = null;
            resources.ApplyResources(this.textMaxHeight, "textMaxHeight");
            this.textMaxHeight.BackgroundImage = null;
            this.textMaxHeight.Font = null;
            this.textMaxHeight.Name = "textMaxHeight";
            this.textMaxHeight.TextChanged += new System.EventHandler(this.textMaxHeight_TextChanged);
            // 
            // textMaxWidth
            // 
            this.textMaxWidth.AccessibleDescription = null;
            this.textMaxWidth.AccessibleName = null;
            resources.ApplyResources(this.textMaxWidth, "textMaxWidth");
            this.textMaxWidth.BackgroundImage = null;
            this.textMaxWidth.Font = null;
            this.textMaxWidth.Name = "textMaxWidth";
            this.textMaxWidth.TextChanged += new System.EventHandler(this.textMaxWidth_TextChanged);
            // 
            // labelMaxHeight
            // 
            this.labelMaxHeight.AccessibleDescription = null;
            this.labelMaxHeight.AccessibleName = null;
            resources.ApplyResources(this.labelMaxHeight, "labelMaxHeight");
            this.labelMaxHeight.Font = null;
            this.labelMaxHeight.Name = "labelMaxHeight";
            // 
            // labelMaxWidth
            // 
            this.labelMaxWidth.AccessibleDescription = null;
            this.labelMaxWidth.AccessibleName = null;
            resources.ApplyResources(this.labelMaxWidth, "labelMaxWidth");
            this.labelMaxWidth.Font = null;
            this.labelMaxWidth.Name = "labelMaxWidth";
            // 
            // radioUserSize
            // 
            this.radioUserSize.AccessibleDescription = null;
            this.radioUserSize.AccessibleName = null;
            resources.ApplyResources(this.radioUserSize, "radioUserSize");
            this.radioUserSize.BackgroundImage = null;
            this.radioUserSize.Font = null;
            this.radioUserSize.Name = "radioUserSize";
            this.radioUserSize.UseVisualStyleBackColor = true;
            this.radioUserSize.CheckedChanged += new System.EventHandler(this.radioUserSize_CheckedChanged);
            // 
            // radioStandardSize
            // 
            this.radioStandardSize.AccessibleDescription = null;
            this.radioStandardSize.AccessibleName = null;
            resources.ApplyResources(this.radioStandardSize, "radioStandardSize");
            this.radioStandardSize.BackgroundImage = null;
            this.radioStandardSize.Font = null;
            this.radioStandardSize.Name = "radioStandardSize";
            this.radioStandardSize.UseVisualStyleBackColor = true;
            this.radioStandardSize.CheckedChanged += new System.EventHandler(this.radioStandardSize_CheckedChanged);
            // 
            // radioOriginalSize
            // 
            this.radioOriginalSize.AccessibleDescription = null;
            this.radioOriginalSize.AccessibleName = null;
            resources.ApplyResources(this.radioOriginalSize, "radioOriginalSize");
            this.radioOriginalSize.BackgroundImage = null;
            this.radioOriginalSize.Checked = true;
            this.radioOriginalSize.Font = null;
            this.radioOriginalSize.Name = "radioOriginalSize";
            this.radioOriginalSize.TabStop = true;
            this.radioOriginalSize.UseVisualStyleBackColor = true;
            this.radioOriginalSize.CheckedChanged += new System.EventHandler(this.radioOriginalSize_CheckedChanged);
            // 
            // tabPageCopyImages
            // 
            this.tabPageCopyImages.AccessibleDescription = null;
            this.tabPageCopyImages.AccessibleName = null;
            resources.ApplyResources(this.tabPageCopyImages, "tabPageCopyImages");
            this.tabPageCopyImages.BackColor = System.Drawing.Color.Transparent;
            this.tabPageCopyImages.BackgroundImage = null;
            this.tabPageCopyImages.Controls.Add(this.labelCopyFiles);
            this.tabPageCopyImages.Controls.Add(this.progressUploading);
            this.tabPageCopyImages.Controls.Add(this.labelUploadFileNameText);
            this.tabPageCopyImages.Controls.Add(this.labelUploadFileName);
            this.tabPageCopyImages.Font = null;
            this.tabPageCopyImages.Name = "tabPageCopyImages";
            this.tabPageCopyImages.UseVisualStyleBackColor = true;
            // 
            // labelCopyFiles
            // 
            this.labelCopyFiles.AccessibleDescription = null;
            this.labelCopyFiles.AccessibleName = null;
            resources.ApplyResources(this.labelCopyFiles, "labelCopyFiles");
            this.labelCopyFiles.Font = null;
            this.labelCopyFiles.Name = "labelCopyFiles";
            // 
            // tabCopySuccess
            // 
            this.tabCopySuccess.AccessibleDescription = null;
            this.tabCopySuccess.AccessibleName = null;
            resources.ApplyResources(this.tabCopySuccess, "tabCopySuccess");
            this.tabCopySuccess.BackColor = System.Drawing.Color.Transparent;
            this.tabCopySuccess.BackgroundImage = null;
            this.tabCopySuccess.Controls.Add(this.linkAlbumURL);
            this.tabCopySuccess.Controls.Add(this.labelEnd);
            this.tabCopySuccess.Font = null;
            this.tabCopySuccess.Name = "tabCopySuccess";
            this.tabCopySuccess.UseVisualStyleBackColor = true;
            // 
            // linkAlbumURL
            // 
            this.linkAlbumURL.AccessibleDescription = null;
            this.linkAlbumURL.AccessibleName = null;
            resources.ApplyResources(this.linkAlbumURL, "linkAlbumURL");
            this.linkAlbumURL.Font = null;
            this.linkAlbumURL.Name = "linkAlbumURL";
            this.linkAlbumURL.TabStop = true;
            this.linkAlbumURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAlbumURL_LinkClicked);
            // 
            // labelEnd
            // 
            this.labelEnd.AccessibleDescription = null;
            this.labelEnd.AccessibleName = null;
            resources.ApplyResources(this.labelEnd, "labelEnd");
            this.labelEnd.Font = null;
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Click += new System.EventHandler(this.labelEnd_Click);
            // 
            // tabCopyError
            // 
            this.tabCopyError.AccessibleDescription = null;
            this.tabCopyError.AccessibleName = null;
            resources.ApplyResources(this.tabCopyError, "tabCopyError");
            this.tabCopyError.BackColor = System.Drawing.Color.Transparent;
            this.tabCopyError.BackgroundImage = null;
            this.tabCopyError.Controls.Add(this.labelCopyError);
            this.tabCopyError.Font = null;
            this.tabCopyError.Name = "tabCopyError";
            this.tabCopyError.UseVisualStyleBackColor = true;
            // 
            // labelCopyError
            // 
            this.labelCopyError.AccessibleDescription = null;
            this.labelCopyError.AccessibleName = null;
            resources.ApplyResources(this.labelCopyError, "labelCopyError");
            this.labelCopyError.Font = null;
            this.labelCopyError.Name = "labelCopyError";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.labelWizardDescription);
            this.panel1.Controls.Add(this.labelWizardTitle);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // labelWizardDescription
            // 
            this.labelWizardDescription.AccessibleDescription = null;
            this.labelWizardDescription.AccessibleName = null;
            resources.ApplyResources(this.labelWizardDescription, "labelWizardDescription");
            this.labelWizardDescription.Font = null;
            this.labelWizardDescription.ForeColor = System.Drawing.SystemColors.Control;
            this.labelWizardDescription.Name = "labelWizardDescription";
            this.labelWizardDescription.Click += new System.EventHandler(this.labelWizardDescription_Click);
            // 
            // labelWizardTitle
            // 
            this.labelWizardTitle.AccessibleDescription = null;
            this.labelWizardTitle.AccessibleName = null;
            resources.ApplyResources(this.labelWizardTitle, "labelWizardTitle");
            this.labelWizardTitle.ForeColor = System.Drawing.SystemColors.Control;
            this.labelWizardTitle.Name = "labelWizardTitle";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNewConnect
            // 
            this.buttonNewConnect.AccessibleDescription = null;
            this.buttonNewConnect.AccessibleName = null;
            resources.ApplyResources(this.buttonNewConnect, "buttonNewConnect");
            this.buttonNewConnect.BackgroundImage = null;
            this.buttonNewConnect.Font = null;
            this.buttonNewConnect.Name = "buttonNewConnect";
            this.buttonNewConnect.UseVisualStyleBackColor = true;
            this.buttonNewConnect.Click += new System.EventHandler(this.buttonNewConnect_Click);
            // 
            // PhotoUploader
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonNewConnect);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonNext);
            this.Font = null;
            this.Name = "PhotoUploader";
            this.Load += new System.EventHandler(this.PhotoUploader_Load);
            this.Shown += new System.EventHandler(this.PhotoUploader_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabStart.ResumeLayout(false);
            this.tabPagesSelectAlbum.ResumeLayout(false);
            this.tabPagesSelectAlbum.PerformLayout();
            this.tabPhotoSize.ResumeLayout(false);
            this.tabPhotoSize.PerformLayout();
            this.tabPageCopyImages.ResumeLayout(false);
            this.tabPageCopyImages.PerformLayout();
            this.tabCopySuccess.ResumeLayout(false);
            this.tabCopySuccess.PerformLayout();
            this.tabCopyError.ResumeLayout(false);
            this.tabCopyError.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private Facebook.Winforms.Components.FacebookService facebookService1;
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
        private System.Windows.Forms.TabPage tabStart;
        private System.Windows.Forms.Label labelStartInfo;
    }
}
