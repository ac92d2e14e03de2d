// Stand-in for the real device (a relay-protection terminal these machines lack): a Modbus slave on
// 127.0.0.1 serving Modbus TCP and RTU over TCP, holding 65536 registers filled from a memory image.
//
// Usage: DeviceStandIn <port> <image-file> [--files <folder>] [--unit <id>]
//   --files  serves the device file service (FileService.cs) over that folder;
//   --unit   answers only that unit id (by default any).
// It runs until killed (Ctrl+C); in a foreground terminal Enter stops it too. Started in the background,
// with no or closed stdin, it keeps running.
//
// Memory image: a text file, one entry a line:
//   # a comment
//   0500: "MR761 ..."        text from register 0x500 on, two ASCII characters per word, the first one in
//                            the low byte (Device.RaiseReverse swaps each word before DeviceInfo.InitVersion
//                            reads it); an odd last character leaves the high byte 0
//   0D00: 0001 00FF 1234     hex words from register 0xD00 on
// Addresses and words are hex (an optional 0x); texts and words may be mixed on one line. Registers not
// named are 0. Bit n (functions 1, 2, 5) is bit n%16 of register n/16.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("Usage: DeviceStandIn <port> <image-file> [--files <folder>] [--unit <id>]");
                return 2;
            }
            Memory memory = Memory.Load(args[1]);
            byte? unit = null;
            string folder = null;
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--files")
                {
                    folder = args[i + 1];
                }
                else if (args[i] == "--unit")
                {
                    unit = byte.Parse(args[i + 1]);
                }
            }
            using (Slave slave = new Slave(memory, port, unit))
            {
                if (folder != null)
                {
                    slave.Files = new FileService(folder);
                }
                slave.Start();
                Console.WriteLine($"DeviceStandIn: listening on 127.0.0.1:{slave.Port} (Modbus TCP and RTU over TCP), image {args[1]}" + (folder != null ? $", files {folder}" : ""));
                if (!Console.IsInputRedirected && InForeground())
                {
                    Console.ReadLine();
                }
                else
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return 0;
        }

        [DllImport("libc")]
        private static extern int getpgrp();

        [DllImport("libc")]
        private static extern int tcgetpgrp(int fd);

        /// <summary>A background job must not read the terminal (it would be stopped), so Enter is read only in the foreground.</summary>
        private static bool InForeground()
        {
            try
            {
                return tcgetpgrp(0) == getpgrp();
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
