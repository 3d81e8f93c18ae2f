// Stand-in for the core of the DigitalRuby Tween library, whose typed tweens (src/DigitalRuby/Tween)
// came without it: Tween<T>, ITween<T>, the scale functions the game names and the GameObject.Tween
// extensions. Each engine frame moves every running tween along by the frame's time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DigitalRuby.Tween
{
	public enum TweenStopBehavior { DoNotModify, Complete }

	public interface ITween<T> where T : struct
	{
		T CurrentValue { get; }

		void Stop(TweenStopBehavior stopBehavior);
	}

	interface IRunningTween
	{
		GameObject owner { get; }
		object key { get; }
		bool stopped { get; }

		void Cancel();

		void Advance(float deltaTime);
	}

	public class Tween<T> : ITween<T>, IRunningTween where T : struct
	{
		readonly Func<ITween<T>, T, T, float, T> lerp;
		T start, end;
		float duration, elapsed;
		Func<float, float> scale;
		Action<ITween<T>> progress, completion;

		public Tween(Func<ITween<T>, T, T, float, T> lerpFunc) { lerp = lerpFunc; }

		public T CurrentValue { get; private set; }

		public GameObject owner { get; private set; }

		public object key { get; private set; }

		public bool stopped { get; private set; }

		/// <summary>Complete jumps to the end value; neither stop calls the completion.</summary>
		public void Stop(TweenStopBehavior stopBehavior)
		{
			if (stopBehavior == TweenStopBehavior.Complete) CurrentValue = end;
			stopped = true;
		}

		void IRunningTween.Cancel() { stopped = true; }

		internal Tween<T> Setup(GameObject owner, object key, T start, T end, float duration, Func<float, float> scale, Action<ITween<T>> progress, Action<ITween<T>> completion)
		{
			this.owner = owner;
			this.key = key;
			this.start = start;
			this.end = end;
			this.duration = duration;
			this.scale = scale;
			this.progress = progress;
			this.completion = completion;
			CurrentValue = start;
			return this;
		}

		void IRunningTween.Advance(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
			CurrentValue = lerp(this, start, end, scale(t));
			if (progress != null) progress(this);
			if (stopped || t < 1f) return;
			stopped = true;
			if (completion != null) completion(this);
		}
	}

	public static class TweenFactory
	{
		static readonly List<IRunningTween> running = new List<IRunningTween>();

		/// <summary>A new tween under the same key on the same object replaces the running one.</summary>
		internal static TTween Add<TTween>(TTween tween) where TTween : IRunningTween
		{
			foreach (IRunningTween other in running)
			{
				if (ReferenceEquals(other.owner, tween.owner) && Equals(other.key, tween.key)) other.Cancel();
			}
			running.Add(tween);
			return tween;
		}

		/// <summary>Runs once a frame; a tween goes on after its object is destroyed.</summary>
		public static void Update(float deltaTime)
		{
			foreach (IRunningTween tween in running.ToList())
			{
				if (!tween.stopped) Engine.Guard(() => tween.Advance(deltaTime));
			}
			running.RemoveAll(t => t.stopped);
		}

		/// <summary>A scene load drops every tween.</summary>
		public static void Clear() { running.Clear(); }
	}

	public static class TweenScaleFunctions
	{
		public static readonly Func<float, float> Linear = p => p;
		public static readonly Func<float, float> SineEaseOut = p => (float)Math.Sin(p * Math.PI / 2);
		public static readonly Func<float, float> QuarticEaseOut = p => 1f - (float)Math.Pow(1f - p, 4);
	}

	public static class GameObjectTweenExtensions
	{
		public static Vector3Tween Tween(this GameObject obj, object key, Vector3 start, Vector3 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector3>> progress, Action<ITween<Vector3>> completion = null)
		{
			return TweenFactory.Add((Vector3Tween)new Vector3Tween().Setup(obj, key, start, end, duration, scaleFunc, progress, completion));
		}

		public static ColorTween Tween(this GameObject obj, object key, Color start, Color end, float duration, Func<float, float> scaleFunc, Action<ITween<Color>> progress, Action<ITween<Color>> completion = null)
		{
			return TweenFactory.Add((ColorTween)new ColorTween().Setup(obj, key, start, end, duration, scaleFunc, progress, completion));
		}
	}
}
