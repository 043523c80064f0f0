// Stand-in for the iOS AVFoundation APIs the app's data and device code calls (AVAudioPlayer,
// AVAudioSession): plain working behaviour, no real audio output in the text-mode host.
using System;
using System.IO;
using Foundation;

namespace AVFoundation
{
    public partial class AVAudioPlayer : NSObject
    {
        public NSUrl Url { get; private set; }

        /// <summary>
        /// Sets error when the file behind url does not exist, as the real player does.
        /// </summary>
        public AVAudioPlayer(NSUrl url, string fileTypeHint, out NSError error)
        {
            Url = url;
            error = url.Path != null && File.Exists(url.Path) ? null : new NSError();
        }

        /// <summary>
        /// Nothing is played in the text-mode host; it reports success when the file is there.
        /// </summary>
        public bool Play()
        {
            return Url.Path != null && File.Exists(Url.Path);
        }
    }

    public partial class AVAudioSession : NSObject
    {
        static readonly AVAudioSession sharedInstance = new AVAudioSession();

        public bool Active { get; private set; }

        public static AVAudioSession SharedInstance()
        {
            return sharedInstance;
        }

        public NSError SetActive(bool beActive)
        {
            Active = beActive;
            return null;
        }
    }
}
