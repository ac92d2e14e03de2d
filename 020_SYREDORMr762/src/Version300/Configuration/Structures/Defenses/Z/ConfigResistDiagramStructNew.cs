/*
 * Turns five bound structures into a PieChartOptions for drawing characteristics on the resistance
 * plane: the resistance settings, AcCountLoadStructNew, the swing settings, six
 * ResistanceDefensesStructNew steps and MeasureTransN4Struct. GetPieChartOptions starts from an
 * empty options object and calls five helpers in a fixed sequence. Each helper writes separate
 * members, from fixed channel labels and Z1 to Z5 through the corners, the Linear characteristic
 * and the swing outlines to one entry per step. Nothing is checked for null, so every bound
 * structure has to be assigned before the call.
 */
using System.Drawing;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Mr762.Version300.Configuration.Structures.AcCountLoad;
using SYREDOR.Mr762.Version300.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr762.Version300.Configuration.Structures.Swing;

namespace SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Z
{
    public class ConfigResistDiagramStructNew : StructBase
    {
        /// <summary>
        /// No Layout attributes here; the five structures are exchanged only through the properties
        /// with BindingProperty indexes 0 to 4.
        /// </summary>
        private ResistanceStruct _resistanceStruct;

        private AcCountLoadStructNew _acCountLoadStruct;

        private SwingStruct _oscillationStruct;

        private AllResistanceDefensesStructNew _resistanceDefensesStruct;

        private MeasureTransN4Struct _measureTransStruct;

        [BindingProperty(0)]
        public ResistanceStruct ResistanceStruct
        {
            get { return this._resistanceStruct; }
            set { this._resistanceStruct = value; }
        }

        [BindingProperty(1)]
        public AcCountLoadStructNew AcCountLoadStruct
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
        public AllResistanceDefensesStructNew ResistanceDefensesStructNew
        {
            get { return this._resistanceDefensesStruct; }
            set { this._resistanceDefensesStruct = value; }
        }

        [BindingProperty(4)]
        public MeasureTransN4Struct MeasureTrans
        {
            get { return this._measureTransStruct; }
            set { this._measureTransStruct = value; }
        }

        /// <summary>
        /// Computed on each access from MeasureTransN4Struct: ChannelU.KthlValue times
        /// ChannelI.InpInValue, divided by ChannelI.Ittl; for example, 200, 3 and 600 give 200 × 3
        /// / 600 = 1.
        /// </summary>
        public double KoefMisha => _measureTransStruct.ChannelU.KthlValue * _measureTransStruct.ChannelI.InpInValue / _measureTransStruct.ChannelI.Ittl;

        public double Ittl => _measureTransStruct.ChannelI.Ittl;

        /// <summary>
        /// A fresh options object per call means Characteristics holds only the steps added during
        /// this call, in step order.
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
        /// Fixed labels independent of any setting: Ia, Ib and Ic, then Ua, Ub and Uc, each with
        /// its own phase flag set.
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
        /// Copies the R0, X0, R1 and X1 values of steps 1 to 5 into Z1 to Z5 in the same order. A
        /// new ZnOptions is created for every step.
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
        /// Only Corners and Linear are assigned here: Corners from C1 and C2 of ResistanceStruct,
        /// and Linear from R1Line, R2Line and CornerLine of AcCountLoadStructNew. options.Phase is
        /// not set by this method.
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

            options.Linear = linear;
        }

        private void SetSwingOptions(PieChartOptions options)
        {
            // A Type equal to the first entry of StringsConfig.ResistDefType draws polygons with F
            // taken from C1; every other type draws circles with C1 as the radius.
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

                // Both R1 and X1 must be nonzero for the wider polygon: with R1 = 4, X1 = 8 and Dr
                // = 1 it gets R = 5 and X = 9. Otherwise Kachanie2 reuses the inner polygon
                // object.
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

                // A nonzero C1 yields a second circle at the same R1 and X1 with radius C1 + Dr,
                // for example 3 + 2 = 5. A zero C1 leaves Kachanie2 pointing at the first circle.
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
        /// Walks the six steps in order, skipping any step whose Mode matches the first entry of
        /// StringsConfig.DefenseModes. Skipped steps add nothing, so list indexes can run behind
        /// step numbers.
        /// </summary>
        private void SetPieChartDefChaaracteristics(PieChartOptions options)
        {
            // Indexed by step number, not by list position, so a step keeps its color even when
            // earlier steps are skipped.
            Color[] colors = new Color[] { 
        Color.FromArgb(1356600380), Color.FromArgb(1353318655), Color.FromArgb(1344378611), Color.FromArgb(1342208363), Color.FromArgb(1355668537), 
        Color.FromArgb(1358927872), Color.FromArgb(1348500875), Color.FromArgb(1351446115), Color.FromArgb(1348787479), Color.FromArgb(1358954240)
     };

            for (int i = 0; i < AllResistanceDefensesStructNew.RESIST_DEF_COUNT; i++)
            {
                if (this._resistanceDefensesStruct[i].Mode == StringsConfig.DefenseModes[0])
                {
                    continue;
                }

                // Both shapes copy UstR and UstX. Ustr goes to F for a polygon or to Radius for a
                // circle.
                if (this._resistanceDefensesStruct[i].Type == StringsConfig.ResistDefType[0])
                {
                    var option = new PieChartPolyCharacteristicOption();
                    option.R = this._resistanceDefensesStruct[i].UstR;
                    option.X = this._resistanceDefensesStruct[i].UstX;
                    option.F = this._resistanceDefensesStruct[i].Ustr;
                    // Blocking is Block.NONE unless BlockFromLoad is set. Then ContureInd 0 gives
                    // Block.UPR and any other value gives Block.UN.
                    option.BlockFromLoad =
                        this._resistanceDefensesStruct[i].BlockFromLoad
                            ? this.GetBlockEnum(this._resistanceDefensesStruct[i].ContureInd)
                            : Block.NONE;
                    option.Direction = this.GetDirectionEnum(this._resistanceDefensesStruct[i].DirectionInd);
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
                    // Displayed step numbers start at 1, so index 5 is labelled Ступень Z 6.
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
        /// Index 1 maps to DIRECT and 2 to INVERSION. 0 and every value outside 0 to 2 fall back to
        /// NONE instead of throwing.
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
