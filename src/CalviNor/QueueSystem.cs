using System.Collections.Generic;

namespace CalviNor
{
	/// <summary>
	/// Runs queued objects one at a time, in the order they were added. A destroyed object gives up
	/// its turn.
	/// </summary>
	public static class QueueSystem {

		private static readonly Queue<QueueObject> queue = new Queue<QueueObject>();
		private static QueueObject current;

		public static void AddQueueWithExecution(QueueObject queueObject)
		{
			queue.Enqueue(queueObject);
			if (current == null)
			{
				ExecuteNext();
			}
		}

		/// <summary>
		/// True while the object waits for its turn.
		/// </summary>
		public static bool IsWaiting(QueueObject queueObject)
		{
			return queue.Contains(queueObject);
		}

		/// <summary>
		/// Drops every waiting object; the current one keeps its turn.
		/// </summary>
		public static void Clear()
		{
			queue.Clear();
		}

		internal static void OnCompleted(QueueObject queueObject)
		{
			if (queueObject == current)
			{
				current = null;
				ExecuteNext();
			}
		}

		private static void ExecuteNext()
		{
			while (current == null && queue.Count > 0)
			{
				current = queue.Dequeue();
				if (current != null)
				{
					current.QueueStart();
				}
			}
		}
	}
}
