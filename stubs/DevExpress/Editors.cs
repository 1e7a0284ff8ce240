// Stand-in for the DevExpress editors (XtraEditors, repository items, appearance and option
// types) that the options page uses: called members only, on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        False
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseForeColor { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceObject()
        {
            Options = new AppearanceOptions();
        }

        public Color BackColor { get; set; }

        public Color BackColor2 { get; set; }

        public Color ForeColor { get; set; }

        public AppearanceOptions Options { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        NoBorder
    }

    public enum CheckStyles
    {
        UserDefined
    }

    public enum PictureSizeMode
    {
        Clip
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        public BorderStyles BorderStyle { get; set; }

        public string NullText { get; set; }

        public event EventHandler EditValueChanged;

        internal void RaiseEditValueChanged(object sender)
        {
            if (EditValueChanged != null)
            {
                EditValueChanged(sender, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public Image PictureChecked { get; set; }

        public Image PictureUnchecked { get; set; }

        public Image PictureGrayed { get; set; }

        public CheckStyles CheckStyle { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        MiddleCenter
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new Utils.AppearanceObject();
        }

        public bool AllowFocus { get; set; }

        public ImageLocation ImageLocation { get; set; }

        public Utils.AppearanceObject Appearance { get; private set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get; private set; }
    }
}
