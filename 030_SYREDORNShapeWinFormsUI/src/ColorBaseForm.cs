/*
 * Edits eight colour palettes of eight integers each, stored one integer per line in a text file
 * beside the executable. The constructor fills ListColors from that file, or with zeros when it is
 * absent; Load then writes defaults into every palette if the file is missing and selects palette
 * 0. Choosing a palette in the combo box first copies the six swatch colours back into the palette
 * held in tempIndex, then repaints the swatches from the new palette. The colour buttons write one
 * slot of the current palette directly. Ok rewrites the whole file from ListColors; Cancel closes
 * without writing.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SYREDOR.NShape.WinFormsUI
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;

	public partial class ColorBaseForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Rebuilt from the application's startup folder on each access; reading and writing both
		/// go through it.
		/// </summary>
		public string FilePath
		{
			get { return Application.StartupPath + "\\Colors.txt"; }
		}

		/// <summary>
		/// Key is the palette number 0 to 7, value its eight integers; slots 2 to 7 hold the six
		/// swatch colours packed as R*65536 + G*256 + B, while slots 0 and 1 are set only by
		/// _defaultButton_Click and otherwise just pass through the file.
		/// </summary>
		public Dictionary<int, List<int>> ListColors { get; private set; } = new Dictionary<int, List<int>>();

		/// <summary>
		/// Palette the swatches currently show; _baseComboBox_SelectedIndexChanged saves into it
		/// before moving it to the new selection.
		/// </summary>
		int tempIndex = 0;

        /// <summary>
        /// Palettes are read here; when the file is missing, ListColors gets blank palettes.
        /// </summary>
        public ColorBaseForm()
        {
            this.InitializeComponent();
            // The swatches start in the grey (240, 240, 240) that _baseComboBox_SelectedIndexChanged
            // skips; a read-only box under Mono has another colour, which would overwrite palette 1.
            foreach (TextBox swatch in new[] { this._colorBackground, this._colorLine, this._colorText, this._colorOff, this._colorOn, this._colorInterPos })
            {
                swatch.BackColor = Color.FromArgb(240, 240, 240);
            }

            this.FillListColors();
        }

        private void FillListColors()
        {
            if (File.Exists(this.FilePath))
            {
				this.ListColors.Clear();
                using (StreamReader stream = new StreamReader(this.FilePath))
                {
                    // Expects at least 64 lines, palette by palette; a missing line makes ReadLine
                    // return null and int.Parse throw, as it also does on a non-numeric line, and
                    // the exception leaves the constructor.
                    for (int i = 0; i < 8; i++) // По количеству баз
                    {
                        List<int> listCol = new List<int>();
                        for (int j = 0; j < 8; j++) // По количеству цветов в каждой базе
                        {
                            string str = stream.ReadLine();
                            listCol.Add(int.Parse(str));
                        }
                        this.ListColors.Add(i, listCol);
                    }
                }
            }
            else
            {
                this.ListColors.Clear();
                // Zero-filled lists keep every key 0 to 7 present, since the handlers index
                // ListColors without checks.
                for (int i = 0; i < 8; i++)
                    this.ListColors.Add(i, new List<int>(new int[8]));
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
	        // false overwrites the file; the 64 lines go out in the order FillListColors reads
	        // them back.
	        using (StreamWriter stream = new StreamWriter(this.FilePath, false, Encoding.Default))
	        {
		        for (int i = 0; i < 8; i++) // По числу баз
		        {
			        for (int j = 0; j < 8; j++) // По числу цветов в каждой базе
			        {
				        stream.WriteLine(this.ListColors[i][j]);
			        }
		        }
	        }

	        this.DialogResult = DialogResult.OK;
	        this.Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
	        this.DialogResult = DialogResult.Cancel;
	        this.Close();
        }

        private void _colorButton_Click(object sender, EventArgs e)
        {
	        // Cancelling the dialog leaves the palette unchanged.
	        if (this.colorDialog.ShowDialog() == DialogResult.Cancel) return;
	        Color cur = this.colorDialog.Color;
	        if (sender is Button btn)
	        {
				// The button's Tag picks the slot, from Background at 2 through InterPos at 7;
				// alpha is dropped by the packing, e.g. (16, 20, 40) gives 1048576 + 5120 + 40 =
				// 1053736.
				switch (btn.Tag as string)
				{
					case "Background":
						this._colorBackground.BackColor = cur;
						this.ListColors[this.tempIndex][2] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
					case "Line":
						this._colorLine.BackColor = cur;
						this.ListColors[this.tempIndex][3] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
					case "Text":
						this._colorText.BackColor = cur;
						this.ListColors[this.tempIndex][4] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
					case "Off":
						this._colorOff.BackColor = cur;
						this.ListColors[this.tempIndex][5] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
					case "On":
						this._colorOn.BackColor = cur;
						this.ListColors[this.tempIndex][6] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
					case "InterPos":
						this._colorInterPos.BackColor = cur;
						this.ListColors[this.tempIndex][7] = (cur.R << 16) + (cur.G << 8) + cur.B;
						break;
				}
	        }
        }

        private void _baseComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
	        // Если предыдущий цвет отличается от исходного серого, то сохраняем его в переменную
			// 240 240 240 была исходная палитра цветов -> не сохраняем
	        if (this._colorBackground.BackColor.R != 240 && this._colorBackground.BackColor.G != 240 &&
	            this._colorBackground.BackColor.B != 240)
	        {
				// Reached only when the background swatch's R, G and B each differ from 240, so
				// the grey start state never overwrites tempIndex's palette; a background with any
				// one channel at 240 is not copied here, though picks made with the colour buttons
				// are already stored.
				this.ListColors[this.tempIndex][2] = 
			        (this._colorBackground.BackColor.R << 16) + (this._colorBackground.BackColor.G << 8) + this._colorBackground.BackColor.B;
				this.ListColors[this.tempIndex][3] = 
			        (this._colorLine.BackColor.R << 16) + (this._colorLine.BackColor.G << 8) + this._colorLine.BackColor.B;
				this.ListColors[this.tempIndex][4] = 
			        (this._colorText.BackColor.R << 16) + (this._colorText.BackColor.G << 8) + this._colorText.BackColor.B;
				this.ListColors[this.tempIndex][5] = 
			        (this._colorOff.BackColor.R << 16) + (this._colorOff.BackColor.G << 8) + this._colorOff.BackColor.B;
				this.ListColors[this.tempIndex][6] = 
			        (this._colorOn.BackColor.R << 16) + (this._colorOn.BackColor.G << 8) + this._colorOn.BackColor.B;
				this.ListColors[this.tempIndex][7] = 
			        (this._colorInterPos.BackColor.R << 16) + (this._colorInterPos.BackColor.G << 8) + this._colorInterPos.BackColor.B;
	        }

	        // Repainting happens before tempIndex moves, so the save above still targets the
	        // palette being left.
	        this.UpdateColors();

			this.tempIndex = this._baseComboBox.SelectedIndex;
		}

		/// <summary>
		/// Обновляет цвета, после смены палитры
		/// </summary>
		private void UpdateColors()
		{
			// Shifts plus byte casts keep the low eight bits of each channel: 51455, the default
			// slot 3, gives R 0, G 200, B 255. SelectedIndex must be 0 to 7.
			this._colorBackground.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][2] >> 16), 
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][2] >> 8), 
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][2]);
			this._colorLine.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][3] >> 16), 
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][3] >> 8),
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][3]);
			this._colorText.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][4] >> 16), 
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][4] >> 8), 
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][4]);
			this._colorOff.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][5] >> 16), 
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][5] >> 8), 
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][5]);
			this._colorOn.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][6] >> 16),
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][6] >> 8), 
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][6]);
			this._colorInterPos.BackColor = Color.FromArgb(
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][7] >> 16), 
				(byte)(this.ListColors[this._baseComboBox.SelectedIndex][7] >> 8), 
				(byte)this.ListColors[this._baseComboBox.SelectedIndex][7]);
		}

		private void ColorBaseForm_Load(object sender, EventArgs e)
		{
			// Each SelectedIndex assignment fires _baseComboBox_SelectedIndexChanged, which saves
			// the previous palette and moves tempIndex, and then the default call fills the newly
			// selected palette.
			if (!File.Exists(this.FilePath))
			{
				for (int i = 0; i < 8; i++)
				{
					this._baseComboBox.SelectedIndex = i;
					this._defaultButton_Click(sender, e);
				}
			}
			// With the file present the box starts with no selection, so this raises the change
			// event while the swatches are still grey and the save is skipped.
			this._baseComboBox.SelectedIndex = 0;
		}

		private void _defaultButton_Click(object sender, EventArgs e)
		{
			int index = this._baseComboBox.SelectedIndex;
			int cur = 0;
			// Slot 1 defaults to palette number * 256 + 16, e.g. palette 2 gives 528.
			switch (index)
			{
				case 0:
					cur = 0 + 16;
					break;
				case 1:
					cur = 256 + 16;
					break;
				case 2:
					cur = 512 + 16;
					break;
				case 3:
					cur = 768 + 16;
					break;
				case 4:
					cur = 1024 + 16;
					break;
				case 5:
					cur = 1280 + 16;
					break;
				case 6:
					cur = 1536 + 16;
					break;
				case 7:
					cur = 1792 + 16;
					break;
				case 8:
					cur = 2000 + 16;
					break;
			}

			// Slot 0 gets 767 in every palette; slots 2 to 7 get background (16, 20, 40), line (0,
			// 200, 255), white text, green Off, red On and (128, 0, 32) for the intermediate
			// state.
			this.ListColors[index][0] = 255 + 256 + 256;
			this.ListColors[index][1] = cur;
			this.ListColors[index][2] = (16 << 16) + (20 << 8) + 40;
			this.ListColors[index][3] = (200 << 8) + 255;
			this.ListColors[index][4] = (255 << 16) + (255 << 8) + 255;
			this.ListColors[index][5] = (0 << 16) + (255 << 8) + 0;
			this.ListColors[index][6] = (255 << 16) + (0 << 8) + 0;
			this.ListColors[index][7] = (128 << 16) + (0 << 8) + 32;

			// Defaults show at once but reach the file only through Ok_Click.
			this.UpdateColors();
		}
	}
}
