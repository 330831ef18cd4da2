// Stand-in for the maker's logging library: a logger factory writing to standard error.
using System;
using Microsoft.Extensions.Logging;

namespace Garretor.Logging
{
    public class LoggerFactory : ILoggerFactory
    {
        public static LoggerFactory Instance { get; } = new LoggerFactory();

        public ILogger CreateLogger(string categoryName)
        {
            return new ConsoleLogger(categoryName);
        }

        /// <summary>
        /// This stub ignores the provider, unlike the ILoggerFactory contract, under which
        /// AddProvider adds it to the factory's providers; loggers made here write only to standard
        /// error.
        /// </summary>
        public void AddProvider(ILoggerProvider provider)
        {
        }

        public void Dispose()
        {
        }

        private sealed class ConsoleLogger : ILogger
        {
            private static readonly object Sync = new object();
            private readonly string _category;

            public ConsoleLogger(string category)
            {
                _category = category;
            }

            public IDisposable BeginScope<TState>(TState state)
            {
                return null;
            }

            public bool IsEnabled(LogLevel logLevel)
            {
                return logLevel != LogLevel.None;
            }

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                {
                    return;
                }
                string message = formatter != null ? formatter(state, exception) : state?.ToString();
                lock (Sync)
                {
                    Console.Error.WriteLine("[{0:yyyy-MM-dd HH:mm:ss.fff}] [{1}] {2}: {3}", DateTime.Now, logLevel, _category, message);
                    if (exception != null)
                    {
                        Console.Error.WriteLine(exception);
                    }
                }
            }
        }
    }
}
