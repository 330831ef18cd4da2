/*
 * Paging state for list views, with the derived page count and first-row number.
 */
namespace Garretor.Dispenser.Entities.Pages
{
    /// <summary>
    /// 分页信息，PageIndex 从 1 开始
    /// </summary>
    public class PageModel
    {
        public int PageIndex { get; set; } = 1;
        public int PageSize { get; set; } = 20;
        public long DataTotalCount { get; set; }

        /// <summary>
        /// Ceiling division: 45 rows at size 20 give (45 + 19) / 20 = 3 pages; no rows still gives
        /// 1.
        /// </summary>
        public int PageCount => DataTotalCount <= 0 ? 1 : (int)((DataTotalCount + PageSize - 1) / PageSize);

        /// <summary>
        /// 当前页之前的行数加 1，即当前页第一行的行号
        /// </summary>
        public int PreviousCount => (PageIndex - 1) * PageSize + 1;
    }
}
