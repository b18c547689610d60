// 仮宣言(issue 7 で置き換える): stand-in for DirectShow, declarations only.
using System;

namespace DirectShowLib
{
    public interface IBaseFilter { }

    public class VideoMixingRenderer9 : IBaseFilter { }
}
