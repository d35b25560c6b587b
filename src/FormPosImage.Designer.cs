namespace MelviRex
{
    partial class FormPosImage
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
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl3;
            DevExpress.XtraEditors.LabelControl labelControl4;
            DevExpress.XtraEditors.LabelControl labelControl5;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPosImage));
            this.picImage = new DevExpress.XtraEditors.PictureEdit();
            this.tbImage = new DevExpress.XtraEditors.ButtonEdit();
            this.btPrev = new DevExpress.XtraEditors.SimpleButton();
            this.btNext = new DevExpress.XtraEditors.SimpleButton();
            this.lbScrewPos = new DevExpress.XtraEditors.LabelControl();
            this.cbScrewList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.cbCircleSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbCircleColor = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btClose = new DevExpress.XtraEditors.SimpleButton();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.picImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScrewList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCircleSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCircleColor.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(661, 11);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(53, 14);
            labelControl1.TabIndex = 4;
            labelControl1.Text = "Image file";
            // 
            // labelControl3
            // 
            labelControl3.Location = new System.Drawing.Point(12, 16);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new System.Drawing.Size(52, 14);
            labelControl3.TabIndex = 10;
            labelControl3.Text = "Screw list";
            // 
            // labelControl4
            // 
            labelControl4.Location = new System.Drawing.Point(12, 284);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(51, 14);
            labelControl4.TabIndex = 12;
            labelControl4.Text = "Circle size";
            // 
            // labelControl5
            // 
            labelControl5.Location = new System.Drawing.Point(12, 330);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new System.Drawing.Size(58, 14);
            labelControl5.TabIndex = 14;
            labelControl5.Text = "Circle color";
            // 
            // picImage
            // 
            this.picImage.Location = new System.Drawing.Point(186, 36);
            this.picImage.Name = "picImage";
            this.picImage.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            this.picImage.Size = new System.Drawing.Size(800, 480);
            this.picImage.TabIndex = 0;
            this.picImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseUp);
            // 
            // tbImage
            // 
            this.tbImage.Location = new System.Drawing.Point(720, 8);
            this.tbImage.Name = "tbImage";
            this.tbImage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tbImage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.tbImage.Size = new System.Drawing.Size(266, 20);
            this.tbImage.TabIndex = 3;
            this.tbImage.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btImage_ButtonClick);
            // 
            // btPrev
            // 
            this.btPrev.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btPrev.ImageOptions.Image")));
            this.btPrev.Location = new System.Drawing.Point(186, 7);
            this.btPrev.Name = "btPrev";
            this.btPrev.Size = new System.Drawing.Size(100, 23);
            this.btPrev.TabIndex = 6;
            this.btPrev.Text = "Previous";
            this.btPrev.Click += new System.EventHandler(this.btAction_Click);
            // 
            // btNext
            // 
            this.btNext.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btNext.ImageOptions.Image")));
            this.btNext.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btNext.Location = new System.Drawing.Point(428, 7);
            this.btNext.Name = "btNext";
            this.btNext.Size = new System.Drawing.Size(100, 23);
            this.btNext.TabIndex = 7;
            this.btNext.Text = "Next";
            this.btNext.Click += new System.EventHandler(this.btAction_Click);
            // 
            // lbScrewPos
            // 
            this.lbScrewPos.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.lbScrewPos.Appearance.Options.UseFont = true;
            this.lbScrewPos.Appearance.Options.UseTextOptions = true;
            this.lbScrewPos.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbScrewPos.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbScrewPos.Location = new System.Drawing.Point(292, 7);
            this.lbScrewPos.Name = "lbScrewPos";
            this.lbScrewPos.Size = new System.Drawing.Size(130, 23);
            this.lbScrewPos.TabIndex = 8;
            this.lbScrewPos.Text = "1 / 5";
            // 
            // cbScrewList
            // 
            this.cbScrewList.Location = new System.Drawing.Point(12, 36);
            this.cbScrewList.Name = "cbScrewList";
            this.cbScrewList.Size = new System.Drawing.Size(168, 233);
            this.cbScrewList.TabIndex = 9;
            this.cbScrewList.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.cbScrewList_ItemCheck);
            // 
            // cbCircleSize
            // 
            this.cbCircleSize.EditValue = "Small";
            this.cbCircleSize.Location = new System.Drawing.Point(12, 304);
            this.cbCircleSize.Name = "cbCircleSize";
            this.cbCircleSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbCircleSize.Properties.Items.AddRange(new object[] {
            "Small",
            "Medium",
            "Large"});
            this.cbCircleSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbCircleSize.Size = new System.Drawing.Size(168, 20);
            this.cbCircleSize.TabIndex = 11;
            this.cbCircleSize.SelectedIndexChanged += new System.EventHandler(this.cbCircleOption_SelectedIndexChanged);
            // 
            // cbCircleColor
            // 
            this.cbCircleColor.EditValue = "White";
            this.cbCircleColor.Location = new System.Drawing.Point(12, 350);
            this.cbCircleColor.Name = "cbCircleColor";
            this.cbCircleColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbCircleColor.Properties.Items.AddRange(new object[] {
            "White",
            "Black",
            "Red",
            "Green",
            "Blue"});
            this.cbCircleColor.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbCircleColor.Size = new System.Drawing.Size(168, 20);
            this.cbCircleColor.TabIndex = 13;
            this.cbCircleColor.SelectedIndexChanged += new System.EventHandler(this.cbCircleOption_SelectedIndexChanged);
            // 
            // btClose
            // 
            this.btClose.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btClose.ImageOptions.Image")));
            this.btClose.Location = new System.Drawing.Point(12, 493);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(168, 23);
            this.btClose.TabIndex = 15;
            this.btClose.Text = "Close";
            this.btClose.Click += new System.EventHandler(this.btAction_Click);
            // 
            // FormPosImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(998, 528);
            this.Controls.Add(this.btClose);
            this.Controls.Add(labelControl5);
            this.Controls.Add(this.cbCircleColor);
            this.Controls.Add(labelControl4);
            this.Controls.Add(this.cbCircleSize);
            this.Controls.Add(labelControl3);
            this.Controls.Add(this.cbScrewList);
            this.Controls.Add(this.lbScrewPos);
            this.Controls.Add(this.btNext);
            this.Controls.Add(this.btPrev);
            this.Controls.Add(labelControl1);
            this.Controls.Add(this.tbImage);
            this.Controls.Add(this.picImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormPosImage";
            this.Text = "Postion image manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPosImage_FormClosing);
            this.Load += new System.EventHandler(this.FormPosImage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScrewList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCircleSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCircleColor.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.PictureEdit picImage;
        private DevExpress.XtraEditors.ButtonEdit tbImage;
        private DevExpress.XtraEditors.SimpleButton btPrev;
        private DevExpress.XtraEditors.SimpleButton btNext;
        private DevExpress.XtraEditors.CheckedListBoxControl cbScrewList;
        private DevExpress.XtraEditors.ComboBoxEdit cbCircleSize;
        private DevExpress.XtraEditors.ComboBoxEdit cbCircleColor;
        private DevExpress.XtraEditors.LabelControl lbScrewPos;
        private DevExpress.XtraEditors.SimpleButton btClose;
    }
}
