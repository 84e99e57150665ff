// Stand-in for UnityThreadHelper (namespace UnityThreading and the global UnityThreadHelper): the
// dispatcher queues actions, and a hidden object runs them on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityThreading
{
	/// <summary>Queues actions from any thread for the main thread.</summary>
	public class Dispatcher
	{
		private Queue<Action> queue = new Queue<Action>();

		public void Dispatch(Action action)
		{
			lock (queue)
			{
				queue.Enqueue(action);
			}
		}

		/// <summary>Runs the actions queued before this frame; later ones wait for the next.</summary>
		internal void ProcessTasks()
		{
			int count;
			lock (queue)
			{
				count = queue.Count;
			}
			for (int i = 0; i < count; i++)
			{
				Action action;
				lock (queue)
				{
					action = queue.Dequeue();
				}
				action();
			}
		}
	}
}

/// <summary>The hidden object that owns the dispatcher, made on first use.</summary>
public class UnityThreadHelper : MonoBehaviour
{
	private static UnityThreadHelper instance;

	private UnityThreading.Dispatcher dispatcher = new UnityThreading.Dispatcher();

	public static UnityThreading.Dispatcher Dispatcher
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UnityThreadHelper");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<UnityThreadHelper>();
			}
			return instance.dispatcher;
		}
	}

	void Update()
	{
		dispatcher.ProcessTasks();
	}
}
