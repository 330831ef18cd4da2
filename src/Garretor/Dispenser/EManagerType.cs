/*
 * Names under which managers are registered in and fetched from GlobalManager.
 */
namespace Garretor.Dispenser
{
    public enum EManagerType
    {
        AlarmManager,
        DictionaryManager
    }
}
