/*
 * Holds one displayed table element as a type, section and row; BLANK returns a section-header
 * entry whose section and row are both -1.
 */
namespace uiext.tableview
{
  internal struct DisplayRangeInfo
  {
    public DisplayRangeType type;
    public int section;
    public int row; // -1 represents SectionFooter/SectionHeader.

    public static DisplayRangeInfo BLANK()
    {
      DisplayRangeInfo info;
      info.type = DisplayRangeType.SectionHeader;
      info.section = -1;
      info.row = -1;
      return info;
    }
  }
}
