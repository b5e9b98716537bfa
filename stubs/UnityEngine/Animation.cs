// Stand-in for the Unity engine's Animator: named states, bool parameters, and clips whose
// events call a function on the behaviours of the animated object as scaled time passes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public bool isLooping;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName (string name) { return name == stateName; }
	}

	public class Animator : Behaviour
	{
		// The host gives the clips; the first plays when the object goes live.
		public List<AnimationClip> clips = new List<AnimationClip> ();
		internal string state;
		internal float time;
		bool fresh;
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public string currentState { get { return state; } }

		internal override void OnAwake ()
		{
			if (state == null && clips.Count > 0)
				Play (clips [0].name);
		}

		// Playing the state it is already in does not restart it.
		public void Play (string stateName, int layer = -1)
		{
			if (stateName == state)
				return;
			state = stateName;
			time = 0;
			fresh = true;
		}

		public void CrossFade (string stateName, float transitionDuration) { Play (stateName); }

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { stateName = state }; }

		internal void Advance (float dt)
		{
			AnimationClip clip = clips.FirstOrDefault (c => c.name == state);
			if (clip == null || (dt <= 0 && !fresh))
				return;
			string playing = state;
			float from = time, to = time + dt;
			bool first = fresh;
			fresh = false;
			time = to;
			float cycle = clip.isLooping && clip.length > 0 ? clip.length : float.MaxValue;
			for (float start = (float)System.Math.Floor (from / cycle) * cycle; start <= to; start += cycle) {
				foreach (AnimationEvent e in clip.events.OrderBy (e => e.time)) {
					float at = start + e.time;
					if ((at > from || (first && at == from)) && at <= to && e.time <= clip.length) {
						Engine.Send (gameObject, e.functionName, e.intParameter, e.stringParameter);
						if (state != playing || IsGone)
							return;
					}
				}
				if (cycle == float.MaxValue)
					break;
			}
		}
	}
}
