// Stand-in for the DOTween asset's DOTweenAnimation component: its tweens only move pixels on screen,
// nothing the scripts read, so here they do nothing.
using UnityEngine;

namespace DG.Tweening {

	public class DOTweenAnimation : MonoBehaviour {
		public void DOPlayBackwards () {
		}

		public void DORestart (bool fromHere) {
		}

		public void DOKill () {
		}
	}
}
