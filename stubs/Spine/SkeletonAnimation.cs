// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation and its state and skeleton): a plain
// record of which animation plays, nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public string animationName;
		public bool loop;
		public float TimeScale = 1f;
	}

	public class AnimationState
	{
		/// <summary>The animation set last, then those queued behind it.</summary>
		public readonly List<TrackEntry> entries = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			entries.Clear();
			return AddAnimation(trackIndex, animationName, loop, 0f);
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { animationName = animationName, loop = loop };
			entries.Add(entry);
			return entry;
		}
	}

	public class Skeleton
	{
		public bool FlipX;
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public bool loop;
		public float timeScale = 1f;
		public AnimationState state = new AnimationState();
		public Skeleton skeleton = new Skeleton();

		/// <summary>Setting it plays that animation at once.</summary>
		public string AnimationName
		{
			get { return state.entries.Count > 0 ? state.entries[0].animationName : null; }
			set { state.SetAnimation(0, value, loop); }
		}
	}
}
