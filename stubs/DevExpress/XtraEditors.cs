// Stand-in for DevExpress WinForms editors, which no registry here serves: each editor is the
// Windows Forms control that does its work, with only the members this program calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    public enum ImageLocation
    {
        Default,
        MiddleLeft,
        MiddleRight
    }

    public class XtraForm : Form
    {
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            AutoSize = true;
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public SimpleButtonImageOptions ImageOptions { get; }
    }

    public class SimpleButtonImageOptions
    {
        private readonly Button _owner;

        public SimpleButtonImageOptions(Button owner)
        {
            _owner = owner;
        }

        public Image Image
        {
            get => _owner.Image;
            // Setting Image also puts the image before the text, which undoes a MiddleRight
            // Location set before it. In DevExpress the image and its location are set apart.
            set
            {
                _owner.Image = value;
                _owner.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        public ImageLocation Location
        {
            get => _owner.TextImageRelation == TextImageRelation.TextBeforeImage ? ImageLocation.MiddleRight : ImageLocation.MiddleLeft;
            set => _owner.TextImageRelation = value == ImageLocation.MiddleRight ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
        }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// Horizontal and Vertical both just turn AutoSize on and read back as Default, so the text
        /// never wraps to the width. In DevExpress, Vertical keeps the width and grows the height.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get => AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None;
            set => AutoSize = value != LabelAutoSizeMode.None;
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Width = 160;
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; }
    }

    /// <summary>
    /// A text box with one button at its right end that raises ButtonClick.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            Properties = new RepositoryItemButtonEdit(this);
            // Only this one button is drawn, whatever Buttons holds. ButtonClick carries the first
            // of Buttons, or null when Buttons is empty. DevExpress draws each editor button and
            // passes the one clicked.
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24, Cursor = Cursors.Default };
            button.Click += (_, _) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Properties.Buttons.FirstOrDefault()));
            Controls.Add(button);
        }

        public new RepositoryItemButtonEdit Properties { get; }

        public event ButtonPressedEventHandler ButtonClick;
    }

    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
            Width = 100;
        }

        /// <summary>
        /// Mono keeps its "text set by code" flag up when the code sets the text already shown,
        /// and then takes the user's next edit for the code's; the flag is cleared here.
        /// </summary>
        protected override void UpdateEditText()
        {
            var text = Text;
            base.UpdateEditText();
            if (Text == text) ChangingText = false;
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            AutoSize = true;
        }
    }

    public class ToggleSwitch : CheckEdit
    {
        public bool IsOn
        {
            get => Checked;
            set => Checked = value;
        }
    }

    /// <summary>
    /// One radio button per item; SelectedIndex is the checked one, or -1.
    /// </summary>
    public class RadioGroup : FlowLayoutPanel
    {
        public RadioGroup()
        {
            AutoSize = true;
            Properties = new RepositoryItemRadioGroup(this);
        }

        public RepositoryItemRadioGroup Properties { get; }

        public int SelectedIndex
        {
            get => Controls.Cast<RadioButton>().ToList().FindIndex(x => x.Checked);
            set
            {
                for (var i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
            }
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Width = 160;
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>
        /// The value is the selected item, so only one of the items can be held here. A DevExpress
        /// EditValue can hold any value.
        /// </summary>
        public object EditValue
        {
            get => SelectedItem;
            set => SelectedItem = value;
        }
    }

    public class TrackBarControl : TrackBar
    {
        public TrackBarControl()
        {
            Properties = new RepositoryItemTrackBar(this);
        }

        public RepositoryItemTrackBar Properties { get; }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit(this);
        }

        public RepositoryItemPictureEdit Properties { get; }
    }

    /// <summary>
    /// ItemCheck reports the state the item takes. The first item
    /// added is selected, so SelectedIndex starts at 0 once there are items.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl()
        {
            Items = new CheckedListBoxItemCollection(this);
        }

        public new CheckedListBoxItemCollection Items { get; }

        public new event Controls.ItemCheckEventHandler ItemCheck;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal ObjectCollection BaseItems => base.Items;

        /// <summary>
        /// This runs before the list stores the new state, so a handler that reads the item's
        /// CheckState still sees the old one. DevExpress raises ItemCheck after the change.
        /// </summary>
        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }
    }

    public class CheckedListBoxItemCollection
    {
        private readonly CheckedListBoxControl _owner;

        public CheckedListBoxItemCollection(CheckedListBoxControl owner)
        {
            _owner = owner;
        }

        public int Count => _owner.BaseItems.Count;

        public CheckedListBoxItem this[int index] => new CheckedListBoxItem(_owner, index);

        public int Add(object value)
        {
            var index = _owner.BaseItems.Add(value);
            if (_owner.SelectedIndex < 0) _owner.SelectedIndex = 0;
            return index;
        }
    }

    public class CheckedListBoxItem
    {
        private readonly CheckedListBoxControl _owner;
        private readonly int _index;

        public CheckedListBoxItem(CheckedListBoxControl owner, int index)
        {
            _owner = owner;
            _index = index;
        }

        public CheckState CheckState
        {
            get => _owner.GetItemCheckState(_index);
            set => _owner.SetItemCheckState(_index, value);
        }
    }

    // Declared by the form only; nothing creates them.
    public class SeparatorControl : Control
    {
    }

    public class GroupControl : GroupBox
    {
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }

    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom,
        Squeeze
    }

    public enum CameraMenuItemVisibility
    {
        Auto,
        Always,
        Never
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind = ButtonPredefines.Ellipsis)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }

        public CheckState State { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor. Inside a form they act on the editor that owns them; in a grid
    /// column (no owner) the grid reads them when it builds the column.
    /// </summary>
    public class RepositoryItem : ISupportInitialize
    {
        protected RepositoryItem(Control owner)
        {
            Owner = owner;
        }

        internal Control Owner { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private bool _readOnly;
        private AppearanceObject _appearanceReadOnly;

        public RepositoryItemTextEdit() : this(null)
        {
        }

        internal RepositoryItemTextEdit(Control owner) : base(owner)
        {
        }

        public int MaxLength
        {
            get => _maxLength;
            set
            {
                _maxLength = value;
                if (Owner is TextBox box) box.MaxLength = value > 0 ? value : 32767;
            }
        }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                if (Owner is TextBox box) box.ReadOnly = value;
            }
        }

        public AppearanceObject AppearanceReadOnly => _appearanceReadOnly ??= new AppearanceObject(Owner);
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit() : this(null)
        {
        }

        internal RepositoryItemButtonEdit(Control owner) : base(owner)
        {
        }

        public ItemCollection<EditorButton> Buttons { get; } = new ItemCollection<EditorButton>();

        public TextEditStyles TextEditStyle
        {
            get => _textEditStyle;
            set
            {
                _textEditStyle = value;
                // Only a TextBox owner follows this, so a ComboBoxEdit stays a drop-down list
                // whatever the style.
                if (Owner is TextBox box) box.ReadOnly = value == TextEditStyles.DisableTextEditor;
            }
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() : this(null)
        {
        }

        internal RepositoryItemComboBox(ComboBox owner) : base(owner)
        {
            Items = new ItemCollection<object>(x => owner?.Items.Add(x));
        }

        public ItemCollection<object> Items { get; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit() : base(null)
        {
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        internal RepositoryItemRadioGroup(Control owner) : base(owner)
        {
            Items = new ItemCollection<RadioGroupItem>(x => owner.Controls.Add(new RadioButton { Text = x.Description, AutoSize = true }));
        }

        public ItemCollection<RadioGroupItem> Items { get; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        internal RepositoryItemTrackBar(TrackBar owner) : base(owner)
        {
        }

        public int Maximum
        {
            get => ((TrackBar)Owner).Maximum;
            set => ((TrackBar)Owner).Maximum = value;
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode _sizeMode;

        internal RepositoryItemPictureEdit(PictureBox owner) : base(owner)
        {
        }

        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }

        // Squeeze and Zoom both fit the picture into the box.
        public PictureSizeMode SizeMode
        {
            get => _sizeMode;
            set
            {
                // Squeeze here also enlarges a small picture, which DevExpress leaves at its own
                // size.
                _sizeMode = value;
                ((PictureBox)Owner).SizeMode = value == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage
                    : value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : PictureBoxSizeMode.Zoom;
            }
        }
    }
}
