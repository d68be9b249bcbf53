// Stand-in for the Spine runtime's SkeletonGraphic (a renderer): it keeps its colour and the
// animation it was told to play; nothing is drawn.
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		/// <summary>
		/// The animation on track 0, or null once the tracks are cleared.
		/// </summary>
		public string Current { get; private set; }

		public void ClearTracks()
		{
			Current = null;
		}

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Current = animationName;
			Debug.Log("Spine animation: " + animationName);
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
	}
}
