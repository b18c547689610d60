// Stand-in for DirectShow (DirectShowLib): the VMR9 renderer; it can be created and draws nothing.
namespace DirectShowLib
{
    /// <summary>
    /// ビデオレンダラ(VMR9)
    /// </summary>
    public class VideoMixingRenderer9 : IBaseFilter
    {
    }
}
