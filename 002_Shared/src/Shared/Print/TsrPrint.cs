using System;
namespace Shared.Print
{
    /// <summary>
    /// レイアウトに関する情報を受持つﾓｼﾞｭｰﾙの処理を定義します。
    /// </summary>
    public enum LayoutType
    {
        /// <summary>不明なアライン</summary>
        NA = 0,
        /// <summary>To be aligned in a line</summary>
        InLine = 1,
        /// <summary>To be aligned in a block</summary>
        InBox = 2,
        /// <summary>To be aligned in givern width</summary>
        InWidth = 3
    }

    /// <summary>
    /// Position of Block
    /// Abslute:
    /// Rectange("R") /Block("#") position is given in relation to AreaDef, which has consistency in itself, always with absolute values, nevver changes with circumstances in area.
    /// Abs:
    /// 　When there is no Ledger nor Schedule in Calendar. 
    /// Logical:
    /// 　Rectange("R") /Block("#") position is given in relation to AreaDef, but not consistency in area.
    /// Margin:
    /// 　When there is Ledger in Calendar.
    ///  When there is Schedule in Calendar
    /// </summary>
    [Flags]
    public enum PositionType
    {
        /// <summary>
        /// X and Y are separate bits so that each axis can have its own mode, for example AbsoluteX
        /// | MarginY gives 0x21.
        /// </summary>
        AbsoluteX = 0x0001,
        AbsoluteY = 0x0002,
        Absolute = AbsoluteX | AbsoluteY,
        LogicalX = 0x0004,
        LogicalY = 0x0008,
        Logical = LogicalX | LogicalY,
        MarginX = 0x0010,
        MarginY = 0x0020,
        Margin = MarginX | MarginY,
        /// <summary>
        /// The follow bits are independent of the axis modes and can be combined with any of them.
        /// </summary>
        FollowHorizontal = 0x0040,
        FollowVertical = 0x0080
    };

}
