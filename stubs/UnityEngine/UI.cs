// Engine stand-in (not Unity): UnityEngine.UI Button and Image, and UnityEngine.Events; Host.Press clicks a Button.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}

		// For Instantiate: listeners on objects inside the cloned hierarchy move to their copies.
		internal void CopyTo(UnityEvent target, Func<object, object> remap)
		{
			foreach (UnityAction call in calls)
			{
				object to = call.Target == null ? null : remap(call.Target);
				target.calls.Add(to == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, call.Method));
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override void Cloned(Func<object, object> remap)
		{
			ButtonClickedEvent e = new ButtonClickedEvent();
			onClick.CopyTo(e, remap);
			onClick = e;
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
