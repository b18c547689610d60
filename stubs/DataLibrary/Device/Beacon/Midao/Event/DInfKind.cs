// Replacement for the maker's DataLibrary: the kind of a DINF.DAT entry (byte 28).
namespace DataLibrary.Device.Beacon.Midao.Event
{
    /// <summary>
    /// DINF.DAT の記録種別
    /// </summary>
    public enum DInfKind : byte
    {
        AccOn = 1,
        AccOff = 2,
        Accel = 3,
        Brake = 4,
        Handle = 5,
        Distance = 6,
        Stable = 7
    }
}
