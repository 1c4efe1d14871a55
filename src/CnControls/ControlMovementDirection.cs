/*
 * Flag values for the allowed movement axes; Both sets both bits.
 */
using System;

namespace CnControls
{
    /// <summary>
    /// 限制移动方向
    /// </summary>
    [Flags]
    public enum ControlMovementDirection
    {
        Horizontal=0x01,
        Vertical=0x02,

        Both= Horizontal| Vertical
    }
}
