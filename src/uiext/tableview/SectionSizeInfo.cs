namespace uiext.tableview
{
  /// <summary>
  ///     each section's size and extra info
  /// </summary>
  internal class SectionSizeInfo
  {
    public float headerHeight = 0;
    public float footerHeight = 0;
    public float rowHeight = 0;
    public float rowInterval = 0;
    public uint cellCount;
    public string cellIdentifier;
    public uint rowCellCount = 0; // cell count in a row
    public uint rowCount;
    /// <summary>
    /// Header and footer intervals include the section padding as well as spacing, so startY plus
    /// totalHeight spans the whole section.
    /// </summary>
    public float rowHeaderInterval = 0; // header除边距外还包括padding.top
    public float rowFooterInterval = 0; // footer还包括padding.bottom
    public TableViewGridLayoutType gridLayoutType;
    public string headerIdentifier;
    public string footerIdentifier;
    public float startY = 0; // section start y position in scrollview content.
    public float totalHeight = 0; // section total height including header, footer, rows, and their interval.
  }
}
