// Stand-in for the phone's dedicated barcode reader, used as a keyboard-wedge scanner: each line
// on standard input is one code read. Codes read while the reader is not scanning are dropped.
using System;
using System.Threading;

namespace Android.Scanner
{
    public class BarcodeReader
    {
        static readonly object sync = new object();
        static Thread inputThread;
        static BarcodeReader scanning;

        public event EventHandler<string> Scanned;

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            lock (sync)
            {
                IsConnected = true;
                if (inputThread != null)
                    return;
                inputThread = new Thread(ReadInput) { IsBackground = true, Name = "BarcodeReader" };
                inputThread.Start();
            }
        }

        public void StartScan()
        {
            lock (sync)
                scanning = IsConnected ? this : scanning;
        }

        public void StopScan()
        {
            lock (sync)
                if (scanning == this)
                    scanning = null;
        }

        public void Disconnect()
        {
            StopScan();
            IsConnected = false;
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                BarcodeReader reader;
                lock (sync)
                    reader = scanning;
                if (reader != null && line.Trim().Length > 0)
                    reader.Scanned?.Invoke(reader, line.Trim());
            }
        }
    }
}
