/*
 * Process-wide registry where Program stores managers by name and forms fetch them, alongside the
 * main form.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;

namespace Garretor.Dispenser
{
    /// <summary>
    /// 全局管理器：按名称注册和获取各个管理器
    /// </summary>
    public class GlobalManager
    {
        public static GlobalManager Instance { get; } = new GlobalManager();

        private readonly ConcurrentDictionary<string, object> _managers = new ConcurrentDictionary<string, object>();

        public Form MainForm { get; set; }

        public void Register(string name, object manager)
        {
            // Registering a name again replaces the earlier manager.
            _managers[name] = manager;
        }

        public T GetManager<T>(string name) where T : class
        {
            // Null when the name is unknown or the stored object is not a T.
            return _managers.TryGetValue(name, out var manager) ? manager as T : null;
        }
    }
}
