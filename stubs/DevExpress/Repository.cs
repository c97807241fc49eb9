// Stand-in for DevExpress.XtraEditors.Controls and .Repository (editor buttons and editor settings) over WinForms (own code written from the module's calls).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Delete, Ellipsis, DropDown, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, Search, Clear }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>
    /// Predefined kinds show the plain text characters from Face rather than the glyphs DevExpress
    /// paints; with no caption, Glyph, Redo and Undo show an empty face.
    /// </summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; } = "";
        public Image Image { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public int Index { get; internal set; }

        /// <summary>What the button shows when it has no caption or image.</summary>
        internal string Face => !string.IsNullOrEmpty(Caption) ? Caption : Kind switch
        {
            ButtonPredefines.Ellipsis => "...", ButtonPredefines.Combo or ButtonPredefines.DropDown or ButtonPredefines.Down or ButtonPredefines.SpinDown => "v",
            ButtonPredefines.Up or ButtonPredefines.SpinUp => "^", ButtonPredefines.Plus => "+", ButtonPredefines.Minus => "-", ButtonPredefines.OK => "OK",
            ButtonPredefines.Close or ButtonPredefines.Delete or ButtonPredefines.Clear => "x", ButtonPredefines.Search => "?", ButtonPredefines.Left or ButtonPredefines.SpinLeft => "<",
            ButtonPredefines.Right or ButtonPredefines.SpinRight => ">", _ => ""
        };
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public event EventHandler Changed;
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        void changed() { for (int i = 0; i < Count; i++) this[i].Index = i; Changed?.Invoke(this, EventArgs.Empty); }
        protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler Changed;
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    /// <summary>Settings of an editor; Changed tells the owning control to apply them.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        public bool ReadOnly { get => ro; set { ro = value; OnChanged(); } }
        bool ro;
        /// <summary>
        /// BeginInit does nothing in this stub, so every setter raises Changed even during
        /// initialization, while DevExpress holds back change notifications until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() => OnChanged();
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        CharacterCasing casing;
        public CharacterCasing CharacterCasing { get => casing; set { casing = value; OnChanged(); } }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles style;
        public RepositoryItemButtonEdit() { Buttons.Changed += (s, e) => OnChanged(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => style; set { style = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items.Changed += (s, e) => OnChanged(); }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal inc = 1, min, max;
        bool isFloat = true;
        public decimal Increment { get => inc; set { inc = value; OnChanged(); } }
        /// <summary>MinValue == MaxValue means no limits, as with DevExpress.</summary>
        public decimal MinValue { get => min; set { min = value; OnChanged(); } }
        public decimal MaxValue { get => max; set { max = value; OnChanged(); } }
        public bool IsFloatValue { get => isFloat; set { isFloat = value; OnChanged(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        bool autoWidth;
        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public bool AutoWidth { get => autoWidth; set { autoWidth = value; OnChanged(); } }
    }
}
