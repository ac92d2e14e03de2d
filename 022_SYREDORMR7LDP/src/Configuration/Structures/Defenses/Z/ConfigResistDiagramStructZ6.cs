/*
 * Gathers the settings a resistance diagram needs and turns them into a PieChartOptions object for
 * drawing: line resistance, load region, swing and six defense steps. GetPieChartOptions is the
 * entry point. It creates an empty options object and fills it through five private steps in a
 * fixed sequence, each writing its own members. All four properties must be assigned before the
 * call, because the steps read them without null checks.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z
{
    public class ConfigResistDiagramStructZ6 : StructBase
    {
        [BindingProperty(0)]
        public ResistanceStruct ResistanceStruct { get; set; }

        [BindingProperty(1)]
        public SYREDOR.MR7LDP.Configuration.Structures.AcCountLoad.AcCountLoadStruct AcCountLoadStruct { get; set; }

        [BindingProperty(2)]
        public SYREDOR.MR7LDP.Configuration.Structures.Swing.SwingStruct Oscillation { get; set; }

        [BindingProperty(3)]
        public AllResistanceDefensesStructZ6 ResistanceDefensesStruct { get; set; }

        /// <summary>
        /// Возвращает объект настроек для построения диаграммы
        /// </summary>
        public PieChartOptions GetPieChartOptions()
        {
            PieChartOptions options = new PieChartOptions();
            SetChannelPieChartOptions(options);
            SetZnOptions(options);
            SetPieChartDirectionCharacteristicOption(options);
            SetSwingOptions(options);
            // Appends one characteristic per step that is not in DefenseModes[0], so
            // options.Characteristics stays empty if all six steps are in that mode.
            SetPieChartDefChaaracteristics(options);
            return options;
        }

        private void SetChannelPieChartOptions(PieChartOptions options)
        {
            // A current and a voltage of the same phase set the same flag: Ia and Ua set A, Ib and
            // Ub set B, and Ic and Uc set C.
            options.IaChannel = new ChannelPieChartOptions("Ia") { A = true, };
            options.IbChannel = new ChannelPieChartOptions("Ib") { B = true, };
            options.IcChannel = new ChannelPieChartOptions("Ic") { C = true, };
            options.UaChannel = new ChannelPieChartOptions("Ua") { A = true, };
            options.UbChannel = new ChannelPieChartOptions("Ub") { B = true, };
            options.UcChannel = new ChannelPieChartOptions("Uc") { C = true, };
        }

        private void SetZnOptions(PieChartOptions options)
        {
            // Only the step-1 line values feed Z1.
            ZnOptions zn = new ZnOptions()
            {
                R0 = this.ResistanceStruct.R0Step1,
                X0 = this.ResistanceStruct.X0Step1,
                R1 = this.ResistanceStruct.R1Step1,
                X1 = this.ResistanceStruct.X1Step1,
            };
            options.Z1 = zn;
        }

        private void SetPieChartDirectionCharacteristicOption(PieChartOptions options)
        {
            PieChartDirectionCharacteristicOption _zaprDirection = new PieChartDirectionCharacteristicOption();
            // Corners takes the angles C1 and C2 from ResistanceStruct. Linear then takes both
            // load lines and the load angle from AcCountLoadStruct.
            _zaprDirection.F1 = this.ResistanceStruct.C1;
            _zaprDirection.F2 = this.ResistanceStruct.C2;
            options.Corners = _zaprDirection;

            PieChartChargeCharacteristicOption _chargeCharacteristic = new PieChartChargeCharacteristicOption();
            _chargeCharacteristic.R1 = AcCountLoadStruct.R1Line;
            _chargeCharacteristic.R2 = AcCountLoadStruct.R2Line;
            _chargeCharacteristic.F = AcCountLoadStruct.CornerLine;
            options.Linear = _chargeCharacteristic;
        }

        private void SetSwingOptions(PieChartOptions options)
        {
            // A Type equal to ResistDefType[0] selects a polygon and any other text selects a
            // circle. C1 is used as the angle F in the first case and as the radius in the second.
            if (Oscillation.Type == StringsConfig.ResistDefType[0]) //Многогранник
            {
                PieChartPolyCharacteristicOption _swing =
                    new PieChartPolyCharacteristicOption();
                // The inner outline uses R1, X1 and C1 as they are set and is assigned to Kachanie
                // in either case.
                _swing.R = Oscillation.R1;
                _swing.X = Oscillation.X1;
                _swing.F = Oscillation.C1;
                _swing.BlockFromLoad = Block.NONE;
                _swing.Direction = Direction.NONE;
                _swing.Color = System.Drawing.Color.FromArgb(-12703965);
                options.Kachanie = _swing;
                // A second outline, widened by Dr on both R and X, is built only when R1 and X1
                // are both nonzero. For example, R1=10, X1=20 and Dr=2 give R=12 and X=22.
                // Otherwise Kachanie2 refers to the same object as Kachanie.
                if (Oscillation.R1 != 0 && Oscillation.X1 != 0)
                {
                    _swing =
                        new PieChartPolyCharacteristicOption();
                    _swing.R = Oscillation.R1 + Oscillation.Dr;
                    _swing.X = Oscillation.X1 + Oscillation.Dr;
                    _swing.F = Oscillation.C1;
                    _swing.BlockFromLoad = Block.NONE;
                    _swing.Direction = Direction.NONE;
                    _swing.Color = System.Drawing.Color.FromArgb(-12703965);
                }
                options.Kachanie2 = _swing;
            }
            else
            {
                PieChartRoundCharacteristicOption _swing =
                    new PieChartRoundCharacteristicOption();
                _swing.R = Oscillation.R1;
                _swing.X = Oscillation.X1;
                _swing.Radius = Oscillation.C1;
                _swing.BlockFromLoad = Block.NONE;
                _swing.Direction = Direction.NONE;
                _swing.Color = System.Drawing.Color.FromArgb(-12703965);
                options.Kachanie = _swing;
                // The outer circle keeps the centre and grows only the radius by Dr; C1=5 and Dr=1
                // give radius 6. With C1 zero, Kachanie2 is the same object as Kachanie.
                if (Oscillation.C1 != 0)
                {
                    _swing =
                        new PieChartRoundCharacteristicOption();
                    _swing.R = Oscillation.R1;
                    _swing.X = Oscillation.X1;
                    _swing.Radius = Oscillation.C1 + Oscillation.Dr;
                    _swing.BlockFromLoad = Block.NONE;
                    _swing.Color = System.Drawing.Color.FromArgb(-12703965);
                    _swing.Direction = Direction.NONE;
                }
                options.Kachanie2 = _swing;
            }
        }

        private void SetPieChartDefChaaracteristics(PieChartOptions options)
        {
            // One colour per step, indexed by step number; the ten entries cover the six-step loop
            // bound.
            System.Drawing.Color[] colors = new[]
                {
                    System.Drawing.Color.FromArgb(1356600380),
                    System.Drawing.Color.FromArgb(1353318655),
                    System.Drawing.Color.FromArgb(1344378611),
                    System.Drawing.Color.FromArgb(1342208363),
                    System.Drawing.Color.FromArgb(1355668537),
                    System.Drawing.Color.FromArgb(1358927872),
                    System.Drawing.Color.FromArgb(1348500875),
                    System.Drawing.Color.FromArgb(1351446115),
                    System.Drawing.Color.FromArgb(1348787479),
                    System.Drawing.Color.FromArgb(1358954240)
                };
            // The bound comes from AllResistanceDefensesStructZ6, so the loop and that structure's
            // indexer agree on six steps.
            for (int index = 0; index < AllResistanceDefensesStructZ6.RESIST_DEF_COUNT; index++)
            {
                // Steps whose Mode text equals DefenseModes[0] are not drawn. They still hold
                // their colour slot, so colours follow step numbers, not drawing order.
                if (this.ResistanceDefensesStruct[index].Mode == StringsConfig.DefenseModes[0])
                {
                    continue;
                }
                if (this.ResistanceDefensesStruct[index].Type == StringsConfig.ResistDefType[0])
                {
                    PieChartPolyCharacteristicOption _polyOptions =
                        new PieChartPolyCharacteristicOption();
                    _polyOptions.R = this.ResistanceDefensesStruct[index].UstR;
                    _polyOptions.X = this.ResistanceDefensesStruct[index].UstX;
                    _polyOptions.F = this.ResistanceDefensesStruct[index].Ustr;
                    // Load blocking applies only when BlockFromLoad is set. ContureInd then picks
                    // ALL for 0 and ANY for any other value.
                    _polyOptions.BlockFromLoad = this.ResistanceDefensesStruct[index].BlockFromLoad
                                                     ? GetBlockEnum(this.ResistanceDefensesStruct[index].ContureInd)
                                                     : Block.NONE;
                    _polyOptions.Direction = GetDirectionEnum(this.ResistanceDefensesStruct[index].DirectionInd);
                    // Names are one-based, so index 0 becomes "Ступень Z 1".
                    _polyOptions.Name = string.Format("Ступень Z {0}", (object)(index + 1));
                    _polyOptions.Color = colors[index];
                    options.Characteristics.Add(_polyOptions);
                }
                else
                {
                    // For a non-polygon type the same fields are read, but Ustr becomes the circle
                    // radius instead of the angle F.
                    PieChartRoundCharacteristicOption _polyOptions =
                        new PieChartRoundCharacteristicOption();
                    _polyOptions.R = this.ResistanceDefensesStruct[index].UstR;
                    _polyOptions.X = this.ResistanceDefensesStruct[index].UstX;
                    _polyOptions.Radius = this.ResistanceDefensesStruct[index].Ustr;
                    _polyOptions.BlockFromLoad = this.ResistanceDefensesStruct[index].BlockFromLoad
                                                     ? GetBlockEnum(this.ResistanceDefensesStruct[index].ContureInd)
                                                     : Block.NONE;
                    _polyOptions.Direction = GetDirectionEnum(this.ResistanceDefensesStruct[index].DirectionInd);
                    _polyOptions.Name = string.Format("Ступень Z {0}", (object)(index + 1));
                    _polyOptions.Color = colors[index];
                    options.Characteristics.Add(_polyOptions);
                }
            }
        }

        private Block GetBlockEnum(int ind)
        {
            // Only 0 maps to ALL; every other index, including negative ones, gives ANY.
            return ind == 0 ? Block.ALL : Block.ANY;
        }

        private Direction GetDirectionEnum(int ind)
        {
            // 1 and 2 map to DIRECT and INVERSION; 0 and any unlisted index fall back to NONE.
            switch (ind)
            {
                case 0:
                    return Direction.NONE;
                case 1:
                    return Direction.DIRECT;
                case 2:
                    return Direction.INVERSION;
                default:
                    return Direction.NONE;
            }
        }
    }
}
