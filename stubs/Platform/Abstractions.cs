// Stand-in for the maker's platform library Braroro.Elvovia.TC.Libs.Abstractions, which is not to
// be had here: the clock, logger, config attribute, timers and hosted-service base the adapter calls.
// Timers hand on to System.Threading.Timer, the hosted service to Microsoft.Extensions.Hosting.
using System;
using System.Threading;
using Microsoft.Extensions.Hosting;

namespace Braroro.Elvovia.TC.Libs.Abstractions
{
    public static class Clock
    {
        public static DateTime Now => DateTime.Now;
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }

    public static class UidGenerator
    {
        public static string New => Guid.NewGuid().ToString();
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>Rounds down to the start of the period of the given seconds.</summary>
        public static DateTime RoundToPeriod(this DateTime dateTime, int seconds)
        {
            long period = TimeSpan.FromSeconds(seconds).Ticks;
            return new DateTime(dateTime.Ticks - dateTime.Ticks % period, dateTime.Kind);
        }
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.Logging
{
    /// <summary>Writes one line a message to standard output.</summary>
    public static class Logger
    {
        private static readonly object Gate = new object();

        public static void Debug(string message, string source = null) => Write("DEBUG", message, source);

        public static void Info(string message, string source = null) => Write("INFO", message, source);

        public static void Warn(string message, string source = null) => Write("WARN", message, source);

        public static void Error(string message, string source = null) => Write("ERROR", message, source);

        public static void Error(string message, Exception exception) => Write("ERROR", $"{message} {exception}", null);

        public static void Log(Exception exception, string method = null, string class_ = null) => Write("ERROR", exception.ToString(), $"{class_}.{method}");

        private static void Write(string level, string message, string source)
        {
            lock (Gate)
            {
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {(source == null ? string.Empty : "[" + source + "] ")}{message}");
            }
        }
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.Config
{
    /// <summary>Names the section of the settings a config class is bound from.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigSectionAttribute : Attribute
    {
        public ConfigSectionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.Util
{
    /// <summary>When a task's main timer first fires and how often after that, in milliseconds.</summary>
    public class TimerOptions
    {
        public int DueTime { get; set; }

        public int Interval { get; set; }
    }

    public interface ITimer : IDisposable
    {
        void Start();

        void Stop();
    }

    /// <summary>Makes the timers of one service; disposing it disposes them, once their running callbacks end.</summary>
    public class TimerFactory : IDisposable
    {
        private readonly System.Collections.Generic.List<ITimer> timers = new System.Collections.Generic.List<ITimer>();

        /// <summary>A timer that calls back every interval milliseconds once started.</summary>
        public ITimer CreateInstance(Action<object> callback, int interval, string name)
        {
            var timer = new IntervalTimer(callback, interval, name);
            lock (timers)
            {
                timers.Add(timer);
            }
            return timer;
        }

        public void Dispose()
        {
            lock (timers)
            {
                timers.ForEach(t => t.Dispose());
                timers.Clear();
            }
        }

        /// <summary>Disposes a timer and waits for a callback it is running, so none outlives its service.</summary>
        internal static void DisposeAndWait(Timer timer)
        {
            using var done = new ManualResetEvent(false);
            if (timer != null && timer.Dispose(done))
            {
                done.WaitOne();
            }
        }

        private sealed class IntervalTimer : ITimer
        {
            private readonly Timer timer;
            private readonly int interval;

            public IntervalTimer(Action<object> callback, int interval, string name)
            {
                this.interval = interval;
                timer = new Timer(state => callback(state), name, Timeout.Infinite, Timeout.Infinite);
            }

            public void Start() => timer.Change(interval, interval);

            public void Stop() => timer.Change(Timeout.Infinite, Timeout.Infinite);

            public void Dispose() => DisposeAndWait(timer);
        }
    }
}

namespace Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting
{
    using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;

    /// <summary>A hosted service with a main timer that calls OnTimerElapsed.</summary>
    public abstract class HostedServiceBase : BackgroundService
    {
        private Timer mainTimer;

        protected TimerFactory TimerFactory { get; } = new TimerFactory();

        protected virtual void OnTimerElapsed(object state)
        {
        }

        public override System.Threading.Tasks.Task StartAsync(CancellationToken cancellationToken)
        {
            Logger.Info($"{GetType().Name} starting.");
            return base.StartAsync(cancellationToken);
        }

        protected void StartTimer(TimerOptions options)
        {
            mainTimer = new Timer(OnTimerElapsed, null, options.DueTime, options.Interval);
        }

        public override void Dispose()
        {
            Dispose(true);
            base.Dispose();
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                TimerFactory.DisposeAndWait(mainTimer);
                TimerFactory.Dispose();
            }
        }
    }
}
