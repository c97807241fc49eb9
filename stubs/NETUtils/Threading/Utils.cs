// Stand-in for the host maker's NETUtils library: delayed calls (own code written from the module's calls).
using System;
using System.Collections.Generic;
using System.Threading;

namespace NETUtils.Threading
{
    public static class Utils
    {
        /// <summary>Runs a on a pool thread after ms milliseconds.</summary>
        public static void SetTimeout(Action a, int ms) => schedule(a, ms, null);

        /// <summary>Runs a after ms milliseconds on the calling (UI) thread's message loop; without one (runAnyway) on a pool thread.</summary>
        public static void SetTimeout_OnUIThread(Action a, int ms, bool runAnyway) => schedule(a, ms, SynchronizationContext.Current, runAnyway);

        static readonly Dictionary<object, Timer> pending = new Dictionary<object, Timer>();
        /// <summary>Runs a after ms milliseconds unless another call with the same key comes first (only the last one runs).</summary>
        public static void DelayedSingleCall(object key, Action a, int ms, bool onUIThread)
        {
            var ctx = onUIThread ? SynchronizationContext.Current : null;
            lock (pending)
            {
                if (pending.TryGetValue(key, out var old)) { old.Dispose(); lock (live) live.Remove(old); }
                pending[key] = schedule(() => { lock (pending) pending.Remove(key); a(); }, ms, ctx);
            }
        }

        static readonly HashSet<Timer> live = new HashSet<Timer>();   // keeps pending timers from being collected
        static Timer schedule(Action a, int ms, SynchronizationContext ctx, bool runAnyway = true)
        {
            Timer t = null;
            void run() { try { a(); } catch (Exception e) { Console.Error.WriteLine("SetTimeout: " + e); } }
            t = new Timer(_ =>
            {
                lock (live) live.Remove(t);
                if (ctx != null) ctx.Post(__ => run(), null);
                else if (runAnyway) run();
            }, null, Timeout.Infinite, Timeout.Infinite);
            lock (live) live.Add(t);
            t.Change(Math.Max(0, ms), Timeout.Infinite);
            return t;
        }
    }
}
