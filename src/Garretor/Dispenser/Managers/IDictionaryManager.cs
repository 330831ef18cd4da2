/*
 * Dictionary contract registered in GlobalManager under the DictionaryManager name; rows are
 * grouped by their Type string.
 */
using Garretor.Dispenser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers
{
    public interface IDictionaryManager
    {
        Task<List<DictionaryEntity>> Get(string type);
        Task<bool> Add(List<DictionaryEntity> list);
        Task<bool> Update(List<DictionaryEntity> list);
        Task Clear(string type);
        Task DeleteAsync(long id);
    }
}
