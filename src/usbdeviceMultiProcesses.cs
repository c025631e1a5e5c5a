using System;
using System.Collections.Generic;

namespace AlmeNia
{
    /// <summary>
    /// The measuring device: ParentForm's worker keeps asking it for the data kind in DataType.
    /// </summary>
    public class usbdeviceMultiProcesses
    {
        public uint DataType { get; set; }

        public bool CheckIfPresentAndGetUSBDevicePath() { return false; }
        public void OpenReadWriteHandles(bool isPresent) { }
        public void ReadWriteFromDevice() { }
        public bool GetIsAttached() { return false; }
        public Dictionary<String, uint> GetValue() { return new Dictionary<string, uint>(); }
        public Dictionary<String, uint> GetModel() { return new Dictionary<string, uint>(); }
        public List<String> getActiveSensorList() { return new List<string>(); }
        public void DeviceChanged(int msg, int dbtEvent) { }
    }
}
