/*
 * Lets the user place numbered circle markers on an 800×480 view of a JPEG image, one marker per
 * entry of PosList. The caller sets FolderPath, FileName, PosList, CircleColor and CircleSize
 * before the form loads and reads them back after it closes. The checked list switches each
 * position on or off, a click on the picture moves the selected position, and the two combo boxes
 * pick the marker colour and size. Each change ends in UpdateCanvas, which rebuilds the whole
 * picture from the file on disk with SkiaSharp and swaps it into the picture control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SkiaSharp;

namespace MelviRex
{
    public partial class FormPosImage : XtraForm
    {
        /// <summary>
        /// Indexed by CircleColor, in the same order as the colour combo box items, so the combo
        /// box's selected index picks the colour.
        /// </summary>
        private readonly SKColor[] _colors = {SKColors.White, SKColors.Black, SKColors.Red, SKColors.Green, SKColors.Blue};
        /// <summary>
        /// Indexed by CircleSize and used as both the circle radius and the text size in pixels, in
        /// the same order as the Small, Medium, Large combo box items.
        /// </summary>
        readonly int[] _size = {25, 45, 65};

        public FormPosImage()
        {
            InitializeComponent();
        }

        public string FolderPath { get; set; }

        public string FileName { get; set; }

        public List<PosItem> PosList { get; set; }

        /// <summary>
        /// Index into _colors; a value outside 0–4 makes UpdateCanvas throw when it indexes the
        /// array.
        /// </summary>
        public int CircleColor { get; set; }

        /// <summary>
        /// Index into _size; must stay within 0–2 for the same reason.
        /// </summary>
        public int CircleSize { get; set; }

        /// <summary>
        /// True only while Load fills the controls, so the check and selection handlers return
        /// early instead of resetting PosList entries or redrawing.
        /// </summary>
        private bool Changed { get; set; }

        private void FormPosImage_Load(object sender, EventArgs e)
        {
            // changing initial control's value should skip UI update
            Changed = true;

            // List item i stands for PosList[i]; the handlers rely on this to use e.Index and
            // SelectedIndex directly as list indices.
            for (var i = 0; i < PosList.Count; i++)
            {
                cbScrewList.Items.Add($"Position {i + 1}");
                cbScrewList.Items[i].CheckState = PosList[i].State ? CheckState.Checked : CheckState.Unchecked;
            }

            // load combo-box values
            cbCircleColor.SelectedIndex = CircleColor;
            cbCircleSize.SelectedIndex = CircleSize;

            // With no item selected SelectedIndex is -1, and the label reads 0 / count.
            lbScrewPos.Text = $"{cbScrewList.SelectedIndex + 1} / {PosList.Count}";

            // ready
            Changed = false;

            // load default image
            if (File.Exists(Path.Combine(FolderPath, FileName)))
            {
                tbImage.Text = FileName;
                UpdateCanvas(Path.Combine(FolderPath, FileName));
            }
        }

        private void FormPosImage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the title-bar button, so the caller always gets OK
            // and keeps the edited values.
            DialogResult = DialogResult.OK;
        }

        private void btImage_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.InitialDirectory = FolderPath;
                ofd.Filter = "Image files (*.jpg) | *.jpg";

                if (ofd.ShowDialog() != DialogResult.OK) return;

                // Only the bare file name is kept; the later redraws rebuild the path from
                // FolderPath and FileName.
                tbImage.Text = FileName = ofd.SafeFileName;

                UpdateCanvas(ofd.FileName);
            }
        }

        private void picImage_MouseUp(object sender, MouseEventArgs e)
        {
            // The control and the canvas are both 800×480, so the click coordinates are stored
            // unchanged as canvas coordinates.
            if (e.X <= 0 || e.X >= 800 || e.Y <= 0 || e.Y >= 480) return; 
            
            var index = cbScrewList.SelectedIndex;

            if (index < 0 || index >= PosList.Count) return;

            if (!PosList[index].State) return;

            // The circle is drawn centred on the stored point, so the click itself is stored.
            PosList[index].X = e.X;
            PosList[index].Y = e.Y;

            UpdateCanvas(Path.Combine(FolderPath, FileName));
        }

        private void cbScrewList_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // skip update UI
            if (Changed) return;

            PosList[e.Index].State = e.State == CheckState.Checked;
            // A toggled position restarts at 0,0, so a newly checked one is drawn at the top-left
            // corner until it is clicked.
            PosList[e.Index].X = PosList[e.Index].Y = 0;

            UpdateCanvas(Path.Combine(FolderPath, FileName));
        }

        private void cbCircleOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Changed) return;

            var ctrl = sender as ComboBoxEdit;

            if (ctrl == null) return;

            // Both combo boxes share this handler, and the control name decides which setting
            // receives the index.
            if (ctrl.Name == "cbCircleSize")
                CircleSize = ctrl.SelectedIndex;
            else
                CircleColor = ctrl.SelectedIndex;

            UpdateCanvas(Path.Combine(FolderPath, FileName));
        }

        private void btAction_Click(object sender, EventArgs e)
        {
            var ctrl = sender as SimpleButton;

            if (ctrl == null) return;

            switch (ctrl.Name)
            {
                case "btClose":
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                case "btPrev":
                    // Stops at the first item; the Next case below stops at the last, so the
                    // selection stays within the list.
                    if (cbScrewList.SelectedIndex == 0) return;
                    cbScrewList.SelectedIndex--;
                    lbScrewPos.Text = $"{cbScrewList.SelectedIndex + 1} / {PosList.Count}";
                    break;
                case "btNext":
                    if (cbScrewList.SelectedIndex == PosList.Count - 1) return;
                    cbScrewList.SelectedIndex++;
                    lbScrewPos.Text = $"{cbScrewList.SelectedIndex + 1} / {PosList.Count}";
                    break;
            }
        }

        /// <summary>
        /// Redraws the whole image every time. A missing file, or one that doesn't decode, leaves
        /// the previous picture in place.
        /// </summary>
        private void UpdateCanvas(string name)
        {
            // file not exist
            if (!File.Exists(name)) return;

            using var orgBmp = SKBitmap.Decode(name);
            if (orgBmp == null) return;
            // Same size as the picture control and the click bounds in picImage_MouseUp.
            var imageInfo = new SKImageInfo(800, 480);

            // Create a drawing surface:   
            using (var surface = SKSurface.Create(imageInfo))
            {
                // Draw on the surface:
                var canvas = surface.Canvas;
                    
                canvas.Clear(SKColors.White);

                // Centres the image; for example a 640×360 image is drawn at 80,60, and a larger
                // image gets negative offsets and is cropped equally on each side.
                canvas.DrawBitmap(orgBmp, (imageInfo.Width - orgBmp.Width) / 2f, (imageInfo.Height - orgBmp.Height) / 2f);

                using (var paintCircle = new SKPaint {Color = _colors[CircleColor], IsAntialias = true, StrokeWidth = 10, Style = SKPaintStyle.Stroke})
                {
                    using (var paintString = new SKPaint {Color = _colors[CircleColor], TextSize = _size[CircleSize], Typeface = SKTypeface.FromFamilyName("Arial") })
                    {
                        for (var i = 0; i < PosList.Count; i++)
                        {
                            var item = PosList[i];
                            // The label is shifted by a quarter of the radius, so the number sits
                            // roughly inside the circle.
                            var offset = _size[CircleSize] / 4;

                            if (!item.State) continue;

                            canvas.DrawCircle(item.X, item.Y, _size[CircleSize], paintCircle);
                            // With Medium the radius is 45 and the offset is 45/4 = 11 by integer
                            // division, so the text starts 11 pixels left of the centre with its
                            // baseline 11 pixels below.
                            canvas.DrawText($"{i + 1}", item.X - offset, item.Y + offset, paintString);
                        }
                    }
                }

                // Flush the canvas 
                canvas.Flush();

                // Encode the content and show it
                using (var image = surface.Snapshot()) using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 100) )
                    using (var mStream = new MemoryStream(data.ToArray()))
                    {
                        // A copy: a Bitmap read from a stream needs the stream for as long as
                        // it lives, and this one is closed here. The picture it replaces is freed.
                        using var read = new Bitmap(mStream, false);
                        var bm = new Bitmap(read);
                        var old = picImage.Image;
                        picImage.Image = bm;
                        // The old image is freed only after the new one is assigned, so the
                        // control never shows a disposed bitmap.
                        old?.Dispose();
                    }
                }

        }

    }

    /// <summary>
    /// One marker: State says whether it is checked and drawn, and X and Y are its centre in canvas
    /// pixels.
    /// </summary>
    public class PosItem
    {
        public bool State { get; set; }

        public int X { get; set; }

        public int Y { get; set; }
    }
}
