/*
 * A paging bar made of four buttons and an info label, laid out left to right in a flow panel that
 * fills the control. Each click writes the target page number into the shared PageModel and then
 * awaits the loading callback passed to the constructor. Nothing here refreshes the buttons after
 * a load, so SetButtonEnable has to be called again once the page count and total are known.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Entities.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Pages
{
    /// <summary>
    /// 分页条：首页、上一页、下一页、末页，翻页后调用加载回调
    /// </summary>
    public class UcPage : UserControl
    {
        private readonly Func<Task> _loadData;
        private readonly Button BtnFirst = new Button { Name = "BtnFirst", AutoSize = true };
        private readonly Button BtnPrevious = new Button { Name = "BtnPrevious", AutoSize = true };
        private readonly Button BtnNext = new Button { Name = "BtnNext", AutoSize = true };
        private readonly Button BtnLast = new Button { Name = "BtnLast", AutoSize = true };
        private readonly Label LblInfo = new Label { Name = "LblInfo", AutoSize = true, Anchor = AnchorStyles.Left };

        public UcPage(Func<Task> loadData)
        {
            _loadData = loadData;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { BtnFirst, BtnPrevious, BtnNext, BtnLast, LblInfo });
            Controls.Add(panel);
            BtnFirst.Click += async (s, e) => await GoTo(1);
            BtnPrevious.Click += async (s, e) => await GoTo(PageModel.PageIndex - 1);
            BtnNext.Click += async (s, e) => await GoTo(PageModel.PageIndex + 1);
            BtnLast.Click += async (s, e) => await GoTo(PageModel.PageCount);
            // Button captions are set only in SetButtonEnable, so this first call gives the
            // buttons their text and initial states.
            SetButtonEnable();
        }

        public PageModel PageModel { get; } = new PageModel();

        /// <summary>
        /// The index is not clamped here; instead, the buttons are disabled at either end.
        /// </summary>
        private async Task GoTo(int pageIndex)
        {
            PageModel.PageIndex = pageIndex;
            await _loadData();
        }

        /// <summary>
        /// 刷新按钮可用状态和页码文字，可在任意线程调用
        /// </summary>
        public Task SetButtonEnable()
        {
            if (InvokeRequired)
            {
                // Invoke runs this method on the UI thread and blocks until it returns; the result
                // is the completed task it gives back.
                return (Task)Invoke(new Func<Task>(SetButtonEnable));
            }
            BtnFirst.Text = AlarmResources.StrPage_First;
            BtnPrevious.Text = AlarmResources.StrPage_Previous;
            BtnNext.Text = AlarmResources.StrPage_Next;
            BtnLast.Text = AlarmResources.StrPage_Last;
            // Example: on page 1 of 3, First and Previous are disabled and Next and Last are
            // enabled.
            BtnFirst.Enabled = BtnPrevious.Enabled = PageModel.PageIndex > 1;
            BtnNext.Enabled = BtnLast.Enabled = PageModel.PageIndex < PageModel.PageCount;
            LblInfo.Text = string.Format(AlarmResources.StrPage_Info, PageModel.PageIndex, PageModel.PageCount, PageModel.DataTotalCount);
            return Task.CompletedTask;
        }
    }
}
