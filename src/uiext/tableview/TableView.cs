/*
 * Lays out and shows a scrolling table. reloadData asks the section layout, grid layout, data
 * source and the optional header and footer layouts about every section, stores each section's
 * sizes and start in _sections, and sizes the content to their sum. findRange walks _sections
 * against the scroll offset and viewport size to find the first and last header, cell or footer in
 * view. show expands that pair into the full item list with itemsBetween, pools the views that
 * left it, takes views for new items from the pools or templates, and places and refreshes them.
 * Update repeats this each frame once sections exist; scrollToIndexPath reads _sections directly,
 * so reloadData has to run before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Item = (uiext.tableview.DisplayRangeType type, int section, int row);

namespace uiext.tableview {
    /// <summary>
    /// Lays the sections its layouts describe out in the content of the ScrollRect on its object and
    /// keeps cells and adornments only on what the viewport shows, reusing the ones that scroll out by
    /// identifier. Sections run down the content from its top (Vertical) or along it from its left
    /// (Horizontal); "Y" and "height" below are taken along that scroll axis.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public class TableView : MonoBehaviour {
        /// <summary>
        /// The reload tags handed on to the refresh calls of the data source and adornment layouts.
        /// </summary>
        public static class ReloadData {
            public const int TAG_DEFAULT = 0;
            public const int COMPLETELY = 1;
        }

        public TableViewDirection direction = TableViewDirection.Vertical;
        public List<TableViewCell> cellTemplates = new List<TableViewCell>(); // found by their identifier
        /// <summary>
        /// Header and footer templates, looked up by identifier in take when no pooled view of that
        /// identifier is free.
        /// </summary>
        public RegisteredAdornmentDictionary registeredAdornments = new RegisteredAdornmentDictionary();

        public TableViewDataSource dataSource;
        public TableViewSectionLayout sectionLayout;
        public TableViewGridLayout gridLayout;
        public TableViewHeaderLayout headerLayout;
        public TableViewFooterLayout footerLayout;

        /// <summary>
        /// Filled lazily by the scrollRect getter.
        /// </summary>
        ScrollRect _scrollRect;
        /// <summary>
        /// One entry per section in layout order, each with its startY; rebuilt from scratch by
        /// every reloadData.
        /// </summary>
        readonly List<SectionSizeInfo> _sections = new List<SectionSizeInfo>();
        /// <summary>
        /// Sum of all section heights, used by scrollToIndexPath to keep the offset inside the
        /// content.
        /// </summary>
        float _totalHeight;
        /// <summary>
        /// The range last handed to show; showVisible compares the current range against these two
        /// to skip work when nothing changed.
        /// </summary>
        DisplayRangeInfo _first = DisplayRangeInfo.BLANK();
        DisplayRangeInfo _last = DisplayRangeInfo.BLANK();
        /// <summary>
        /// The view now on screen for each item; headers and footers use row -1 and cells use their
        /// index in the section.
        /// </summary>
        readonly Dictionary<Item, MonoBehaviour> _shown = new Dictionary<Item, MonoBehaviour>();
        /// <summary>
        /// Inactive views waiting for reuse, split by cell or adornment and by identifier, so a
        /// cell and an adornment that share an identifier never swap pools.
        /// </summary>
        readonly Dictionary<(bool cell, string identifier), Stack<MonoBehaviour>> _pool = new Dictionary<(bool, string), Stack<MonoBehaviour>>();

        bool vertical {
            get { return direction == TableViewDirection.Vertical; }
        }

        ScrollRect scrollRect {
            get {
                // Unity's bool test on the component is false for a destroyed one as well, so a
                // destroyed ScrollRect is looked up again.
                if (!_scrollRect) _scrollRect = GetComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        RectTransform content {
            get { return scrollRect.content; }
        }

        // How far the content has scrolled from its start.
        float scrollOffset {
            // Content moves up as a vertical list scrolls and left as a horizontal one scrolls, so
            // x is negated; an anchored x of -120 gives an offset of 120.
            get { return vertical ? content.anchoredPosition.y : -content.anchoredPosition.x; }
            set {
                var p = content.anchoredPosition;
                content.anchoredPosition = vertical ? new Vector2(p.x, value) : new Vector2(-value, p.y);
            }
        }

        float viewSize {
            get {
                // Without a viewport the ScrollRect's own rect is taken as the visible area.
                var view = scrollRect.viewport ? scrollRect.viewport : (RectTransform)scrollRect.transform;
                return vertical ? view.rect.height : view.rect.width;
            }
        }

        /// <summary>
        /// Asks the layouts and data source for every section again, sizes the content to the sum and
        /// refreshes every shown cell and adornment with reloadTag.
        /// </summary>
        public void reloadData(int reloadTag) {
            _sections.Clear();
            float y = 0;
            uint count = sectionLayout.sectionCount(this);
            for (uint s = 0; s < count; s++) {
                var info = new SectionSizeInfo();
                info.headerHeight = sectionLayout.headerHeightAtSection(this, s);
                info.footerHeight = sectionLayout.footerHeightAtSection(this, s);
                info.rowHeight = sectionLayout.rowHeightAtSection(this, s);
                info.rowInterval = sectionLayout.rowIntervalAtSection(this, s);
                info.cellCount = dataSource.cellCountAtSection(this, s);
                info.cellIdentifier = dataSource.identifierForCellAtSection(this, s);
                // At least one cell per row, so the divisions here and in findRange and place
                // never divide by zero.
                info.rowCellCount = Math.Max(1u, gridLayout.cellCountInRowAtSection(this, s));
                // Unsigned ceiling division: 7 cells with 3 per row gives (7 + 2) / 3 = 3 rows.
                info.rowCount = (info.cellCount + info.rowCellCount - 1) / info.rowCellCount;
                info.rowHeaderInterval = gridLayout.inRowHeaderIntervalAtSection(this, s);
                info.rowFooterInterval = gridLayout.inRowFooterIntervalAtSection(this, s);
                info.gridLayoutType = gridLayout.gridLayoutTypeAtSection(this, s);
                info.headerIdentifier = headerLayout == null ? null : headerLayout.identifierForHeaderAtSection(this, s);
                info.footerIdentifier = footerLayout == null ? null : footerLayout.identifierForFooterAtSection(this, s);
                info.startY = y;
                // Intervals fall only between rows. Header 40, in-row intervals 10 and 10, 3 rows
                // of 100 with interval 5 and footer 30 give 40 + 10 + 300 + 10 + 10 + 30 = 400.
                info.totalHeight = info.headerHeight + info.rowHeaderInterval + info.rowCount * info.rowHeight
                    + (info.rowCount > 0 ? info.rowCount - 1 : 0) * info.rowInterval + info.rowFooterInterval + info.footerHeight;
                y += info.totalHeight;
                _sections.Add(info);
            }
            _totalHeight = y;
            var size = content.sizeDelta;
            // Only the size along the scroll axis changes; the cross size is left as it was.
            content.sizeDelta = vertical ? new Vector2(size.x, y) : new Vector2(y, size.y);
            DisplayRangeInfo first, last;
            findRange(out first, out last);
            // all is true so views that stay shown are also placed and refreshed with reloadTag,
            // not only newly taken ones.
            show(first, last, reloadTag, true);
        }

        /// <summary>
        /// Scrolls so that the row holding indexPath's cell sits at the top, middle or bottom of the
        /// viewport, as far as the content reaches.
        /// </summary>
        public void scrollToIndexPath(IndexPath indexPath, TableViewScrollPosition position) {
            var info = _sections[indexPath.section];
            // The cell index is turned into its grid row: cell 7 with 3 cells per row is in row 2.
            float y = rowY(info, indexPath.row / (int)info.rowCellCount);
            float view = viewSize;
            if (position == TableViewScrollPosition.Middle) {
                // With a 600 viewport and rows of 100, the offset moves back by 250 so the row
                // sits in the middle.
                y -= (view - info.rowHeight) / 2;
            } else if (position == TableViewScrollPosition.Bottom) {
                y -= view - info.rowHeight;
            }
            // When the content is shorter than the viewport the upper bound is 0, so the offset
            // ends at the start.
            scrollOffset = Mathf.Clamp(y, 0, Mathf.Max(0, _totalHeight - view));
            // Views are updated at once instead of waiting for the next Update.
            showVisible();
        }

        void Update() {
            // Before the first reloadData there is nothing to lay out.
            if (_sections.Count > 0) {
                showVisible();
            }
        }

        void showVisible() {
            DisplayRangeInfo first, last;
            findRange(out first, out last);
            // show runs only when either end of the range moved.
            if (!same(first, _first) || !same(last, _last)) {
                show(first, last, ReloadData.TAG_DEFAULT, false);
            }
        }

        static bool same(DisplayRangeInfo a, DisplayRangeInfo b) {
            return a.type == b.type && a.section == b.section && a.row == b.row;
        }

        static float rowY(SectionSizeInfo info, int row) {
            return info.startY + info.headerHeight + info.rowHeaderInterval + row * (info.rowHeight + info.rowInterval);
        }

        static bool hasHeader(SectionSizeInfo info) {
            // An adornment is shown only when its height is positive and an identifier is set;
            // otherwise its space stays empty.
            return info.headerHeight > 0 && !string.IsNullOrEmpty(info.headerIdentifier);
        }

        static bool hasFooter(SectionSizeInfo info) {
            return info.footerHeight > 0 && !string.IsNullOrEmpty(info.footerIdentifier);
        }

        // The first and last item (header, cell or footer) that lies in the viewport.
        void findRange(out DisplayRangeInfo first, out DisplayRangeInfo last) {
            float top = scrollOffset, bottom = top + viewSize;
            var f = DisplayRangeInfo.BLANK();
            var l = f;
            void mark(DisplayRangeType type, int section, int row) {
                DisplayRangeInfo info;
                info.type = type;
                info.section = section;
                info.row = row;
                // The first marked item becomes f, and each mark overwrites l, so l ends as the
                // last one.
                if (f.section < 0) f = info;
                l = info;
            }
            bool inView(float y, float height) {
                // The bounds are strict, so an item that only touches the viewport's edge is not
                // counted.
                return y < bottom && y + height > top;
            }
            // The walk stops at the first section that starts below the viewport's bottom.
            for (int s = 0; s < _sections.Count && _sections[s].startY < bottom; s++) {
                var info = _sections[s];
                if (hasHeader(info) && inView(info.startY, info.headerHeight)) mark(DisplayRangeType.SectionHeader, s, -1);
                float pitch = info.rowHeight + info.rowInterval;
                // Skips the rows wholly above the top: with top 950, row 0 at 50 and pitch 105,
                // (950 - 50) / 105 = 8.57 truncates to 8; sections below the top start at row 0.
                int r = pitch > 0 ? Math.Max(0, (int)((top - rowY(info, 0)) / pitch)) : 0;
                for (; r < info.rowCount && rowY(info, r) < bottom; r++) {
                    if (inView(rowY(info, r), info.rowHeight)) {
                        // Both the first and last cell of each visible row are marked, so the
                        // range always covers whole rows.
                        mark(DisplayRangeType.Cell, s, r * (int)info.rowCellCount);
                        // A short last row ends at the last cell: 7 cells, 3 per row, row 2 gives
                        // min(7, 9) - 1 = 6.
                        mark(DisplayRangeType.Cell, s, (int)Math.Min(info.cellCount, (r + 1) * info.rowCellCount) - 1);
                    }
                }
                if (hasFooter(info) && inView(info.startY + info.totalHeight - info.footerHeight, info.footerHeight)) mark(DisplayRangeType.SectionFooter, s, -1);
            }
            first = f;
            last = l;
        }

        // Every item from first to last in layout order.
        List<Item> itemsBetween(DisplayRangeInfo first, DisplayRangeInfo last) {
            var items = new List<Item>();
            for (int s = first.section; s >= 0 && s <= last.section; s++) {
                var info = _sections[s];
                // Later sections begin at their header; the first one only when the range starts
                // at its header.
                bool fromStart = s > first.section || first.type == DisplayRangeType.SectionHeader;
                bool toEnd = s < last.section || last.type == DisplayRangeType.SectionFooter;
                if (fromStart && hasHeader(info)) items.Add((DisplayRangeType.SectionHeader, s, -1));
                // A range starting at this section's footer yields cellCount here, and one ending
                // at its header yields -1 below, so no cells are added.
                int c0 = fromStart ? 0 : first.type == DisplayRangeType.Cell ? first.row : (int)info.cellCount;
                int c1 = toEnd ? (int)info.cellCount - 1 : last.type == DisplayRangeType.Cell ? last.row : -1;
                for (int c = c0; c <= c1; c++) items.Add((DisplayRangeType.Cell, s, c));
                if (toEnd && hasFooter(info)) items.Add((DisplayRangeType.SectionFooter, s, -1));
            }
            return items;
        }

        // Hands back to their pools the items that left [first, last] (or changed identifier), takes
        // the ones that came in, places and refreshes them; with all, every shown one as well.
        void show(DisplayRangeInfo first, DisplayRangeInfo last, int reloadTag, bool all) {
            _first = first;
            _last = last;
            var items = itemsBetween(first, last);
            var wanted = new HashSet<Item>(items);
            // The keys are copied because _shown is changed inside the loop.
            foreach (var item in new List<Item>(_shown.Keys)) {
                var view = _shown[item];
                // A view whose slot now wants another identifier, as after a reload, is recycled
                // too.
                if (!wanted.Contains(item) || identifierOf(view) != identifierAt(item)) {
                    _shown.Remove(item);
                    view.gameObject.SetActive(false);
                    // The view goes to the pool of its own identifier, not the one its slot now
                    // has.
                    poolOf(view is TableViewCell, identifierOf(view)).Push(view);
                }
            }
            foreach (var item in items) {
                MonoBehaviour view;
                // taken is true when the item had no view yet.
                bool taken = !_shown.TryGetValue(item, out view);
                if (taken) {
                    view = take(item);
                    _shown[item] = view;
                }
                // Views that stay shown keep their place unless all is set.
                if (taken || all) {
                    place(item, (RectTransform)view.transform);
                    refresh(item, view, reloadTag);
                }
            }
        }

        Stack<MonoBehaviour> poolOf(bool cell, string identifier) {
            Stack<MonoBehaviour> pool;
            if (!_pool.TryGetValue((cell, identifier), out pool)) {
                pool = new Stack<MonoBehaviour>();
                _pool[(cell, identifier)] = pool;
            }
            return pool;
        }

        static string identifierOf(MonoBehaviour view) {
            var cell = view as TableViewCell;
            return cell != null ? cell.identifier : ((TableViewAdornment)view).identifier;
        }

        string identifierAt(Item item) {
            // Shown items can point at sections a reload removed; those get null instead of an
            // index out of range.
            if (item.section >= _sections.Count) return null;
            var info = _sections[item.section];
            return item.type == DisplayRangeType.Cell ? info.cellIdentifier
                : item.type == DisplayRangeType.SectionHeader ? info.headerIdentifier : info.footerIdentifier;
        }

        // A pooled view of the item's identifier, or a new one from its template, inited.
        MonoBehaviour take(Item item) {
            string identifier = identifierAt(item);
            bool isCell = item.type == DisplayRangeType.Cell;
            var pool = poolOf(isCell, identifier);
            MonoBehaviour view;
            if (pool.Count > 0) {
                view = pool.Pop();
                // A pooled view is only rebound; the init calls run once, when a view is created.
                bind(item, view);
            } else if (isCell) {
                var cell = Instantiate(cellTemplates.Find(t => t.identifier == identifier), content);
                cell.identifier = identifier;
                bind(item, cell);
                // bind runs first, so the init call already gets the cell's index path.
                dataSource.initCellAtIndexPath(this, cell, cell.indexPath);
                view = cell;
            } else {
                TableViewAdornment template;
                registeredAdornments.TryGetValue(identifier, out template);
                var adornment = Instantiate(template, content);
                adornment.identifier = identifier;
                bind(item, adornment);
                if (adornment.type == TableViewAdornmentType.Header) {
                    headerLayout.initHeaderAtSection(this, adornment, adornment.section);
                } else {
                    footerLayout.initFooterAtSection(this, adornment, adornment.section);
                }
                view = adornment;
            }
            // Views in the pools were deactivated by show.
            view.gameObject.SetActive(true);
            return view;
        }

        static void bind(Item item, MonoBehaviour view) {
            var cell = view as TableViewCell;
            if (cell != null) {
                // row is the cell index within the section, not its grid row.
                cell.indexPath = new IndexPath { section = item.section, row = item.row };
            } else {
                var adornment = (TableViewAdornment)view;
                adornment.type = item.type == DisplayRangeType.SectionHeader ? TableViewAdornmentType.Header : TableViewAdornmentType.Footer;
                adornment.section = (uint)item.section;
            }
        }

        void refresh(Item item, MonoBehaviour view, int reloadTag) {
            var cell = view as TableViewCell;
            var adornment = view as TableViewAdornment;
            if (cell != null) {
                dataSource.refreshCellAtIndexPath(this, cell, cell.indexPath, reloadTag);
            } else if (adornment.type == TableViewAdornmentType.Header) {
                headerLayout.refreshHeaderAtSection(this, adornment, adornment.section, reloadTag);
            } else {
                footerLayout.refreshFooterAtSection(this, adornment, adornment.section, reloadTag);
            }
        }

        // Centres the view on its slot: a header or footer across the whole content, a cell in its
        // row's slot as the section's grid layout type places a short row.
        void place(Item item, RectTransform rt) {
            var info = _sections[item.section];
            // The content's size across the scroll axis, shared by the cells of a row.
            float across = vertical ? content.rect.width : content.rect.height;
            float along, cross = across / 2;
            if (item.type == DisplayRangeType.SectionHeader) {
                along = info.startY + info.headerHeight / 2;
            } else if (item.type == DisplayRangeType.SectionFooter) {
                along = info.startY + info.totalHeight - info.footerHeight / 2;
            } else {
                int perRow = (int)info.rowCellCount, r = item.row / perRow;
                // Cells in this row: 7 cells, 3 per row, row 2 gives min(3, 7 - 6) = 1.
                int inRow = Math.Min(perRow, (int)info.cellCount - r * perRow);
                // Shift in slots for a short row: Center with 1 of 3 cells gives 1, RightAlign
                // gives 2, and any other type gives 0.
                float shift = info.gridLayoutType == TableViewGridLayoutType.Center ? (perRow - inRow) / 2f
                    : info.gridLayoutType == TableViewGridLayoutType.RightAlign ? perRow - inRow : 0;
                along = rowY(info, r) + info.rowHeight / 2;
                // Across 300 with 3 slots, cell 6 in the centred row gets (0 + 1 + 0.5) * 100 =
                // 150, the middle.
                cross = (item.row % perRow + shift + 0.5f) * across / perRow;
            }
            // Anchoring at the content's top-left makes along and cross distances from there, so a
            // downward distance becomes a negative y.
            rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
            var centre = vertical ? new Vector2(cross, -along) : new Vector2(along, -cross);
            // Offsetting by the pivot puts the view's centre, not its pivot, on the slot: pivot x
            // 1 and width 100 add 50.
            rt.anchoredPosition = centre + new Vector2((rt.pivot.x - 0.5f) * rt.sizeDelta.x, (rt.pivot.y - 0.5f) * rt.sizeDelta.y);
        }
    }
}
