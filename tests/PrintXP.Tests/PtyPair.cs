using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;

namespace PrintXP.Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair standing for a serial cable: the library opens Port, the test
    /// plays the device on the far end.
    /// </summary>
    internal sealed class PtyPair : IDisposable
    {
        public readonly string Port;
        private readonly SerialPort device;
        private readonly Process socat;

        public PtyPair()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"))).FullName;
            Port = Path.Combine(folder, "port");
            string far = Path.Combine(folder, "device");
            socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + far) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(far)); i++)
                Thread.Sleep(50);
            device = new SerialPort(far) { ReadTimeout = 3000, Encoding = Encoding.GetEncoding(28591) };
            device.Open();
        }

        /// <summary>
        /// The next count chars the library sent to the device.
        /// </summary>
        public string Read(int count)
        {
            var read = new StringBuilder();
            while (read.Length < count)
                read.Append((char)device.ReadChar());
            return read.ToString();
        }

        public void Send(string data)
        {
            device.Write(data);
        }

        /// <summary>
        /// The device sends reply; once it has all arrived at port, the port raises DataReceived,
        /// as the framework would (Mono never does).
        /// </summary>
        public void Reply(SerialPort port, string reply)
        {
            Send(reply);
            for (int i = 0; i < 100 && port.BytesToRead < reply.Length; i++)
                Thread.Sleep(20);
            var args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null);
            typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(SerialDataReceivedEventArgs) }, null).Invoke(port, new[] { args });
        }

        /// <summary>
        /// A private field of a library object, such as the port it opened.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            device.Close();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
