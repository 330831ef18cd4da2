// Stand-in for the dispenser device: delivers alarm and reset signals for an alarm address (type, program, sub index).
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Garretor.Devices
{
    public class DispenserDeviceSimulator
    {
        public event Action<byte, int, int> AlarmRaised;

        public event Action<byte, int, int> AlarmReset;

        public Task Start(TextReader input)
        {
            return Task.Factory.StartNew(() => Run(input), TaskCreationOptions.LongRunning);
        }

        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }
                string command = parts[0].ToLowerInvariant();
                if (parts.Length == 4 && (command == "alarm" || command == "reset")
                    && byte.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out byte type)
                    && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int program)
                    && int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out int sub))
                {
                    if (command == "alarm")
                    {
                        AlarmRaised?.Invoke(type, program, sub);
                    }
                    else
                    {
                        AlarmReset?.Invoke(type, program, sub);
                    }
                }
                else
                {
                    Console.Error.WriteLine("usage: alarm <type> <program> <sub> | reset <type> <program> <sub>");
                }
            }
        }
    }
}
