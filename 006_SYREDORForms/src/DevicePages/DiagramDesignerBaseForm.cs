using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.BinFileGraphics;
using SYREDOR.NShape;
using SYREDOR.NShape.Interfaces;
using SYREDOR.NShape.TemplateClasses;
using SYREDOR.NShape.WinFormsUI;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Редактор графического меню: элементы экрана (тексты, составные тексты, списки, картинки)
    /// добавляются и настраиваются, затем из них собирается файл графического меню (BinFileStruct:
    /// блоки текстов IDT, изображений IDE, элементов). Двойной щелчок по элементу открывает его окно:
    /// строки списка (ListForm) или команды (CommandsPropsForm).
    /// </summary>
    public class DiagramDesignerBaseForm : DevicePageForm
    {
        /// <summary>
        /// _shapes and _list always change together in Add, Remove and NewDiagram, and each
        /// ShapeItem wraps the same Shape instance that _shapes holds.
        /// </summary>
        private readonly ShapeList _shapes = new ShapeList();
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Left, Width = 220 };
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill };

        public DiagramDesignerBaseForm() { }

        public DiagramDesignerBaseForm(SYREDOR.Devices.Device device)
        {
            this._device = device;
            Panel panel = new Panel();
            panel.Controls.Add(this._grid);
            // The list is added after the grid because WinForms docks the last-added control
            // first. The list takes its 220 px on the left, and the Fill grid gets the rest.
            panel.Controls.Add(this._list);
            this.SetContent(panel);
            // The grid edits the Shape object itself, so property changes go straight into the
            // element held in _shapes.
            this._list.SelectedIndexChanged += (s, e) => this._grid.SelectedObject = this._list.SelectedItem is ShapeItem item ? item.Shape : null;
            this._list.DoubleClick += (s, e) => this.EditSelected();
            this.AddButton("Новая диаграмма", (s, e) => this.NewDiagram());
            this.AddButton("Текст", (s, e) => this.Add(new TextBase(null, new Template("Текст"))));
            this.AddButton("Составной текст", (s, e) => this.Add(new TextCompositeBase(null, new Template("Составной текст"))));
            this.AddButton("Список", (s, e) =>
            {
                // Add selects the new item, so EditSelected opens the dialog for this list right
                // away.
                this.Add(new ListBase(null, new Template("Список")));
                this.EditSelected();
            });
            this.AddButton("Картинка", (s, e) => this.AddPicture());
            this.AddButton("Удалить", (s, e) => this.Remove());
            this.AddButton("Цвета", (s, e) =>
            {
                using (ColorBaseForm dialog = new ColorBaseForm()) dialog.ShowDialog(this);
            });
            this.AddButton("Сформировать меню", (s, e) => this.Build());
            this.SetTitle();
        }

        private void Add(Shape shape)
        {
            // The number is one more than the elements already present. For example, with three
            // elements the next one gets 4.
            shape.Number = this._shapes.Count + 1;
            this._shapes.Add(shape);
            this._list.Items.Add(new ShapeItem(shape));
            // Selecting the new item raises SelectedIndexChanged, which puts the element in the
            // grid.
            this._list.SelectedIndex = this._list.Items.Count - 1;
        }

        private void AddPicture()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Изображение (*.png;*.bmp)|*.png;*.bmp" };
            // If the dialog is cancelled, no element is added.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            // The element takes the bitmap's pixel size as its Width and Height.
            Bitmap image = new Bitmap(dialog.FileName);
            this.Add(new PictureBase(null, new Template("Картинка") { Description = "Основной элемент" })
            {
                Image = new NamedImage(image, dialog.FileName), Width = image.Width, Height = image.Height,
                Identity = (ushort)(this._shapes.OfType<PictureBase>().Count() + 1)
            });
        }

        private void Remove()
        {
            if (!(this._list.SelectedItem is ShapeItem item)) return;
            this._shapes.Remove(item.Shape);
            this._list.Items.Remove(item);
        }

        /// <summary>
        /// Новая диаграмма: название из NewDiagramForm, элементы прежней убираются
        /// </summary>
        private void NewDiagram()
        {
            using (NewDiagramForm dialog = new NewDiagramForm())
            {
                // The old elements are cleared only after OK. Cancelling keeps the current
                // diagram.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                this._shapes.Clear();
                this._list.Items.Clear();
                this._grid.SelectedObject = null;
                // The grid is emptied as well, so it no longer shows an element from the cleared
                // diagram.
                this._statusLabel.Text = "Диаграмма: " + dialog.NameOfSchema;
            }
        }

        /// <summary>
        /// Окно выбранного элемента: строки, базы и сигналы списка или команды (базы и сигналы
        /// дискретных входов, аналоговый сигнал); выбранное переносится в элемент
        /// </summary>
        private void EditSelected()
        {
            if (!(this._list.SelectedItem is ShapeItem item)) return;
            // Device type, version and plant go to the dialogs, which build their choices from
            // them.
            string name = this._device.DeviceType;
            double version = this._device.Info.VersionDouble;
            string plant = this._device.Info.Plant;
            if (item.Shape is ListBase list)
            {
                using (ListForm dialog = new ListForm(name, version, plant)
                {
                    ListCount = list.ListCount, Lines = list.OurList, Bases = list.Bases, Signals = list.Signals
                })
                {
                    // Cancelling leaves the list element unchanged and also skips the grid refresh
                    // below.
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    list.ListCount = dialog.ListCount;
                    // MaxLength and BitCount are not passed into the dialog. They only come back
                    // from it.
                    list.MaxLength = dialog.MaxLength;
                    list.BitCount = dialog.BitCount;
                    list.OurList = dialog.Lines;
                    list.Bases = dialog.Bases;
                    list.Signals = dialog.Signals;
                }
            }
            else if (item.Shape is IDiscretsInputProp inputs)
            {
                using (CommandsPropsForm dialog = new CommandsPropsForm(name, version, plant, item.Shape))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK) return;
                    inputs.BaseFirst = dialog.FirstBase;
                    inputs.DiscretFirst = dialog.FirstCommand;
                    inputs.BaseSecond = dialog.SecondBase;
                    inputs.DiscretSecond = dialog.SecondCommand;
                    // A composite text also takes the analog signal chosen in the same dialog.
                    if (item.Shape is TextCompositeBase text)
                    {
                        text.AnalogSignal = dialog.Analog;
                    }
                }
            }
            // The element was changed outside the grid, so the grid must re-read its values.
            this._grid.Refresh();
        }

        /// <summary>
        /// Собирает файл графического меню из элементов; результат - в строке состояния
        /// </summary>
        public BinFileStruct Build()
        {
            try
            {
                BinFileStruct file = new BinFileStruct();
                // GetValues fills the text (IDT) and image (IDE) blocks from the device and the
                // current elements.
                file.GetValues(this._device, this._shapes);
                this._statusLabel.Text = $"Меню сформировано: текстов {file.IDT.Count}, изображений {file.IDE.Count}";
                return file;
            }
            catch (Exception e)
            {
                // The inner exception's message is shown when there is one. On failure the method
                // returns null, so callers must check for null.
                this._statusLabel.Text = e.InnerException?.Message ?? e.Message;
                return null;
            }
        }

        public override string NodeName => "Редактор графического меню";

        /// <summary>Элементы одного экрана</summary>
        private class ShapeList : IShapeCollection
        {
            private readonly List<Shape> _items = new List<Shape>();

            public int Count => this._items.Count;

            public void Add(Shape shape) => this._items.Add(shape);

            public void Remove(Shape shape) => this._items.Remove(shape);

            public void Clear() => this._items.Clear();

            public IEnumerator<Shape> GetEnumerator() => this._items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        private class ShapeItem
        {
            public ShapeItem(Shape shape) { this.Shape = shape; }

            public Shape Shape { get; }

            public override string ToString() => this.Shape.Number + ". " + this.Shape.Template.Title;
        }
    }
}
