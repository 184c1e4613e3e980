// Stand-in for Log4Net.Async's AsyncForwardingAppender (the package is not served by NuGet):
// a log4net ForwardingAppender whose callers only queue the event; one background worker hands
// the events on to the attached appenders in order, and closing waits for the queue to drain.
using System.Collections.Concurrent;
using System.Threading;
using log4net.Appender;
using log4net.Core;

namespace Log4Net.Async
{
	public class AsyncForwardingAppender : ForwardingAppender
	{
		private readonly BlockingCollection<LoggingEvent> _queue = new BlockingCollection<LoggingEvent>();
		private Thread _worker;

		public override void ActivateOptions()
		{
			base.ActivateOptions();
			_worker = new Thread(() =>
			{
				foreach (LoggingEvent loggingEvent in _queue.GetConsumingEnumerable())
				{
					base.Append(loggingEvent);
				}
			}) { IsBackground = true, Name = "async " + Name };
			_worker.Start();
		}

		protected override void Append(LoggingEvent loggingEvent)
		{
			// The event's thread and context values are taken now, not when the worker writes it.
			loggingEvent.Fix = FixFlags.Partial;
			_queue.Add(loggingEvent);
		}

		protected override void Append(LoggingEvent[] loggingEvents)
		{
			foreach (LoggingEvent loggingEvent in loggingEvents)
			{
				Append(loggingEvent);
			}
		}

		protected override void OnClose()
		{
			_queue.CompleteAdding();
			if (_worker != null)
			{
				_worker.Join();
			}
			base.OnClose();
		}
	}
}
