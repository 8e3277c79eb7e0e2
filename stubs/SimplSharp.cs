// Stand-in of the host runtime's threading classes, on .NET's own wait handles.
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CEvent
    {
        readonly EventWaitHandle handle = new AutoResetEvent(false);

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        readonly Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }
        public void ReleaseMutex() { mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return mutex.WaitOne(); }
    }

    /// <summary>
    /// Lacks the runtime's Enter and Leave.
    /// </summary>
    public class CCriticalSection { }
}
