using System.Linq;
using SchemeEditorSystem.LineS;
using Unicon.Common.Connection;
using VELLATEC.MR771;
using VELLATEC.СompilationScheme.Compilers;
using Xunit;

namespace SYREDOR.Tests.Logic
{
    public class LogicCompilerTests : System.IDisposable
    {
        /// <summary>
        /// The compilers write logic.asm/logic.bin beside the executable (here the test host).
        /// </summary>
        public void Dispose()
        {
            string dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            System.IO.File.Delete(dir + "\\logic.asm");
            System.IO.File.Delete(dir + "\\logic.bin");
        }

        /// <summary>
        /// The checksum the compilers put in the last word: CRC16 of the image bytes (low byte
        /// first) without the last two, bytes swapped in the word.
        /// </summary>
        private static ushort ExpectedCrcWord(ushort[] image)
        {
            byte[] bytes = Common.TOBYTES(image, false);
            ushort crc = CRC16.CalcCrcFast(bytes, bytes.Length - 2);
            return (ushort)(((crc >> 8) & 0xFF) | ((crc << 8) & 0xFF00));
        }

        [Fact]
        public void NewLogicCompilerBuildsTheImageOfAScheme()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            var compiler = new NewLogicCompiler("MR771");
            compiler.ResetCompiller();
            compiler.AddSource("Схема", scheme);

            ushort[] image = compiler.Make("MR771", 1.10);

            Assert.Equal(4096, image.Length);
            Assert.Equal(ExpectedCrcWord(image), image[4095]);
            Assert.Equal(1234, image[0]);
            // Header 32 words, then in1, in2, in3 (3 words), AND, OR (4), T (6), out (3), EXIT (1).
            Assert.Equal(59, compiler.Binarysize);
            Assert.Equal(6, compiler.GetRamRequired());
            Assert.Equal(image[34], image[43]);          // in1 -> AND input 1
            Assert.Equal(image[37], image[44]);          // in2 -> AND input 2
            Assert.Equal(image[42], image[47]);          // AND -> OR input 1
            Assert.Equal(image[40], image[48]);          // in3 -> OR input 2
            Assert.Equal(image[46], image[51]);          // OR -> timer
            Assert.Equal(0x010C, image[49]);             // timer opcode with type 1
            Assert.Equal(150, image[52]);                // 1.5 s in hundredths
            Assert.Equal(image[50], image[57]);          // timer -> out
            Assert.Equal(3, image[56]);
            Assert.Equal(0x0001, image[58]);             // EXIT
            Assert.True(image.Skip(59).Take(4096 - 60).All(w => w == 0));
        }

        [Fact]
        public void TimerTimeIsRoundedToHundredths()
        {
            var compiler = new NewLogicCompiler("MR771");
            compiler.AddSource("Схема", SchemeBuilder.Build("0.29"));
            Assert.Equal(29, compiler.Make("MR771", 1.10)[52]);

            var discrete = new Compiler("MR700");
            discrete.AddSource("Схема", SchemeBuilder.Build("0,53"));
            Assert.Equal(53, discrete.Make()[20]);
        }

        [Fact]
        public void UpdateVolPutsDeviceValuesOnTheSchemeVariables()
        {
            SchematicSystem scheme = SchemeBuilder.Build();
            var compiler = new NewLogicCompiler("MR771");
            compiler.AddSource("Схема", scheme);
            compiler.Make("MR771", 1.10);

            compiler.UpdateVol(new ushort[] { 1, 0, 0, 1, 1, 0 });

            int[] values = scheme.LineManager.GetLineList().Select(l => l.VarValue).ToArray();
            Assert.Equal(new[] { 1, 0, 0, 1, 1, 0 }, values);
        }

        [Fact]
        public void DiscreteCompilerUsesTheOlderOpcodesAndA1024WordImage()
        {
            SchematicSystem scheme = SchemeBuilder.Build("1,5");
            var compiler = new Compiler("MR700");
            compiler.AddSource("Схема", scheme);

            ushort[] image = compiler.Make();

            Assert.Equal(1024, image.Length);
            Assert.Equal(ExpectedCrcWord(image), image[1023]);
            Assert.Equal(26, compiler.Binarysize);
            Assert.Equal(new ushort[] { 2, 5 }, image.Take(2).ToArray());       // in, signal 5
            Assert.Equal(new ushort[] { 3, 4 }, image.Skip(3).Take(2).ToArray()); // signal 100 is 4 of the second set
            Assert.Equal(0x0205, image[9]);                                      // AND of two inputs
            Assert.Equal(0x0206, image[13]);                                     // OR of two inputs
            Assert.Equal(0x010B, image[17]);
            Assert.Equal(150, image[20]);
            Assert.Equal(new ushort[] { 4, 3 }, image.Skip(23).Take(2).ToArray()); // out, signal 3
            Assert.Equal(image[18], image[25]);
        }

        [Fact]
        public void Mr5CompilerTakesTheInputSetFromTheBase()
        {
            SchematicSystem scheme = SchemeBuilder.Build("1,5");
            var compiler = new Compiler("MR5");
            compiler.AddSource("Схема", scheme);

            ushort[] image = compiler.Make();

            // baseNum 0: opcode 2 and the signal number as it is, even above 96.
            Assert.Equal(new ushort[] { 2, 100 }, image.Skip(3).Take(2).ToArray());
        }

        [Fact]
        public void DiskretUpdateVolTurns128IntoOne()
        {
            SchematicSystem scheme = SchemeBuilder.Build("1,5");
            var compiler = new Compiler("MR700");
            compiler.AddSource("Схема", scheme);
            compiler.Make();

            compiler.DiskretUpdateVol(new ushort[] { 128, 0, 1, 0, 128, 1 });

            Assert.Equal(new[] { 1, 0, 1, 0, 1, 1 }, scheme.LineManager.GetLineList().Select(l => l.VarValue).ToArray());
        }
    }
}
