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

        /// <summary>
        /// Blocks on a labelled queue may overlap here, while a labelled DispatchQueue runs them
        /// serially.
        /// </summary>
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
}
