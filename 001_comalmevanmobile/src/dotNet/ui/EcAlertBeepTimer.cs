using System;
using com.almevan.mobile.ui;

#if __UNIFIED__
using Foundation;
#else
using Foundation;
#endif

using System.Runtime.CompilerServices;
using System.Threading;

namespace com.almevan.mobile.dotNet.ui
{
	/// <summary>
	/// The timer states under the name the beep callback uses.
	/// </summary>
	public class Buzzers
	{
		public const int STATUS_STARTED = EcAlertBeepTimer.STATUS_STARTED;
		public const int STATUS_RUNNING = EcAlertBeepTimer.STATUS_RUNNING;
	}

	public class EcAlertBeepTimer : IDisposable
	{
		public const int STATUS_NOT_STARTED = 0;
		public const int STATUS_STARTED = 1;
		public const int STATUS_RUNNING = 2;
		public const int STATUS_FINISHED = 3;
		public const int PERIOD = 5;

		private int status;
		private IApplication app;
		private Timer beepTimer;
		private string soundFile;
		private int fallback;
		private int timeout;
		private int iteration;

		public EcAlertBeepTimer(IApplication _app, string _soundKey, int _fallback, int _timeout)
		{
			this.app = _app;
			this.status = STATUS_NOT_STARTED;
			this.beepTimer = null;
			this.soundFile = _app.getSettingAsString(_soundKey);
			this.fallback = _fallback;
			this.timeout = _timeout;
			this.iteration = 0;
		}

		public void start()
		{
			if (this.status != STATUS_NOT_STARTED)
				return;

			beepTimer = new Timer(beepTimerTick, null, 0, PERIOD * 1000);

			this.status = STATUS_STARTED;
		}

		public void stop()
		{
			if (this.status != STATUS_STARTED && this.status != STATUS_RUNNING)
				return;

			beepTimer.Dispose();
			beepTimer = null;

			this.status = STATUS_FINISHED;
		}

		public void Dispose()
		{
			if (beepTimer != null)
			{
				beepTimer.Dispose();
				beepTimer = null;
			}
		}

		private void beepTimerTick(object state)
		{
			if (this.status == Buzzers.STATUS_STARTED)
				this.status = Buzzers.STATUS_RUNNING;

			bool bFallback;
			if (iteration++ == timeout)
			{
				this.stop();
				bFallback = true;
			}
			else {
				bFallback = false;
			}

			app.playSound(soundFile, bFallback ? fallback : 0);
		}
	}
}
