using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace AlmeNia
{
    /// <summary>
    /// The measuring device. ParentForm's worker runs ReadWriteFromDevice, which asks the device
    /// for the data kind set in DataType (55: the reading of every sensor) each time it is set, and
    /// keeps the answers; the tubes' sampling threads read them through GetValue. On this machine
    /// the device is reached over a TCP connection to the address in the program's settings (DeviceHost,
    /// DevicePort); each request is the data kind on a line, each answer "id=value;id=value".
    /// </summary>
    public class usbdeviceMultiProcesses
    {
        private const int DBT_CONFIGCHANGED = 0x18;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVEPENDING = 0x8003;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int RETRY_MS = 1000;

        private readonly object sync = new object();
        private TcpClient connection;
        private StreamReader reader;
        private StreamWriter writer;
        private int requested;
        private volatile bool isAttached;
        private Dictionary<String, uint> values = new Dictionary<String, uint>();
        private Dictionary<String, uint> model = new Dictionary<String, uint>();
        private List<String> activeSensors = new List<String>();

        public uint DataType
        {
            get { return (uint)Volatile.Read(ref requested); }
            set { requested = (int)value; }
        }

        /// <summary>True when the device answers at its address.</summary>
        public bool CheckIfPresentAndGetUSBDevicePath()
        {
            TcpClient probe = connect();
            if (probe == null)
                return false;
            lock (sync)
            {
                closeHandles();
                connection = probe;
            }
            return true;
        }

        public void OpenReadWriteHandles(bool isPresent)
        {
            lock (sync)
            {
                if (!isPresent || connection == null)
                    return;
                NetworkStream stream = connection.GetStream();
                reader = new StreamReader(stream);
                writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                isAttached = true;
            }
        }

        /// <summary>
        /// The worker's loop: while the device answers, it is asked for DataType over and over;
        /// while it does not, it is looked for again every second.
        /// </summary>
        public void ReadWriteFromDevice()
        {
            while (true)
            {
                if (!isAttached)
                {
                    if (CheckIfPresentAndGetUSBDevicePath())
                        OpenReadWriteHandles(true);
                    else
                    {
                        Thread.Sleep(RETRY_MS);
                        continue;
                    }
                }
                uint kind = DataType;
                if (kind == 0)
                {
                    Thread.Sleep(5);
                    continue;
                }
                try
                {
                    string answer;
                    lock (sync)
                    {
                        writer.WriteLine(kind);
                        answer = reader.ReadLine();
                    }
                    if (answer == null)
                        throw new IOException("The device closed the connection.");
                    keepAnswer(kind, answer);
                    // The request is served; the next one comes from the next checkDeviceState.
                    Interlocked.CompareExchange(ref requested, 0, (int)kind);
                }
                catch (Exception)
                {
                    lock (sync)
                        closeHandles();
                }
                Thread.Sleep(5);
            }
        }

        public bool GetIsAttached()
        {
            return isAttached;
        }

        /// <summary>A copy of the latest reading of each sensor id.</summary>
        public Dictionary<String, uint> GetValue()
        {
            lock (sync)
                return new Dictionary<String, uint>(values);
        }

        /// <summary>A copy of the device's latest answer about itself.</summary>
        public Dictionary<String, uint> GetModel()
        {
            lock (sync)
                return new Dictionary<String, uint>(model);
        }

        /// <summary>The sensor ids that answered last time.</summary>
        public List<String> getActiveSensorList()
        {
            lock (sync)
                return new List<String>(activeSensors);
        }

        /// <summary>Windows' device notifications: an arrival opens the device again, a removal closes it.</summary>
        public void DeviceChanged(int msg, int dbtEvent)
        {
            if (dbtEvent == DBT_DEVICEARRIVAL || dbtEvent == DBT_CONFIGCHANGED)
            {
                if (!isAttached && CheckIfPresentAndGetUSBDevicePath())
                    OpenReadWriteHandles(true);
            }
            else if (dbtEvent == DBT_DEVICEREMOVEPENDING || dbtEvent == DBT_DEVICEREMOVECOMPLETE)
            {
                lock (sync)
                    closeHandles();
            }
        }

        private void keepAnswer(uint kind, string answer)
        {
            Dictionary<String, uint> pairs = new Dictionary<String, uint>();
            foreach (string pair in answer.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                uint value;
                if (parts.Length == 2 && uint.TryParse(parts[1].Trim(), out value))
                    pairs[parts[0].Trim()] = value;
            }
            lock (sync)
            {
                if (kind == 55)
                {
                    values = pairs;
                    activeSensors = new List<String>(pairs.Keys);
                }
                else
                    model = pairs;
            }
        }

        private TcpClient connect()
        {
            TcpClient client = new TcpClient();
            try
            {
                IAsyncResult attempt = client.BeginConnect(Properties.Settings.Default.DeviceHost, Properties.Settings.Default.DevicePort, null, null);
                if (attempt.AsyncWaitHandle.WaitOne(500) && client.Connected)
                {
                    client.EndConnect(attempt);
                    return client;
                }
            }
            catch (Exception)
            {
            }
            client.Close();
            return null;
        }

        private void closeHandles()
        {
            isAttached = false;
            if (connection != null)
                connection.Close();
            connection = null;
            reader = null;
            writer = null;
            values = new Dictionary<String, uint>();
            activeSensors = new List<String>();
        }
    }
}
