// Stand-in for the maker's card-wear (S.M.A.R.T.) query, a device call: always reports a healthy card.
namespace DataLibrary.Device
{
    /// <summary>
    /// メモリカードの寿命チェック
    /// </summary>
    public static class CheckDriveSmart
    {
        /// <summary>
        /// 寿命に問題がなければ true
        /// </summary>
        public static bool Check_Drive_SMART(char drive)
        {
            return true;
        }
    }
}
