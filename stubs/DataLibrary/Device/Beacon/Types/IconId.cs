// Replacement for the maker's DataLibrary: the car icon's direction.
namespace DataLibrary.Device.Beacon.Types
{
    /// <summary>
    /// 進行方向アイコン(CarMove は方向なし、1～8 は北から時計回り)
    /// </summary>
    public enum IconId : byte
    {
        CarMove = 0,
        N,
        NE,
        E,
        SE,
        S,
        SW,
        W,
        NW
    }
}
