// Stand-in for the enums of the FlexCell grid control (FlexCell.AlignmentEnum, FlexCell.SelectionModeEnum).
using System.Drawing;

namespace FlexCell
{
    public enum AlignmentEnum
    {
        CenterCenter = ContentAlignment.MiddleCenter,
        RightCenter = ContentAlignment.MiddleRight,
        RightBottom = ContentAlignment.BottomRight
    }

    public enum SelectionModeEnum
    {
        ByRow
    }
}
