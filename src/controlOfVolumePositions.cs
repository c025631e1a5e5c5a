using System.Data.OleDb;
using System.Windows.Forms;

namespace AlmeNia
{
    #region Structs and typedef
    /// <summary>
    /// Declares a structure to keep the state and sensor values of a volume position.
    /// </summary>
    public struct controlOfVolumePositions
    {
        public int ddbbId;
        public string coupleName;
        public string positionId;
        public bool isBusy;
        /// <summary>
        /// Unsigned, so readings can never be negative; subtracting current from basal wraps
        /// instead of going below zero.
        /// </summary>
        public uint basalSensorValue;
        public uint currentSensorValue;                
    }
    #endregion structs
}
