// Stand-in for the multi-tube measuring device, which cannot be had on this machine. It listens on a
// loopback TCP port; usbdeviceMultiProcesses sends it a data kind per line and it answers one line.
// For kind 55 the answer is each sensor's reading at the time elapsed since the stand-in started,
// taken from a readings file: a header line with the sensor ids (the Monitor ids of Add/Modify
// Devices), then one line of readings per second; after the last line its readings stay.
// Any other kind is answered with the number of sensors.
// Usage: mono DeviceStandIn.exe READINGS_FILE [PORT]   (PORT defaults to 5055, the program's setting)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AlmeNia.DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DeviceStandIn READINGS_FILE [PORT]");
                return 2;
            }
            Readings readings = new Readings(File.ReadAllLines(args[0]));
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 5055);
            listener.Start();
            Console.WriteLine("device stand-in: " + readings.SensorIds.Length + " sensors, " + readings.Rows.Count + " s of readings, port " + ((IPEndPoint)listener.LocalEndpoint).Port);
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, readings, clock)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client, Readings readings, Stopwatch clock)
        {
            using (client)
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
            {
                try
                {
                    string request;
                    while ((request = reader.ReadLine()) != null)
                        writer.WriteLine(request.Trim() == "55" ? readings.At(clock.Elapsed.TotalSeconds) : "sensors=" + readings.SensorIds.Length);
                }
                catch (IOException)
                {
                }
            }
        }
    }

    public class Readings
    {
        public readonly string[] SensorIds;
        public readonly List<uint[]> Rows = new List<uint[]>();

        public Readings(string[] lines)
        {
            char[] separators = { ' ', '\t', ',', ';' };
            List<string> content = new List<string>();
            foreach (string line in lines)
                if (line.Trim().Length > 0)
                    content.Add(line.Trim());
            SensorIds = content[0].Split(separators, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < content.Count; i++)
            {
                string[] cells = content[i].Split(separators, StringSplitOptions.RemoveEmptyEntries);
                uint[] row = new uint[SensorIds.Length];
                for (int j = 0; j < row.Length; j++)
                    row[j] = uint.Parse(cells[j]);
                Rows.Add(row);
            }
        }

        /// <summary>"id=reading;id=reading" for the row of the given second.</summary>
        public string At(double seconds)
        {
            uint[] row = Rows[Math.Min((int)seconds, Rows.Count - 1)];
            string[] pairs = new string[SensorIds.Length];
            for (int i = 0; i < pairs.Length; i++)
                pairs[i] = SensorIds[i] + "=" + row[i];
            return string.Join(";", pairs);
        }
    }
}
