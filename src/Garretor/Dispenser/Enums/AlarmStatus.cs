/*
 * Lifecycle state of an alarm log row.
 */
namespace Garretor.Dispenser.Enums
{
    public enum AlarmStatus : int
    {
        Alarm = 0,
        Reset = 1
    }
}
