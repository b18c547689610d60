// Stand-in for DirectShow (DirectShowLib): HRESULT checks.
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    /// <summary>
    /// HRESULT の判定
    /// </summary>
    public static class DsError
    {
        /// <summary>
        /// エラーの HRESULT なら例外を投げる
        /// </summary>
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                throw new COMException("DirectShow error " + hr.ToString("X8"), hr);
            }
        }
    }
}
