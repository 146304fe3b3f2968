// Stands in for HOTween's hidden per-frame component: its Update advances all tweens.
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.DoUpdate(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}
}
