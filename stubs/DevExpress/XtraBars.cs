// Stand-in for the DevExpress ribbon and navigation frame, which no registry here serves: the
// ribbon is a tab strip of grouped Windows Forms buttons and boxes, a frame shows one page.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// This carries only the item. The DevExpress arguments also carry the link that was clicked.
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>
    /// A ribbon item; Control is what shows it in its group.
    /// </summary>
    public abstract class BarItem : Component
    {
        public string Name { get; set; }

        public abstract string Caption { get; set; }

        public bool Enabled
        {
            get => Control.Enabled;
            set => Control.Enabled = value;
        }

        public event ItemClickEventHandler ItemClick;

        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal abstract Control Control { get; }
    }

    public class BarButtonItem : BarItem
    {
        private readonly Button _button = new Button { AutoSize = true };

        public BarButtonItem()
        {
            _button.Click += (_, _) => PerformClick();
        }

        public override string Caption
        {
            get => _button.Text;
            set => _button.Text = value;
        }

        internal override Control Control => _button;
    }

    /// <summary>
    /// A caption with an editor beside it: a number box for a spin edit, else a text box.
    /// EditValue is what the box holds now.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
        private readonly Label _label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
        private Control _editor = new TextBox();
        private RepositoryItem _edit;

        public BarEditItem()
        {
            _panel.Controls.Add(_label);
            _panel.Controls.Add(_editor);
        }

        public override string Caption
        {
            get => _label.Text;
            set => _label.Text = value;
        }

        public RepositoryItem Edit
        {
            get => _edit;
            set
            {
                _edit = value;
                _panel.Controls.Remove(_editor);
                _editor = value is RepositoryItemSpinEdit ? new SpinEdit() : new TextBox { Width = 120 };
                _panel.Controls.Add(_editor);
            }
        }

        /// <summary>
        /// EditValue is read from and written to the box on show, so setting Edit puts in a new
        /// empty box and the old value is gone. In DevExpress the item keeps EditValue itself,
        /// whatever editor is set.
        /// </summary>
        public object EditValue
        {
            get => _editor is SpinEdit spin ? spin.Value : _editor.Text;
            set
            {
                if (_editor is SpinEdit spin) spin.Value = Convert.ToDecimal(value);
                else _editor.Text = value?.ToString();
            }
        }

        internal override Control Control => _panel;
    }

    // Skin items are declared by the form only; nothing creates them.
    public class SkinPaletteRibbonGalleryBarItem : BarButtonItem
    {
    }

    public class SkinDropDownButtonItem : BarButtonItem
    {
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
    }

    public class RibbonControl : TabControl
    {
        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 96;
            Pages = new ItemCollection<RibbonPage>(x => TabPages.Add(x));
        }

        public ItemCollection<RibbonPage> Pages { get; }
    }

    public class RibbonPage : TabPage
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonPage()
        {
            Controls.Add(_panel);
            Groups = new ItemCollection<RibbonPageGroup>(x => _panel.Controls.Add(x));
        }

        public ItemCollection<RibbonPageGroup> Groups { get; }
    }

    public class RibbonPageGroup : GroupBox
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Location = new Point(4, 16), AutoSize = true, WrapContents = false };

        public RibbonPageGroup()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_panel);
            ItemLinks = new ItemCollection<BarItem>(x => _panel.Controls.Add(x.Control));
        }

        public ItemCollection<BarItem> ItemLinks { get; }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    /// <summary>
    /// Shows only its SelectedPage.
    /// </summary>
    public class NavigationFrame : Panel
    {
        private NavigationPage _selectedPage;

        public NavigationFrame()
        {
            Pages = new ItemCollection<NavigationPage>(x =>
            {
                x.Dock = DockStyle.Fill;
                x.Visible = false;
                Controls.Add(x);
            });
        }

        public ItemCollection<NavigationPage> Pages { get; }

        public NavigationPage SelectedPage
        {
            get => _selectedPage;
            set
            {
                if (_selectedPage != null) _selectedPage.Visible = false;
                _selectedPage = value;
                if (value != null) value.Visible = true;
            }
        }
    }

    /// <summary>
    /// A page lays its controls out top to bottom and scrolls when they don't fit.
    /// </summary>
    public class NavigationPage : FlowLayoutPanel
    {
        public NavigationPage()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        public string Caption { get; set; }
    }
}
