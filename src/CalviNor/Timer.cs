using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Counts down in game time. While running it reports OnCounting(remain, total) every frame,
	/// and at zero it stops and raises OnTimeIsUp with its id.
	/// </summary>
	public class Timer {

		private readonly int id;
		private float duration;
		private float remain;
		private bool running;

		public event MethodInt OnTimeIsUp;
		public event Action<float, float> OnCounting;

		public Timer(float duration) : this(0, duration)
		{
		}

		public Timer(int id, float duration)
		{
			this.id = id;
			this.duration = duration;
			remain = duration;
		}

		/// <summary>
		/// Winds the timer back to its full duration; a running timer keeps running.
		/// </summary>
		public void Reset()
		{
			remain = duration;
		}

		public void Reset(float duration)
		{
			this.duration = duration;
			Reset();
		}

		public void StartTimer()
		{
			running = true;
			Ticker.Add(this);
		}

		public void StopTimer()
		{
			running = false;
		}

		private bool Tick(float deltaTime)
		{
			if (!running)
			{
				return false;
			}
			remain -= deltaTime;
			if (remain > 0f)
			{
				if (OnCounting != null) OnCounting(remain, duration);
				return true;
			}
			remain = 0f;
			running = false;
			if (OnTimeIsUp != null) OnTimeIsUp(id);
			return running;
		}

		/// <summary>
		/// Ticks the running timers each frame. It lives on its own object, kept across scenes.
		/// </summary>
		private class Ticker : MonoBehaviour {

			private static Ticker instance;
			private readonly List<Timer> timers = new List<Timer>();

			public static void Add(Timer timer)
			{
				if (instance == null)
				{
					GameObject holder = new GameObject("Timers");
					DontDestroyOnLoad(holder);
					instance = holder.AddComponent<Ticker>();
				}
				if (!instance.timers.Contains(timer))
				{
					instance.timers.Add(timer);
				}
			}

			void Update()
			{
				foreach (Timer timer in timers.ToArray())
				{
					if (!timer.Tick(Time.deltaTime))
					{
						timers.Remove(timer);
					}
				}
			}
		}
	}
}
