using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The editor of a field that refers to another entity (the text with button of the details edit screens): a text box
    /// with the field's value, a button that opens the selector of the referred entity, and the image and label of the
    /// entity that the value refers to, looked up in the reference factory by the reference field when the text box loses
    /// the focus. Its first control holds the image, the text box, the button and the label, in that order.
    /// </summary>
    public class TextWithButton : UserControl
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 1, AutoSize = true };

        private readonly PictureBox picture = new PictureBox { Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.Zoom, Margin = new Padding(0, 3, 3, 0) };

        private readonly Label referenceLabel = new Label { AutoSize = true, Margin = new Padding(3, 3, 0, 0) };

        private readonly Action<TextWithButton> openSelector;

        public TextWithButton(int maxLength, IEntity item, DatabaseColumn column, IFactory referenceFactory, DatabaseColumn referenceImageField, DatabaseColumn referenceLabelField, DatabaseColumn labelField, DatabaseColumn imageEntityField, Image emptyImage, Image couldNotFindImage, DatabaseColumn referenceField, Action<TextWithButton> openSelector)
            : this(null, maxLength, item, column, referenceFactory, referenceImageField, referenceLabelField, labelField, imageEntityField, emptyImage, couldNotFindImage, referenceField, null, openSelector)
        {
        }

        public TextWithButton(Control owner, int maxLength, IEntity item, DatabaseColumn column, IFactory referenceFactory, DatabaseColumn referenceImageField, DatabaseColumn referenceLabelField, DatabaseColumn labelField, DatabaseColumn imageEntityField, Image emptyImage, Image couldNotFindImage, DatabaseColumn referenceField, QueryObject referenceQueryObject, Action<TextWithButton> openSelector)
        {
            OwnerControl         = owner;
            Item                 = item;
            Column               = column;
            ReferenceFactory     = referenceFactory;
            ReferenceImageField  = referenceImageField;
            ReferenceLabelField  = referenceLabelField;
            LabelField           = labelField;
            ImageEntityField     = imageEntityField;
            EmptyImage           = emptyImage;
            CouldNotFindImage    = couldNotFindImage;
            ReferenceField       = referenceField;
            ReferenceQueryObject = referenceQueryObject;
            this.openSelector    = openSelector;

            TextBox = new TextBox { Width = 150 };

            if (maxLength > 0)
            {
                TextBox.MaxLength = maxLength;
            }

            Button = new Button { Text = "...", Width = 24, Height = TextBox.Height, Margin = new Padding(0) };

            if (item != null && column != null)
            {
                TextBox.Text = Convert.ToString(item.GetField(item.Factory.EntityFields.GetField(column.Name)));
            }

            TextBox.LostFocus += (sender, e) => ExecuteLostFocus();
            Button.Click += (sender, e) => this.openSelector?.Invoke(this);

            layout.Controls.Add(picture, 0, 0);
            layout.Controls.Add(TextBox, 1, 0);
            layout.Controls.Add(Button, 2, 0);
            layout.Controls.Add(referenceLabel, 3, 0);

            Controls.Add(layout);
            Height = TextBox.Height + 6;
        }

        public Control OwnerControl { get; }

        public IEntity Item { get; }

        public DatabaseColumn Column { get; }

        public IFactory ReferenceFactory { get; }

        public DatabaseColumn ReferenceImageField { get; }

        public DatabaseColumn ReferenceLabelField { get; }

        public DatabaseColumn LabelField { get; }

        public DatabaseColumn ImageEntityField { get; }

        public Image EmptyImage { get; }

        public Image CouldNotFindImage { get; }

        public DatabaseColumn ReferenceField { get; }

        public QueryObject ReferenceQueryObject { get; }

        public TextBox TextBox { get; }

        public Button Button { get; }

        /// <summary>
        /// The entity that the value refers to, as the last lookup found it; null when it refers to none.
        /// </summary>
        public IEntity ReferencedEntity { get; private set; }

        /// <summary>
        /// The value of the field: the text of the text box, which the selector sets.
        /// </summary>
        public override string Text
        {
            get => TextBox.Text;
            set => TextBox.Text = value;
        }

        /// <summary>
        /// Writes the text into the item's field, looks up the entity that it refers to, and shows that entity's label and
        /// image (the empty image when the field is empty, the could-not-find image when no entity has that value), copying
        /// its label into the item's label field.
        /// </summary>
        public void ExecuteLostFocus()
        {
            string value = TextBox.Text;

            if (Item != null && Column != null)
            {
                Item.SetField(Column.Name, string.IsNullOrEmpty(value) ? null : value);
            }

            ReferencedEntity = null;

            if (string.IsNullOrEmpty(value))
            {
                referenceLabel.Text = string.Empty;
                picture.Image = EmptyImage;
            }
            else if (ReferenceFactory != null && ReferenceField != null)
            {
                var filter = new FilterObject();
                filter.Add(ReferenceFactory.EntityFields.GetField(ReferenceField.Name), CompareOperator.Equals, value);

                ReferencedEntity = ReferenceFactory.FetchSingle(filter);

                referenceLabel.Text = ReferencedEntity != null && ReferenceLabelField != null
                    ? Convert.ToString(ReferencedEntity.GetField(ReferenceFactory.EntityFields.GetField(ReferenceLabelField.Name)))
                    : string.Empty;

                picture.Image = ReferencedEntity == null ? CouldNotFindImage : ReferenceImage() ?? EmptyImage;
            }

            if (Item != null && LabelField != null)
            {
                Item.SetField(LabelField.Name, string.IsNullOrEmpty(referenceLabel.Text) ? null : referenceLabel.Text);
            }
        }

        /// <summary>
        /// The image of the referred entity, from the URL that its image field holds.
        /// </summary>
        private Image ReferenceImage()
        {
            if (ReferenceImageField == null)
            {
                return null;
            }

            string url = Convert.ToString(ReferencedEntity.GetField(ReferenceFactory.EntityFields.GetField(ReferenceImageField.Name)));

            return string.IsNullOrEmpty(url) ? null : UtilityBase.Current.GetImageFromUrl(url, false, CouldNotFindImage);
        }
    }
}
