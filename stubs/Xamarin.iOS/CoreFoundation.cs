// Stand-in for Xamarin.iOS CoreFoundation: the dispatch queues the project calls.
using System;
using System.Threading;

namespace CoreFoundation
{
    public partial class DispatchQueue : Foundation.NSObject
    {
        public static readonly DispatchQueue MainQueue = new DispatchQueue(true);
        private readonly bool bMain;

        private DispatchQueue(bool main) { bMain = main; }

        public DispatchQueue(string label) { }

        public static DispatchQueue GetGlobalQueue(DispatchQueuePriority priority) { return new DispatchQueue(false); }

        public void DispatchAsync(Action action)
        {
            if (bMain)
                UIKit.UIApplication.Host.post(action);
            else
                ThreadPool.QueueUserWorkItem(_ => action());
        }

        public void DispatchSync(Action action)
        {
            if (bMain)
                UIKit.UIApplication.Host.run(action);
            else
                action();
        }
    }

    public enum DispatchQueuePriority { High = 2, Default = 0, Low = -2, Background = -32768 }
}
