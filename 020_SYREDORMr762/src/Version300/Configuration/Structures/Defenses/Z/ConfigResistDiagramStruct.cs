/*
 * Builds the PieChartOptions that describe a resistance-plane diagram from five bound structures:
 * the resistance settings, the AcCountLoad structure, the swing structure, the six distance steps
 * and the measuring transformer. GetPieChartOptions creates an empty options object and runs five
 * helpers in turn, each filling its own members. Those members are fixed channel labels, Z1 to Z5,
 * the corners with the Linear and Phase characteristics, two swing outlines, and one
 * characteristic per step that is not skipped by its mode. The helpers read the structures without
 * null checks, so all of them must be set through their properties before the call.
 */
using System.Drawing;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Mr762.Version300.Configuration.Structures.AcCountLoad;
using SYREDOR.Mr762.Version300.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr762.Version300.Configuration.Structures.Swing;

namespace SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Z
{
    public class ConfigResistDiagramStruct : StructBase
    {
        /// <summary>
        /// These fields carry no Layout attribute; they are reached only through the properties
        /// below, which have BindingProperty indexes 0 to 4.
        /// </summary>
        private ResistanceStruct _resistanceStruct;

        private AcCountLoadStruct _acCountLoadStruct;

        private SwingStruct _oscillationStruct;

        private AllResistanceDefensesStruct _resistanceDefensesStruct;

        private MeasureTransStructV3 _measureTransStruct;

        [BindingProperty(0)]
        public ResistanceStruct ResistanceStruct
        {
            get { return this._resistanceStruct; }
            set { this._resistanceStruct = value; }
        }

        [BindingProperty(1)]
        public AcCountLoadStruct AcCountLoadStruct
        {
            get { return this._acCountLoadStruct; }
            set { this._acCountLoadStruct = value; }
        }

        [BindingProperty(2)]
        public SwingStruct Oscillation
        {
            get { return this._oscillationStruct; }
            set { this._oscillationStruct = value; }
        }

        [BindingProperty(3)]
        public AllResistanceDefensesStruct ResistanceDefensesStruct
        {
            get { return this._resistanceDefensesStruct; }
            set { this._resistanceDefensesStruct = value; }
        }

        [BindingProperty(4)]
        public MeasureTransStructV3 MeasureTrans
        {
            get { return this._measureTransStruct; }
            set { this._measureTransStruct = value; }
        }

        /// <summary>
        /// Multiplies ChannelU.KthlValue by ChannelI.InpInValue, then divides by ChannelI.Ittl,
        /// reading the transformer structure on every access; for example, 100, 6 and 600 give 100
        /// × 6 / 600 = 1.
        /// </summary>
        public double KoefMisha => _measureTransStruct.ChannelU.KthlValue * _measureTransStruct.ChannelI.InpInValue / _measureTransStruct.ChannelI.Ittl;

        public double Ittl => _measureTransStruct.ChannelI.Ittl;

        /// <summary>
        /// Each call returns a new PieChartOptions built from the current settings. Step
        /// characteristics are therefore appended only to that new object's Characteristics and
        /// never pile up in an earlier result.
        /// </summary>
        public PieChartOptions GetPieChartOptions()
        {
            var options = new PieChartOptions();

            this.SetChannelPieChartOptions(options);

            this.SetZnOptions(options);

            this.SetPieChartDirectionCharacteristicOption(options);

            this.SetSwingOptions(options);

            this.SetPieChartDefChaaracteristics(options);

            return options;
        }

        /// <summary>
        /// Reads no setting: the three current and three voltage channels are each named after
        /// themselves and flagged with phase A, B or C.
        /// </summary>
        private void SetChannelPieChartOptions(PieChartOptions options)
        {
            options.IaChannel = new ChannelPieChartOptions("Ia")
            {
                A = true
            };
            options.IbChannel = new ChannelPieChartOptions("Ib")
            {
                B = true
            };
            options.IcChannel = new ChannelPieChartOptions("Ic")
            {
                C = true
            };
            options.UaChannel = new ChannelPieChartOptions("Ua")
            {
                A = true
            };
            options.UbChannel = new ChannelPieChartOptions("Ub")
            {
                B = true
            };
            options.UcChannel = new ChannelPieChartOptions("Uc")
            {
                C = true
            };
        }

        /// <summary>
        /// Step n of ResistanceStruct supplies R0, X0, R1 and X1 for Zn, for n from 1 to 5. Each
        /// ZnOptions is a new object, so reusing zn does not alias them.
        /// </summary>
        private void SetZnOptions(PieChartOptions options)
        {
            var zn = new ZnOptions
            {
                R0 = this.ResistanceStruct.R0Step1,
                X0 = this.ResistanceStruct.X0Step1,
                R1 = this.ResistanceStruct.R1Step1,
                X1 = this.ResistanceStruct.X1Step1,
            };
            options.Z1 = zn;

            zn = new ZnOptions
            {
                R0 = this.ResistanceStruct.R0Step2,
                X0 = this.ResistanceStruct.X0Step2,
                R1 = this.ResistanceStruct.R1Step2,
                X1 = this.ResistanceStruct.X1Step2,
            };
            options.Z2 = zn;

            zn = new ZnOptions
            {
                R0 = this.ResistanceStruct.R0Step3,
                X0 = this.ResistanceStruct.X0Step3,
                R1 = this.ResistanceStruct.R1Step3,
                X1 = this.ResistanceStruct.X1Step3,
            };
            options.Z3 = zn;

            zn = new ZnOptions
            {
                R0 = this.ResistanceStruct.R0Step4,
                X0 = this.ResistanceStruct.X0Step4,
                R1 = this.ResistanceStruct.R1Step4,
                X1 = this.ResistanceStruct.X1Step4,
            };
            options.Z4 = zn;

            zn = new ZnOptions
            {
                R0 = this.ResistanceStruct.R0Step5,
                X0 = this.ResistanceStruct.X0Step5,
                R1 = this.ResistanceStruct.R1Step5,
                X1 = this.ResistanceStruct.X1Step5,
            };
            options.Z5 = zn;
        }

        /// <summary>
        /// Corners take F1 and F2 from C1 and C2. Linear is built from R1Line, R2Line and
        /// CornerLine, and Phase from R1Faza, R2Faza and CornerFaza of the AcCountLoad structure.
        /// </summary>
        private void SetPieChartDirectionCharacteristicOption(PieChartOptions options)
        {
            var cornerOption = new PieChartDirectionCharacteristicOption();
            cornerOption.F1 = this._resistanceStruct.C1;
            cornerOption.F2 = this._resistanceStruct.C2;
            options.Corners = cornerOption;

            var linear = new PieChartChargeCharacteristicOption();
            linear.R1 = this._acCountLoadStruct.R1Line;
            linear.R2 = this._acCountLoadStruct.R2Line;
            linear.F = this._acCountLoadStruct.CornerLine;

            var phase = new PieChartChargeCharacteristicOption();
            phase.R1 = this._acCountLoadStruct.R1Faza;
            phase.R2 = this._acCountLoadStruct.R2Faza;
            phase.F = this._acCountLoadStruct.CornerFaza;

            options.Linear = linear;
            options.Phase = phase;
        }

        private void SetSwingOptions(PieChartOptions options)
        {
            // The first entry of StringsConfig.ResistDefType selects a polygon, where C1 becomes
            // F; any other type gives a circle, where C1 becomes the radius. Both outlines use one
            // fixed color with Block.NONE and Direction.NONE.
            if (this._oscillationStruct.Type == StringsConfig.ResistDefType[0])
            {
                var option = new PieChartPolyCharacteristicOption();
                option.R = this._oscillationStruct.R1;
                option.X = this._oscillationStruct.X1;
                option.F = this._oscillationStruct.C1;
                option.BlockFromLoad = Block.NONE;
                option.Direction = Direction.NONE;
                option.Color = Color.FromArgb(-0xC1D8DD);
                options.Kachanie = option;

                // The outer polygon adds Dr to both R and X only when R1 and X1 are both nonzero:
                // R1 = 10, X1 = 20 and Dr = 2 give R = 12 and X = 22 with the same F.
                if (this._oscillationStruct.R1 != 0 && this._oscillationStruct.X1 != 0)
                {
                    option = new PieChartPolyCharacteristicOption();
                    option.R = this._oscillationStruct.R1 + this._oscillationStruct.Dr;
                    option.X = this._oscillationStruct.X1 + this._oscillationStruct.Dr; ;
                    option.F = this._oscillationStruct.C1;
                    option.BlockFromLoad = Block.NONE;
                    option.Direction = Direction.NONE;
                    option.Color = Color.FromArgb(-0xC1D8DD);

                }
                // When that test fails, option still holds the inner polygon, so Kachanie2 is the
                // same object as Kachanie.
                options.Kachanie2 = option;
            }
            else
            {
                var option = new PieChartRoundCharacteristicOption();
                option.R = this._oscillationStruct.R1;
                option.X = this._oscillationStruct.X1;
                option.Radius = this._oscillationStruct.C1;
                option.BlockFromLoad = Block.NONE;
                option.Direction = Direction.NONE;
                option.Color = Color.FromArgb(-0xC1D8DD);
                options.Kachanie = option;

                // The outer circle keeps R1 and X1 and adds Dr to the radius only when C1 is
                // nonzero, so C1 = 5 and Dr = 1 give 6. Otherwise Kachanie2 is Kachanie itself.
                if (this._oscillationStruct.C1 != 0)
                {
                    option = new PieChartRoundCharacteristicOption();
                    option.R = this._oscillationStruct.R1;
                    option.X = this._oscillationStruct.X1;
                    option.Radius = this._oscillationStruct.C1 + this._oscillationStruct.Dr;
                    option.BlockFromLoad = Block.NONE;
                    option.Color = Color.FromArgb(-0xC1D8DD);
                    option.Direction = Direction.NONE;
                }
                options.Kachanie2 = option;
            }
        }

        /// <summary>
        /// Steps whose Mode equals the first entry of StringsConfig.DefenseModes are skipped and
        /// leave no entry, so positions in Characteristics need not match step numbers.
        /// </summary>
        private void SetPieChartDefChaaracteristics(PieChartOptions options)
        {
            // Step i is always drawn in colors[i]. The loop bound RESIST_DEF_COUNT must stay
            // within the ten entries here, or the lookup throws.
            Color[] colors = new Color[] { 
        Color.FromArgb(1356600380), Color.FromArgb(1353318655), Color.FromArgb(1344378611), Color.FromArgb(1342208363), Color.FromArgb(1355668537), 
        Color.FromArgb(1358927872), Color.FromArgb(1348500875), Color.FromArgb(1351446115), Color.FromArgb(1348787479), Color.FromArgb(1358954240)
     };

            for (int i = 0; i < AllResistanceDefensesStruct.RESIST_DEF_COUNT; i++)
            {
                if (this._resistanceDefensesStruct[i].Mode == StringsConfig.DefenseModes[0])
                {
                    continue;
                }

                // Both shapes take UstR and UstX. Ustr becomes the polygon's F or the circle's
                // Radius, chosen by the same first-entry test used for the swing.
                if (this._resistanceDefensesStruct[i].Type == StringsConfig.ResistDefType[0])
                {
                    var option = new PieChartPolyCharacteristicOption();
                    option.R = this._resistanceDefensesStruct[i].UstR;
                    option.X = this._resistanceDefensesStruct[i].UstX;
                    option.F = this._resistanceDefensesStruct[i].Ustr;
                    // ContureInd is used only when BlockFromLoad is true: 0 gives Block.UPR and
                    // any other value gives Block.UN. A false flag gives Block.NONE whatever
                    // ContureInd holds.
                    option.BlockFromLoad =
                        this._resistanceDefensesStruct[i].BlockFromLoad
                            ? this.GetBlockEnum(this._resistanceDefensesStruct[i].ContureInd)
                            : Block.NONE;
                    option.Direction = this.GetDirectionEnum(this._resistanceDefensesStruct[i].DirectionInd);
                    // Names are 1-based, so index 0 shows as Ступень Z 1.
                    option.Name = $"Ступень Z {i + 1}";
                    option.Color = colors[i];
                    options.Characteristics.Add(option);
                }
                else
                {
                    var option = new PieChartRoundCharacteristicOption();
                    option.R = this._resistanceDefensesStruct[i].UstR;
                    option.X = this._resistanceDefensesStruct[i].UstX;
                    option.Radius = this._resistanceDefensesStruct[i].Ustr;
                    option.BlockFromLoad =
                        this._resistanceDefensesStruct[i].BlockFromLoad
                            ? this.GetBlockEnum(this._resistanceDefensesStruct[i].ContureInd)
                            : Block.NONE;
                    option.Direction = this.GetDirectionEnum(this._resistanceDefensesStruct[i].DirectionInd);
                    option.Name = $"Ступень Z {i + 1}";
                    option.Color = colors[i];
                    options.Characteristics.Add(option);
                }
            }
        }

        private Block GetBlockEnum(int ind)
        {
            return ind == 0 ? Block.UPR : Block.UN;
        }

        /// <summary>
        /// 1 gives DIRECT and 2 gives INVERSION, while 0 and any other value both give NONE, so an
        /// unexpected index is drawn undirected rather than failing.
        /// </summary>
        private Direction GetDirectionEnum(int ind)
        {
            switch (ind)
            {
                case 0:
                    {
                        return Direction.NONE;
                    }
                case 1:
                    {
                        return Direction.DIRECT;
                    }
                case 2:
                    {
                        return Direction.INVERSION;
                    }
                default:
                    {
                        return Direction.NONE;
                    }
            }
        }
    }
}
