/*
 * Base for popup show and close animations; the parameterless overloads pass a null callback.
 */
using UnityEngine;

namespace CalviNor
{
   public abstract class PopupAnimation : MonoBehaviour
	{
		public virtual void Show ()
		{
			Show(null);
		}
		public abstract void Show (MethodVoid callback);
		
		public virtual void Close ()
		{
			Close(null);
		}
		public abstract void Close (MethodVoid callback);
	}
}
