/*
 * Tests TableView layout, culling of off-screen rows and reuse of cell and adornment views.
 * MakeTable builds a ScrollRect whose viewport and content are pinned top-left, registers one cell
 * template plus header and footer templates, and wires a Source as every delegate. Nothing shows
 * until reloadData runs. Scrolling is simulated by moving content.anchoredPosition and running a
 * frame, after which the tests count the active cells and adornments and check their anchored
 * positions.
 */
using System.Linq;
using uiext.tableview;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TableViewTests
    {
        // Sections of counts[s] cells, 3 to a row of 100 (+10 between rows), 5/7 before/after the rows,
        // header 50 and footer 30: a section of 10 cells is 50+5+4*100+3*10+7+30 = 522 high.
        class Source : TableViewDataSource, TableViewSectionLayout, TableViewGridLayout, TableViewHeaderLayout, TableViewFooterLayout
        {
            /// <summary>
            /// Ten cells at three per row make four rows per section: 3, 3, 3 and 1.
            /// </summary>
            public uint[] counts = { 10, 10 };
            /// <summary>
            /// Counters bumped by the init callbacks show how many views were created; lastTag
            /// stays -1 until a refresh passes a tag.
            /// </summary>
            public int cellInits, headerInits, lastTag = -1;
            public string identifierForCellAtSection(TableView t, uint s) => "cell";
            public uint cellCountAtSection(TableView t, uint s) => counts[s];
            public void initCellAtIndexPath(TableView t, TableViewCell c, IndexPath p) => cellInits++;
            public void refreshCellAtIndexPath(TableView t, TableViewCell c, IndexPath p, int tag) => lastTag = tag;
            public uint cellCountInRowAtSection(TableView t, uint s) => 3;
            public float inRowHeaderIntervalAtSection(TableView t, uint s) => 5;
            public float inRowFooterIntervalAtSection(TableView t, uint s) => 7;
            public TableViewGridLayoutType gridLayoutTypeAtSection(TableView t, uint s) => (TableViewGridLayoutType)(s + 1); // Center, RightAlign
            public uint sectionCount(TableView t) => (uint)counts.Length;
            public float rowHeightAtSection(TableView t, uint s) => 100;
            public float rowIntervalAtSection(TableView t, uint s) => 10;
            public float headerHeightAtSection(TableView t, uint s) => 50;
            public float footerHeightAtSection(TableView t, uint s) => 30;
            public string identifierForHeaderAtSection(TableView t, uint s) => "head";
            public void initHeaderAtSection(TableView t, TableViewAdornment h, uint s) => headerInits++;
            public void refreshHeaderAtSection(TableView t, TableViewAdornment h, uint s, int tag) { }
            public string identifierForFooterAtSection(TableView t, uint s) => "foot";
            public void initFooterAtSection(TableView t, TableViewAdornment f, uint s) { }
            public void refreshFooterAtSection(TableView t, TableViewAdornment f, uint s, int tag) { }
        }

        /// <summary>
        /// The 100x100 size makes a cell 100 wide, so three fill the 300-wide content.
        /// </summary>
        static T Template<T>(string name) where T : Component
        {
            var go = Host.Prefab(name);
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            return go.AddComponent<T>();
        }

        // A 300x300 viewport over a content 300 across, pinned at their top left.
        static TableView MakeTable(Source src, TableViewDirection direction = TableViewDirection.Vertical)
        {
            Host.Reset();
            var root = new GameObject("Table");
            var viewport = new GameObject("Viewport").AddComponent<RectTransform>();
            viewport.SetParent(root.transform, false);
            viewport.sizeDelta = new Vector2(300, 300);
            viewport.pivot = new Vector2(0, 1);
            var content = new GameObject("Content").AddComponent<RectTransform>();
            content.SetParent(viewport, false);
            content.pivot = new Vector2(0, 1);
            // This length is replaced by the one reloadData computes from the layout.
            content.sizeDelta = new Vector2(300, 300); // the reload sets its length
            var scroll = root.AddComponent<ScrollRect>();
            (scroll.content, scroll.viewport) = (content, viewport);
            var table = root.AddComponent<TableView>();
            table.direction = direction;
            var cell = Template<TableViewCell>("TVCell");
            cell.identifier = "cell";
            table.cellTemplates.Add(cell);
            table.registeredAdornments["head"] = Template<TableViewAdornment>("TVHead");
            table.registeredAdornments["foot"] = Template<TableViewAdornment>("TVFoot");
            table.dataSource = src; table.sectionLayout = src; table.gridLayout = src; table.headerLayout = src; table.footerLayout = src;
            return table;
        }

        /// <summary>
        /// GetComponentsInChildren without true skips inactive objects, so pooled cells are not
        /// counted.
        /// </summary>
        static TableViewCell[] Shown(TableView table) => table.GetComponentsInChildren<TableViewCell>();
        /// <summary>
        /// Single throws if that cell is absent or shown twice.
        /// </summary>
        static TableViewCell Cell(TableView table, int section, int row) => Shown(table).Single(c => c.indexPath.section == section && c.indexPath.row == row);
        static Vector2 Pos(Component c) => ((RectTransform)c.transform).anchoredPosition;
        /// <summary>
        /// Sorting the "name typeSection" strings makes the check independent of child order.
        /// </summary>
        static string[] Adornments(TableView table) =>
            table.GetComponentsInChildren<TableViewAdornment>().Select(a => $"{a.name} {a.type}{a.section}").OrderBy(s => s).ToArray();

        [Fact]
        public void LaysOutSectionsShowsOnlyVisibleRowsAndReusesCellsAsItScrolls()
        {
            var src = new Source();
            var table = MakeTable(src);
            var content = table.GetComponent<ScrollRect>().content;
            table.reloadData(TableView.ReloadData.TAG_DEFAULT);
            Assert.Equal(2 * 522f, content.sizeDelta.y);
            // Section 0 has its header at 0-50, then 5, then rows at 55-155, 165-265 and 275-375,
            // so rows 0-2 meet the viewport: 9 cells.
            Assert.Equal(9, Shown(table).Length); // rows 0-2 of section 0 in [0, 300)
            Assert.Equal(new[] { "TVHead(Clone) Header0" }, Adornments(table));
            // (150, -25) is the centre of the 300-wide, 50-high header band.
            Assert.Equal(new Vector2(150, -25), Pos(table.GetComponentInChildren<TableViewAdornment>()));

            // Row 2 is at 275-375 and row 3 at 385-485, footer 0 at 492-522, header 1 at 522-572,
            // and section 1's row 0 at 577-677: 3+1+3 = 7 cells.
            content.anchoredPosition = new Vector2(0, 300); // [300, 600): rows 2-3, footer 0, header 1, row 0 of section 1
            Host.Frame(0.1f);
            Assert.Equal(7, Shown(table).Length);
            // The 6 views freed from rows 0-1 cover the 4 newly needed, so no cell is created: 7
            // shown plus 2 pooled.
            Assert.Equal(9, content.GetComponentsInChildren<TableViewCell>(true).Length);
            Assert.Equal(9, src.cellInits);
            // Cell 9 sits alone in row 3 (385-485), so its centre is at x 150 and y -435.
            Assert.Equal(new Vector2(150, -435), Pos(Cell(table, 0, 9))); // centred
            Assert.Equal(new[] { "TVFoot(Clone) Footer0", "TVHead(Clone) Header1" }, Adornments(table));
            Assert.Equal(1, src.headerInits); // header 0's view came back as header 1

            // 744 is 1044 minus the 300 viewport. It shows section 1's rows 1-3 (687-787, 797-897,
            // 907-1007): 3+3+1 cells.
            content.anchoredPosition = new Vector2(0, 744); // the end
            Host.Frame(0.1f);
            Assert.Equal(7, Shown(table).Length);
            // A lone right-aligned cell takes the last 100-wide column, 200-300, centred at 250.
            Assert.Equal(250, Pos(Cell(table, 1, 9)).x); // right-aligned
        }

        [Theory]
        [InlineData(TableViewDirection.Vertical)]
        [InlineData(TableViewDirection.Horizontal)]
        public void ScrollToIndexPathMiddleCentresTheRowInTheViewport(TableViewDirection direction)
        {
            var table = MakeTable(new Source(), direction);
            table.reloadData(TableView.ReloadData.TAG_DEFAULT);
            table.scrollToIndexPath(new IndexPath { section = 0, row = 9 }, TableViewScrollPosition.Middle);
            var content = table.GetComponent<ScrollRect>().content;
            // Row 3 (cell 9 alone, centred across) is 385-485 along the content; the viewport is 300.
            Assert.Equal(new Vector2(150, -150), content.anchoredPosition + Pos(Cell(table, 0, 9)));
            // Two 522 sections make 1044 along whichever axis scrolls.
            Assert.Equal(1044f, direction == TableViewDirection.Vertical ? content.sizeDelta.y : content.sizeDelta.x);
        }

        [Fact]
        public void ReloadWithAnEmptySectionShowsOnlyItsHeaderAndFooter()
        {
            var src = new Source();
            var table = MakeTable(src);
            table.reloadData(TableView.ReloadData.TAG_DEFAULT);
            src.counts[0] = 0;
            table.reloadData(TableView.ReloadData.COMPLETELY);
            // An empty section keeps header, both in-row gaps and footer: 50+5+7+30 = 92.
            Assert.Equal(92f + 522f, table.GetComponent<ScrollRect>().content.sizeDelta.y);
            Assert.Equal(new[] { "TVFoot(Clone) Footer0", "TVHead(Clone) Header0", "TVHead(Clone) Header1" }, Adornments(table));
            Assert.All(Shown(table), c => Assert.Equal(1, c.indexPath.section));
            // Header 1 is at 92-142 and its rows at 147-247 and 257-357, so two rows of three are
            // visible.
            Assert.Equal(6, Shown(table).Length); // rows 0-1 of section 1 in [92, 300)
            // The reload's tag reaches refreshCellAtIndexPath unchanged.
            Assert.Equal(TableView.ReloadData.COMPLETELY, src.lastTag);
        }
    }
}
