using UnityEngine;

namespace CalviNor
{
	public enum QueueStatus
	{
		Waiting,
		Executing,
		Completed
	}

	/// <summary>
	/// An object that waits its turn in QueueSystem. QueueStart runs when its turn comes, and the
	/// next object's turn comes once its status is set to Completed.
	/// </summary>
	public abstract class QueueObject : MonoBehaviour {

		private QueueStatus queueStatus;

		protected QueueStatus status
		{
			get { return queueStatus; }
			set
			{
				queueStatus = value;
				if (value == QueueStatus.Completed)
				{
					QueueSystem.OnCompleted(this);
				}
			}
		}

		public abstract void QueueStart();

		public abstract void QueueCompleted();
	}
}
