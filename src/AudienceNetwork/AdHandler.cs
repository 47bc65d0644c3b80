using UnityEngine;
using System.Collections.Generic;
using System;

namespace AudienceNetwork
{
	/// <summary>
	/// The queue is static and shared by every handler. Whichever handler's Update runs first
	/// drains it.
	/// </summary>
	public class AdHandler: MonoBehaviour
	{
		// Queue to store closures that need to be exectued on main thread
		private static readonly Queue<Action> executeOnMainThreadQueue = new Queue<Action>();

		public void executeOnMainThread(Action action)
		{
			lock (executeOnMainThreadQueue) {
				executeOnMainThreadQueue.Enqueue(action);
			}
		}

		private void Update()
		{
			// Execute the closures from main thread
			while (executeOnMainThreadQueue.Count > 0) {
				Action action;
				lock (executeOnMainThreadQueue) {
					action = executeOnMainThreadQueue.Dequeue();
				}
				action();
			}
		}

		// Remove the handler from its parent.
		public void removeFromParent()
		{
			Destroy(this);
		}
	}
}
