/*
 * Dialog that lets the user choose up to 16 text rows, plus a smaller set of paired base and
 * signal combo boxes, and on accept returns the rows as one comma-joined string. The caller
 * presets ListCount, Lines, Bases and Signals; the Shown handler writes ListCount into the count
 * box, and the change handler then builds rows from those values the first time and from blank
 * values on every later edit. Combo pairs share a Tag row index, so changing a base reloads its
 * matching signal list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.NShape.WinFormsUI
{
	public partial class ListForm : Form
	{
		public ListForm(string deviceName, double deviceVersion, string devicePlant)
		{
			InitializeComponent();
			_deviceName = deviceName;
			_deviceVersion = deviceVersion;
			_devicePlant = devicePlant;
			this._baseComboBoxs = new List<ComboBox>();
			this._signalComboBoxs = new List<ComboBox>();
			this._textBoxs = new List<TextBox>();
		}

		private List<ComboBox> _baseComboBoxs;
		private List<ComboBox> _signalComboBoxs;
		private List<TextBox> _textBoxs;
		private string _deviceName;
		private double _deviceVersion;
		private string _devicePlant;
		/// <summary>
		/// Stays true only until the first count change, so the caller's preset values fill the
		/// rows once; each later change clears everything first.
		/// </summary>
		private bool _containsInfo = true;

		public string ListString { get; private set; }
		public byte ListCount { get; set; }
		public byte MaxLength { get; set; }
		public byte BitCount { get; set; }

		/// <summary>
		/// The setter only wraps each string in an unplaced ComboBox so the change handler can read
		/// the values back through the getter.
		/// </summary>
		public List<string> Bases
		{
			set
			{
				var temp = new List<ComboBox>();
				foreach(string str in value)
				{
					var cb = new ComboBox {Text = str};
					temp.Add(cb);
				}
				this._baseComboBoxs = temp;
			}
			get => this._baseComboBoxs.Select(s => s.Text).ToList();
		}

		public List<string> Signals
		{
			set
			{
				var temp = new List<ComboBox>();
				foreach(string str in value)
				{
					var cb = new ComboBox {Text = str};
					temp.Add(cb);
				}

				this._signalComboBoxs = temp;
			}
			get { return this._signalComboBoxs.Select(s => s.Text).ToList(); }
		}

		public List<string> Lines
		{
			set
			{
				List<TextBox> temp = new List<TextBox>();
				foreach(string str in value)
				{
					var tb = new TextBox {Text = str};
					temp.Add(tb);
				}
				this._textBoxs = temp;
			}
			get
			{
				List<string> lines = new List<string>();
				foreach(TextBox textBox in this._textBoxs)
				{
					lines.Add(textBox.Text);
				}
				return lines;
			}
		}


		private void _countTextBox_TextChanged(object sender, EventArgs e)
		{
			if(!this._containsInfo)
			{
				this._discretsGroupBox.Controls.Clear();
				this._baseComboBoxs.Clear();
				this._signalComboBoxs.Clear();
				this._textBoxs.Clear();
				this.ListCount = 0;
				this.Bases = new List<string>();
			}
			this._containsInfo = false;
			// An empty box or a value over 16 is replaced by "0", which raises this handler again
			// and, since GetBitCount(0) is 0, leaves no rows.
			if(this._countTextBox.Text == string.Empty || int.Parse(this._countTextBox.Text) > 16)
			{
				this._countTextBox.Text = "0";
			}
			else
			{
				byte count = byte.Parse(this._countTextBox.Text);
				// Combo pairs follow the bit width, not the row count: 10 rows give 4 pairs.
				byte bitCount = this.GetBitCount(count);
				// The caller's values are copied out of the placeholder controls the setters made,
				// and the placeholders are dropped, so only the rows built here are read back.
				List<string> lines = this.Lines;
				List<string> bases = this.Bases;
				var signals = this.Signals;
				this._textBoxs.Clear();
				this._baseComboBoxs.Clear();
				this._signalComboBoxs.Clear();
				var countPanel = new Panel
				{
					Size = new System.Drawing.Size(590, 360),
					Location = new System.Drawing.Point(6, 13),
					Text = string.Empty
				};
				for(int i = 0; i < count; i++)
				{
					var TB = new TextBox
					{
						Size = new System.Drawing.Size(140, 21),
						MaxLength = 18,
						Location = new System.Drawing.Point(5, 6 + i * 22)
					};
					// ListCount is nonzero only before the first reset, so only the first build
					// copies the caller's lines; rows are spaced 22 pixels apart.
					if(this.ListCount != 0)
						TB.Text = this.ListCount != 0 ? lines[i] : string.Empty;

					countPanel.Controls.Add(TB);
					this._textBoxs.Add(TB);
				}
				for(int i = 0; i < bitCount; i++)
				{
					Label lText = new Label
					{
						Size = new System.Drawing.Size(35, 13),
						Location = new System.Drawing.Point(170, 7 + i * 22),
						Text = "База"
					};
					ComboBox cb = new ComboBox
					{
						Size = new System.Drawing.Size(140, 21),
						Location = new System.Drawing.Point(210, 4 + i * 22),
						Tag = i
					};
					cb.Items.AddRange(CommandsList.Bases.ToArray());
					// A preset base is matched by its text prefix via FindString, and the
					// resulting index picks the signal list for the paired box below.
					if(bases.Count != 0)
						cb.SelectedIndex = cb.FindString(bases[i]);
					// The handler is attached after the preset selection, so restoring a saved
					// base does not reset the paired signal to its first entry.
					cb.SelectedIndexChanged += this.baseComboBox_SelectedIndexChanged;
					this._baseComboBoxs.Add(cb);

					var cb2 = new ComboBox
					{
						Size = new System.Drawing.Size(212, 21),
						Location = new System.Drawing.Point(350, 4 + i * 22),
						Tag = i
					};
					cb2.Items.AddRange(this.InitInList(cb.SelectedIndex).ToArray());
					if(signals.Count != 0)
						cb2.SelectedIndex = cb2.FindString(signals[i]);
					this._signalComboBoxs.Add(cb2);

					countPanel.Controls.Add(lText);
					countPanel.Controls.Add(cb);
					countPanel.Controls.Add(cb2);
				}

				this._discretsGroupBox.Controls.Add(countPanel);
			}
		}

		private void _textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			char ch = e.KeyChar;
			if(!char.IsDigit(ch))
			{
				e.Handled = true;
			}
		}

		//Все готово
		private void Ok_Click(object sender, EventArgs e)
		{
			// Nothing is returned while the count is blank or zero; the dialog stays open.
			if(this._countTextBox.Text == string.Empty || this._countTextBox.Text == "0") return;
			byte lenght = 0;
			string newList = string.Empty;
			try
			{
				foreach(TextBox textBox in this._textBoxs)
				{
					if(lenght < textBox.Text.Length)
					{
						lenght = (byte) textBox.Text.Length;
					}
					newList += textBox.Text + ",";
				}
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
			// Drops the trailing comma, e.g. rows "ab" and "cde" give "ab,cde" with MaxLength 3.
			var last = newList.LastIndexOf(",");
			this.ListString = newList.Remove(last, 1);
			this.ListCount = byte.Parse(this._countTextBox.Text);
			this.BitCount = this.GetBitCount(this.ListCount);
			this.MaxLength = lenght;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void Cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void baseComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Finds the signal box whose Tag equals this base box's Tag, that is the same row, and
			// refills it from the list for the chosen base.
			var temp = sender as ComboBox;
			ComboBox other = null;
			foreach(ComboBox cb in this._signalComboBoxs)
			{
				var first = Convert.ToByte(temp.Tag);
				var second = Convert.ToByte(cb.Tag);
				if(first == second)
				{
					other = cb;
					break;
				}
			}
			other.Items.Clear();
			other.Items.AddRange(this.InitInList(temp.SelectedIndex).ToArray());
			other.SelectedIndex = 0;
		}

		/// <summary>
		/// Bits needed to number count entries: 0 for 0, 1 for 1–2, 2 for 3–4, 3 for 5–8, 4 for
		/// 9–16, up to 7 above 64; e.g. 10 gives 4.
		/// </summary>
		private byte GetBitCount(byte count)
		{
			byte bitCount;
			if((count <= 0) || (count > 2))
			{
				if((count <= 2) || (count > 4))
				{
					if((count <= 4) || (count > 8))
					{
						if((count <= 8) || (count > 16))
						{
							if((count <= 16) || (count > 32))
							{
								if((count <= 32) || (count > 64))
								{
									if(count > 64)
									{
										bitCount = 7;
									}
									else
									{
										bitCount = 0;
									}
								}
								else
								{
									bitCount = 6;
								}
							}
							else
							{
								bitCount = 5;
							}
						}
						else
						{
							bitCount = 4;
						}
					}
					else
					{
						bitCount = 3;
					}
				}
				else
				{
					bitCount = 2;
				}
			}
			else
			{
				bitCount = 1;
			}
			return bitCount;
		}

		/// <summary>
		/// Maps a base index to its list in CommandsList; any other index, including -1 when no
		/// base is selected, gives an empty list.
		/// </summary>
		public List<string> InitInList(int baseNum = 0)
		{
			switch(baseNum)
			{
				//сигналы+защиты
				case 0:
				{
					return CommandsList.RelaysSignals;
				}
				//неиспр
				case 1:
				{
					return CommandsList.Faults;
				}
				//разбитые уставки
				case 2:
				{
					return CommandsList.Parameters;
				}
				//горизонтальные связи
				case 3:
				{
					return CommandsList.Gooses;
				}
				default:
				{
					return new List<string>();
				}
			}
		}

		/// <summary>
		/// Setting the text raises the count change handler, which builds rows from the preset
		/// values, so ListCount must be set before the form is shown.
		/// </summary>
		private void ListForm_Shown(object sender, EventArgs e)
		{
			this._countTextBox.Text = ListCount.ToString();
		}
	}
}
