/*
 * Checks NewStructValidator binding a combo box, a text box and a check box to a setpoint
 * structure. Set fills the controls from a record. Check fails and marks an out-of-range text red.
 * Get writes the controls back into the same record. SetpointStruct packs a mode and a flag into
 * one config word beside the setpoint word.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.ValidatingClasses.New.ControlInfos;
using SYREDOR.Forms.ValidatingClasses.New.Validators;
using SYREDOR.Forms.ValidatingClasses.Rules.Double;
using Xunit;

namespace SYREDOR.Tests.Forms
{
    public class NewStructValidatorTests
    {
        public static readonly List<string> Modes = new List<string> { "Выведено", "Введено", "Сигнализация" };

        /// <summary>
        /// A defence setpoint: mode in bits 0..1 of the config word, a 1/256 setpoint, a flag in bit 15.
        /// </summary>
        public class SetpointStruct : StructBase
        {
            [Layout(0)] private ushort _config;
            [Layout(1)] private ushort _setpoint;

            [BindingProperty(0)]
            public string Mode
            {
                // The mode is the index of its text in Modes, kept in bits 0 and 1: Выведено is 0,
                // Введено 1, Сигнализация 2.
                get => Validator.Get(this._config, Modes, 0, 1);
                set => this._config = Validator.Set(value, Modes, this._config, 0, 1);
            }

            [BindingProperty(1)]
            public double Setpoint
            {
                get => ValuesConverterCommon.GetUstavka256(this._setpoint);
                set => this._setpoint = ValuesConverterCommon.SetUstavka256(value);
            }

            [BindingProperty(2)]
            public bool Blocking
            {
                get => (this._config & 0x8000) != 0;
                // Bit 15 is set or cleared without touching the mode bits; the mask 0x7FFF keeps
                // bits 0 to 14.
                set => this._config = (ushort)(value ? this._config | 0x8000 : this._config & 0x7FFF);
            }
        }

        [Fact]
        public void FillsControlsChecksABadValueAndWritesTheControlsBack() => UiThread.Run(() =>
        {
            var combo = new ComboBox();
            var text = new MaskedTextBox();
            var check = new CheckBox();
            using (var form = new Form())
            {
                form.Controls.AddRange(new Control[] { combo, text, check });
                form.Show();
                // The control infos pair with BindingProperty indexes 0, 1 and 2: combo for Mode,
                // text for Setpoint, check for Blocking.
                var validator = new NewStructValidator<SetpointStruct>(new ToolTip(),
                    new ControlInfoCombo(combo, Modes),
                    new ControlInfoText(text, new CustomDoubleRule(0, 100)),
                    new ControlInfoCheck(check));
                var record = new SetpointStruct { Mode = "Сигнализация", Setpoint = 12.5, Blocking = true };

                validator.Set(record);

                Assert.Equal("Сигнализация", combo.SelectedItem);
                Assert.Equal(12.5.ToString(), text.Text);
                Assert.True(check.Checked);

                // 150 lies outside the rule's range of 0 to 100.
                text.Text = "150";
                Assert.False(validator.Check());
                Assert.Equal(Color.Red, text.BackColor);

                text.Text = "50";
                combo.SelectedItem = "Введено";
                check.Checked = false;
                Assert.True(validator.Check());
                SetpointStruct result = validator.Get();

                Assert.Same(record, result);
                // Введено gives mode 1 and clearing Blocking drops bit 15, so the config word is
                // 0x0001. The setpoint 50 at 1/256 is stored as 12800.
                Assert.Equal(new ushort[] { 0x0001, 50 * 256 }, result.GetValues());
            }
        });
    }
}
