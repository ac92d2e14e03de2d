/*
 * Builds a grid of LED indicators with text labels for a device's discrete inputs inside a group
 * box. CreateDiscrets works out how many rows fit from the box height. It names the inputs:
 * optional arc-sensor names, then numbered inputs, then two trailing ones. It adds one panel per
 * column holding an LED and a label for each input, and returns the LEDs in label order. If the
 * estimated layout does not fit the box, SetErrors replaces its contents with a red X.
 */
namespace SYREDOR.Forms.Components
{
    using Devices; 
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing; 
    using System.Windows.Forms;

    public class DiscretsBox : UserControl
    {
        #region comp

        private GroupBox _discrGroupBox;
        private IContainer components = null;

        /// <summary>
        /// Expression-bodied, so each read returns a fresh list; the AddRange below never changes a
        /// shared copy.
        /// </summary>
        public static List<string> ArcSensorDiscretsList => new List<string>(8)
        {
            "ДОК1",
            "Неис.ДОК1",
            "ДОК2",
            "Неис.ДОК2",
            "ДОК3",
            "Неис.ДОК3",
            "Неис.ЗДЗ",
            "Пит.ЗДЗ"
        };

        #endregion

        #region Fields

        public DiscretsBox()
        {
            this.InitializeComponent();
        }
        
        #endregion
        
        /// <summary>
        /// boxAtForm, not this instance, is laid out, and its first child must be the group box.
        /// The returned LEDs are in the same order as the labels.
        /// </summary>
        public List<LedControl> CreateDiscrets(DeviceInfo deviceInfo, DiscretsBox boxAtForm)
        {
            Settings settings;
            settings.controlGroupBox = boxAtForm.Controls[0];
            var numModulesInColumns = new int[12];
            int col = 0;
            int num = 0;
            // About 16 pixels per row, and a box wider than tall gets one row fewer. For example,
            // the designer height of 291 gives 18 rows.
            var ledsInCol = settings.controlGroupBox.Height >= settings.controlGroupBox.Width
                ? settings.controlGroupBox.Height / 16
                : settings.controlGroupBox.Height / 16 - 1;

            // Fills the per-column counts; the inclusive bound covers the first pass, which stores
            // 0. With ledsInCol 3 and 5 inputs the counts become [3, 2]. The array has room for 12
            // columns.
            for (int i = 0; i <= deviceInfo.DiskretsCount; i++)
            {
                numModulesInColumns[col] = num;
                if (num == ledsInCol)
                {
                    col++;
                    num = 0;
                }

                num++;
            }

            
            List<LedControl> diskretLed = new List<LedControl>();
            int diskretIndex = 0;

            var leds = new List<string>();

            try
            {
                if (deviceInfo.ArcSensor)
                {
                    leds.AddRange(ArcSensorDiscretsList);
                }

                // Numbering starts at the current count, so after the 8 arc names the next label
                // is Д9, and the last two slots are kept for К1 and К2. For example, 16 inputs
                // without an arc sensor give Д1 to Д14, К1, К2.
                for (int i = leds.Count; i < deviceInfo.DiskretsCount - 2;  i++)
                {
                    leds.Add($"Д{i + 1}");
                }

                if (leds.Count == deviceInfo.DiskretsCount - 2)
                {
                    leds.Add("К1");
                    leds.Add("К2");
                }

                // далее модули дискретов
                for (int i = 0; i < numModulesInColumns.Length; i++)
                {
                    var panel = new Panel
                    {
                        Size = new Size(deviceInfo.ArcSensor ? 95 : 55, ledsInCol * 13 + ledsInCol * 2 + 20), // ширина и высота группы модулей
                        Location = new Point(6 + (deviceInfo.ArcSensor ? 105 : 54) * i, 0),
                        Text = string.Empty
                    };

                    // diskretIndex runs across columns, so labels follow the list order; if leds
                    // has fewer names than there are inputs, the indexing throws and lands in the
                    // catch.
                    for (int j = 0; j < numModulesInColumns[i]; j++)
                    {
                        var led = new LedControl
                        {
                            Location = new Point(6, 15 + 15 * j + 3)
                        };
                        diskretLed.Add(led);
                        panel.Controls.Add(led);
                        var label = new Label
                        {
                            Location = new Point(25, 15 + 15 * j + 3),
                            Text = leds[diskretIndex],
                            AutoSize = true
                        };
                        panel.Controls.Add(label);
                        diskretIndex++;
                    }

                    settings.controlGroupBox.Controls.Add(panel);
                }
            }
            catch (Exception)
            {
                // Panels and LEDs added before the failure stay in place and are still returned.
                MessageBox.Show("Неверно заданы параметры в методе CreateModules() класса MrMeasuringForm устройства MrUniversal.");
            }

            // Compares the estimated content height and width with the box. col is the zero-based
            // last column, so col + 1 columns are counted. With ledsInCol 3, the height needed is
            // 5 + 4 + 39 = 48 pixels.
            if (5 + (2 * (ledsInCol - 1) + 13 * ledsInCol) >= settings.controlGroupBox.Height ||
                6 + (deviceInfo.ArcSensor ? 13 : 36) * (col + 1) + (deviceInfo.ArcSensor ? 57 : 20) * col + (deviceInfo.ArcSensor ? 71 : 0) >= settings.controlGroupBox.Width
                )
            {
                // The returned list still holds the LEDs even though they are removed from the
                // box.
                SetErrors(ref settings);
            }

            return diskretLed;
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._discrGroupBox = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // _discrGroupBox
            // 
            this._discrGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._discrGroupBox.Location = new System.Drawing.Point(0, 0);
            this._discrGroupBox.Name = "_discrGroupBox";
            this._discrGroupBox.Size = new System.Drawing.Size(202, 291);
            this._discrGroupBox.TabIndex = 0;
            this._discrGroupBox.TabStop = false;
            this._discrGroupBox.Text = "Дискретные входы";
            // 
            // DiscretsBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._discrGroupBox);
            this.Name = "DiscretsBox";
            this.Size = new System.Drawing.Size(202, 291);
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal; the base class runs in
            // both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private static void SetErrors(ref Settings settings)
        {
            var toErrorLabel = new Label
            {
                Text = "X",
                ForeColor = Color.Red,
                Dock = DockStyle.Fill,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleCenter
            };

            // Clearing removes every generated panel so only the X is shown.
            settings.controlGroupBox.Controls.Clear();
            settings.controlGroupBox.Controls.Add(toErrorLabel);
        }

        #region Help structures, methods and etc

        /// <summary>
        /// Wraps the target control so it can be passed by ref to SetErrors.
        /// </summary>
        private struct Settings
        {
            public Control controlGroupBox;
        }

        #endregion
    }
}
