// Stand-in for the Spine runtime's SkeletonGraphic (a renderer): it keeps its colour and logs the
// animation it is told to play; nothing is drawn.
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public void ClearTracks()
		{
		}

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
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
