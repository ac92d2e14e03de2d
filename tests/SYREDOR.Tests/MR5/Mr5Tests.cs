using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using DeviceStandIn;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR5;
using SYREDOR.MR5.BSBGL;
using SYREDOR.MR5.FacePanel;
using SYREDOR.MR5.v75.Diagnostics;
using SYREDOR.Tests.Logic;
using Unicon.Common.Connection;
using VELLATEC.СompilationScheme.Compilers;
using Xunit;

namespace SYREDOR.Tests.MR5
{
    /// <summary>The МР5 and its pages against the device stand-in with images/MR5.txt (firmware 75.05).</summary>
    public class Mr5Tests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly MR5Device _device;

        public Mr5Tests()
        {
            this._slave = StandInLink.Slave("MR5.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new MR5Device(this._mb) { DeviceNumber = 1 };
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImage()
        {
            StandInLink.LoadVersion(this._device);
            Assert.Equal("MR5", this._device.DeviceType);
            Assert.Equal("75.05", this._device.DeviceVersion);
            Assert.Contains(typeof(AllInformationsDeviceForm), this._device.Forms);
        }

        [Theory]
        [InlineData("50.06", typeof(SYREDOR.MR5.v50.Measuring.MeasuringFormV50))]
        [InlineData("55.00", typeof(SYREDOR.MR5.v55.Measuring.Mr5V55MeasuringForm))]
        [InlineData("60.05", typeof(SYREDOR.MR5.v60.Forms.Mr5MeasuringFormV60))]
        [InlineData("70.20", typeof(SYREDOR.MR5.v70.Measuring.Mr5V70MeasuringForm))]
        [InlineData("73.01", typeof(SYREDOR.MR5.V73.Measuring.Mr5V73MeasuringForm))]
        [InlineData("75.00", typeof(SYREDOR.MR5.v75.Measuring.MR5v75MeasuringForm))]
        // A version no range holds falls to the v75 set.
        [InlineData("45.00", typeof(SYREDOR.MR5.v75.Measuring.MR5v75MeasuringForm))]
        public void EachPageOfTheVersionSetOpensWithTheDevice(string version, Type measuring)
        {
            // Forms follows Info.Version, so changing it switches the page set without reading the
            // device again.
            this._device.Info.Version = version;
            Type[] forms = this._device.Forms;
            Assert.Contains(measuring, forms);
            foreach (Type type in forms)
            {
                // As FormManager does: the page gets the device through its constructor.
                using (Form form = (Form)Activator.CreateInstance(type, this._device))
                {
                    // Creating the handle runs each page's handle-time code without showing the
                    // window.
                    IntPtr handle = form.Handle;
                    Assert.Equal(typeof(MR5Device), ((IFormView)form).FormDevice);
                }
            }
            if (version == "70.20")
            {
                // After the 70.20 pages have opened, the v70 configuration strings hold the
                // version as the number 70.2.
                Assert.Equal(70.2, SYREDOR.MR5.v70.Configuration.StringsConfig.Version);
            }
        }

        [Fact]
        public void FacePanelShowsTheDisplayBlockWhileOpen()
        {
            // The device is marked connected before Forms is checked for the face panel.
            this._device.IsConnect = true;
            Assert.Contains(typeof(FacePanelDevice), this._device.Forms);
            using (FacePanelDevice form = new FacePanelDevice(this._device))
            {
                form.Show();
                StandInLink.Pump(() => this._device.FaceSizeDictionary != null && this._device.FaceSizeDictionary.Count == 16);
                Assert.Equal(Enumerable.Range(1, 16).Select(i => (ushort)i), this._device.FaceSizeDictionary.Values);
                form.Close();
            }
        }

        [Fact]
        public void LogicPageWritesTheSchemeCompiledForMr5AndTheStartWord()
        {
            // A project file in the BSBGL_ProjectFile/Source layout that the logic page opens. The
            // same scheme is compiled separately below to give the expected image.
            string project = Path.GetTempFileName();
            using (XmlTextWriter writer = new XmlTextWriter(project, Encoding.UTF8))
            {
                writer.WriteStartElement("BSBGL_ProjectFile");
                writer.WriteStartElement("Source");
                writer.WriteAttributeString("name", "Схема");
                SchemeBuilder.Build("1,5").WriteXml(writer, "MR5");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            Compiler compiler = new Compiler("MR5");
            compiler.AddSource("Схема", SchemeBuilder.Build("1,5"));
            ushort[] image = compiler.Make();
            this._device.IsConnect = true;
            // The entities are made by Forms, which the tree reads before any page opens.
            Assert.Contains(typeof(Bsbglef), this._device.Forms);

            using (Bsbglef form = new Bsbglef(this._device))
            {
                IntPtr handle = form.Handle;
                form.OpenProject(project);
                form.WriteProgram();
                StandInLink.Pump(() => this._slave.Memory.GetBit(1));
            }

            Assert.Equal(image, this._slave.Memory.Words.Skip(0xB000).Take(1024).ToArray());
            File.Delete(project);
        }

        [Fact]
        public void AlarmJournalRowKeepsTheConstructorOrderInItsXml()
        {
            // Twenty-four fields in constructor order. The assertions below check where several of
            // them end up in the XML.
            AJ row = new AJ("1", "13.12.26", "Авария", "I>", "АВ", "Ia", "5 А", "1", "ia", "ib", "ic", "i1", "i2", "i0",
                "in", "ig", "uab", "ubc", "uca", "u1", "u2", "f", "un", "0101");
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(AJ)).Serialize(writer, row);

            XElement xml = XElement.Parse(writer.ToString());
            // The root element is DocumentElement, not the class name, and the field elements are
            // I0, F and _D0Col.
            Assert.Equal("DocumentElement", xml.Name.LocalName);
            Assert.Equal("i0", xml.Element("I0").Value);
            Assert.Equal("f", xml.Element("F").Value);
            Assert.Equal("0101", xml.Element("_D0Col").Value);
            AJ back = (AJ)new XmlSerializer(typeof(AJ)).Deserialize(new StringReader(writer.ToString()));
            // The fifth constructor argument comes back as TypeDamage after deserialization.
            Assert.Equal("АВ", back.TypeDamage);
        }
    }
}
