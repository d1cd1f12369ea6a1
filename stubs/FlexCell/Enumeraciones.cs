// Stand-in for the enums of the FlexCell grid control (FlexCell.AlignmentEnum, FlexCell.SelectionModeEnum).
// The callers spell the alignments several ways; each spelling is kept, and spellings that
// mean the same place share one value.
using System.Drawing;

namespace FlexCell
{
    public enum AlignmentEnum
    {
        CenterCenter = ContentAlignment.MiddleCenter,
        AlignCenterCenter = ContentAlignment.MiddleCenter,
        CENTER_CENTER = ContentAlignment.MiddleCenter,
        CENTER = ContentAlignment.MiddleCenter,
        RightCenter = ContentAlignment.MiddleRight,
        AlignRightCenter = ContentAlignment.MiddleRight,
        RIGHT_CENTER = ContentAlignment.MiddleRight,
        CenterRight = ContentAlignment.MiddleRight,
        BOTTOM_RIGHT = ContentAlignment.BottomRight
    }

    public enum SelectionModeEnum
    {
        ByRow
    }
}
