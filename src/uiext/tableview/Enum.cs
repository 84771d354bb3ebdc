using System;
using UnityEngine;
using XLua;

namespace uiext.tableview
{
    /// <summary>
    /// Explicit byte values are what Lua code sees and compares, so keep them stable when adding
    /// members.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public enum TableViewDirection:byte
    {
        Vertical = 0,
        Horizontal = 1,
    }

    [LuaCallCSharp(GenFlag.No)]
    public enum TableViewAdornmentType : byte
    {
        Header = 0,
        Footer = 1,
    }


    /// <summary>
    /// Decides how a row with fewer cells than the row allows is placed horizontally.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public enum TableViewGridLayoutType : byte
    {
        LeftAlign = 0,
        Center = 1,
        RightAlign = 2,
    }

    /// <summary>
    /// No explicit values are given, so these are 0, 1 and 2 in declared order; reordering them
    /// changes what Lua receives.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public enum TableViewScrollPosition : byte
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// Internal and not exposed to Lua. Header and Footer are distinct from the per-section
    /// SectionHeader and SectionFooter.
    /// </summary>
    enum DisplayRangeType : byte
    {
        Cell = 0,
        SectionHeader = 1,
        SectionFooter = 2,
        Header = 3,
        Footer = 4
    }

    /// <summary>
    /// Implemented on the Lua side and called from C#. The reuse identifier depends only on the
    /// section, so every cell in a section shares one identifier. Counts are uint, so they cannot
    /// be negative, and a zero count leaves the section empty. initCellAtIndexPath handles a newly
    /// created cell, while refreshCellAtIndexPath fills a cell for an index path; reloadTag
    /// separates a default refresh from a complete one.
    /// </summary>
    [CSharpCallLua]
    public interface TableViewDataSource
    {
        /// <summary>
        /// 每行复用标识
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        string identifierForCellAtSection(TableView tableView, uint section);

        /// <summary>
        /// 分区行个数
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        uint cellCountAtSection(TableView tableView, uint section);

        /// <summary>
        /// 行单元创建
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="cell">Cell.</param>
        /// <param name="indexPath">Index path.</param>
        void initCellAtIndexPath(TableView tableView, TableViewCell cell, IndexPath indexPath);

        /// <summary>
        /// 行单元刷新
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="cell">Cell.</param>
        /// <param name="indexPath">Index path.</param>
		/// <param name="reloadTag"> ReloadData.TAG_DEFAULT，ReloadData.COMPLETELY全部刷新 </param>
        void refreshCellAtIndexPath(TableView tableView, TableViewCell cell, IndexPath indexPath, int reloadTag);

    }

    /// <summary>
    /// Grid layout per section: cells per row, leading and trailing insets, and alignment. All are
    /// asked per section, so sections may differ.
    /// </summary>
    [CSharpCallLua]
    public interface TableViewGridLayout
    {
        /// <summary>
        /// 每行个数
        /// </summary>
        /// <returns>The in row at section.</returns>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        uint cellCountInRowAtSection(TableView tableView, uint section);

        /// <summary>
        /// 行头间隔
        /// </summary>
        /// <returns>The in row header interval at section.</returns>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        float inRowHeaderIntervalAtSection(TableView tableView, uint section);

        /// <summary>
        /// 行尾间隔
        /// </summary>
        /// <returns>The in row footer interval at section.</returns>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        float inRowFooterIntervalAtSection(TableView tableView, uint section);

        /// <summary>
        /// 单元对其方式
        /// </summary>
        /// <returns>The layout type at section.</returns>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        TableViewGridLayoutType gridLayoutTypeAtSection(TableView tableView, uint section);

    }

    /// <summary>
    /// Vertical metrics per section, all called from C#. A row interval of 0 means no spacing
    /// between rows.
    /// </summary>
    [CSharpCallLua]
    public interface TableViewSectionLayout
    {
        /// <summary>
        /// (段 区)
        /// </summary>
        /// <returns>The number of sections.</returns>
        /// <param name="tableView">Table view.</param>
        uint sectionCount(TableView tableView);

        /// <summary>
        /// 行的高度
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        float rowHeightAtSection(TableView tableView, uint section);

        /// <summary>
        /// 行与行间距 0 无间距(默认)
        /// </summary>
        /// <param name="tableView">Table view.</param>
        float rowIntervalAtSection(TableView tableView, uint section);

        /// <summary>
        /// 段头高度
        /// </summary>
        /// <returns>The header height at section.</returns>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        float headerHeightAtSection(TableView tableView, uint section);

        /// <summary>
        /// 段尾高度
        /// </summary>
        float footerHeightAtSection(TableView tableView, uint section);
    }

    /// <summary>
    /// Headers follow the same create-then-refresh pattern as cells, with one reuse identifier per
    /// section.
    /// </summary>
    [CSharpCallLua]
    public interface TableViewHeaderLayout
    {
        /// <summary>
        /// 每个单头复用标记
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        string identifierForHeaderAtSection(TableView tableView, uint section);

        /// <summary>
        /// 表头创建
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="header">Header.</param>
        /// <param name="section">Section.</param>
        void initHeaderAtSection(TableView tableView, TableViewAdornment header, uint section);

        /// <summary>
        /// 表头单元刷新
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="header">Header.</param>
        /// <param name="section">Section.</param>
		/// <param name="reloadTag"> ReloadData.TAG_DEFAULT，ReloadData.COMPLETELY全部刷新 </param>
        void refreshHeaderAtSection(TableView tableView, TableViewAdornment header, uint section,int reloadTag);
    }

    /// <summary>
    /// Mirrors the header layout for footers, including the reloadTag meaning.
    /// </summary>
    [CSharpCallLua]
    public interface TableViewFooterLayout
    {
        /// <summary>
        /// 每个单尾复用标记
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="section">Section.</param>
        string identifierForFooterAtSection(TableView tableView, uint section);

        /// <summary>
        /// 表尾创建
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="header">Footer.</param>
        /// <param name="section">Section.</param>
        void initFooterAtSection(TableView tableView, TableViewAdornment header, uint section);

        /// <summary>
        /// 表尾单元刷新
        /// </summary>
        /// <param name="tableView">Table view.</param>
        /// <param name="header">Footer.</param>
        /// <param name="section">Section.</param>
		/// <param name="reloadTag"> ReloadData.TAG_DEFAULT，ReloadData.COMPLETELY全部刷新 </param>
        void refreshFooterAtSection(TableView tableView, TableViewAdornment header, uint section, int reloadTag);
    }
}
