// Stands in for HOTween's TweenParms: the chained settings of a tween (properties to reach, ease, delay, loops, clock, auto-kill, callbacks).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal struct PropSpec
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal readonly List<PropSpec> props = new List<PropSpec>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Yoyo;
		internal Holoville.HOTween.UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallback onUpdate;

		// Tweens the target's field or property of that name to the value.
		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		// With isRelative the value is added to the start value.
		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropSpec { name = p_propName, value = p_endVal, isRelative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		// Seconds to wait before the tween starts; the start values are read when it starts.
		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		// Number of plays (-1: for ever); every second play goes backwards.
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms UpdateType(Holoville.HOTween.UpdateType p_updateType)
		{
			updateType = p_updateType;
			return this;
		}

		// Whether the tween is removed once complete (true unless set).
		public TweenParms AutoKill(bool p_active = true)
		{
			autoKill = p_active;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		// Called after every frame's update of the values.
		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = p_function;
			return this;
		}
	}
}
