// Stand-in for DevExpress WinForms, which no registry here serves: only the types and members
// this program calls, each built on a plain Windows Forms control that does the work.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>
    /// A list that tells its owner of each item added, so the owner can show it at once.
    /// </summary>
    public class ItemCollection<T> : Collection<T>
    {
        private readonly Action<T> _added;

        public ItemCollection(Action<T> added = null)
        {
            _added = added;
        }

        public void AddRange(T[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _added?.Invoke(item);
        }
    }

    /// <summary>
    /// Font, colour and alignment of a control; each value set goes straight to that control.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control _owner;

        public AppearanceObject(Control owner)
        {
            _owner = owner;
            TextOptions = new TextOptions(owner);
        }

        public Font Font
        {
            get => _owner?.Font;
            set { if (_owner != null) _owner.Font = value; }
        }

        public Color ForeColor
        {
            get => _owner?.ForeColor ?? Color.Empty;
            set { if (_owner != null) _owner.ForeColor = value; }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }

        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly Control _owner;
        private HorzAlignment _hAlignment;

        public TextOptions(Control owner)
        {
            _owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get => _hAlignment;
            set
            {
                _hAlignment = value;
                if (_owner is Label label)
                    label.TextAlign = value == HorzAlignment.Center ? ContentAlignment.MiddleCenter
                        : value == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }
    }
}
