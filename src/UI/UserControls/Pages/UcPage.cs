using Garretor.Dispenser.Entities.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Pages
{
    public class UcPage : UserControl
    {
        private readonly Func<Task> _loadData;

        public UcPage(Func<Task> loadData)
        {
            _loadData = loadData;
        }

        public PageModel PageModel { get; } = new PageModel();

        public Task SetButtonEnable()
        {
            return Task.CompletedTask;
        }
    }
}
