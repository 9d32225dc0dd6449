// A plain stand-in for the Unity engine: animation clips and states played in game time; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float frameRate = 30;
		/// <summary>Set by the scene.</summary>
		public int frames;
		/// <summary>A clip event set by the scene: the function called on the object's behaviours when the clip ends.</summary>
		public string endFunction;

		public float length { get { return frames / frameRate; } }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public WrapMode wrapMode;
		public float time;
		internal bool playing;
	}

	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState> ();

		public AnimationClip clip;
		public WrapMode wrapMode;

		public bool isPlaying { get { return states.Any (s => s.playing); } }

		public int GetClipCount () { return states.Count; }

		public bool IsPlaying (string name)
		{
			AnimationState state = State (name);
			return state != null && state.playing;
		}

		public AnimationClip GetClip (string name)
		{
			AnimationState state = State (name);
			return state == null ? null : state.clip;
		}

		private AnimationState State (string name)
		{
			return states.FirstOrDefault (s => s.name == name);
		}

		public void AddClip (AnimationClip clip, string newName)
		{
			states.RemoveAll (s => s.name == newName);
			states.Add (new AnimationState { name = newName, clip = clip });
		}

		/// <summary>A clip cut from frames first..last of the given clip.</summary>
		public void AddClip (AnimationClip clip, string newName, int firstFrame, int lastFrame)
		{
			AddClip (new AnimationClip { name = newName, frameRate = clip.frameRate, frames = lastFrame - firstFrame }, newName);
		}

		public bool Play (string name)
		{
			AnimationState state = State (name);
			if (state == null) return false;
			StopOthers (state);
			if (state.wrapMode == WrapMode.Default) state.wrapMode = wrapMode;
			state.time = 0;
			state.playing = true;
			return true;
		}

		/// <summary>Stops the others and plays the clip with the animation's wrap mode.</summary>
		public void CrossFade (string name, float fadeLength)
		{
			AnimationState state = State (name);
			if (state == null) return;
			StopOthers (state);
			state.wrapMode = wrapMode;
			if (!state.playing) state.time = 0;
			state.playing = true;
		}

		private void StopOthers (AnimationState keep)
		{
			foreach (AnimationState state in states)
				if (state != keep) Stop (state);
		}

		private static void Stop (AnimationState state)
		{
			state.playing = false;
			state.time = 0;
		}

		public void Stop ()
		{
			foreach (AnimationState state in states) Stop (state);
		}

		public IEnumerator GetEnumerator ()
		{
			return states.ToList ().GetEnumerator ();
		}

		/// <summary>A Loop clip plays until stopped; any other plays for its length, then calls its end event.</summary>
		internal void Advance (float deltaTime)
		{
			if (!enabled) return;
			foreach (AnimationState state in states.Where (s => s.playing).ToList ()) {
				state.time += deltaTime * state.speed;
				if (state.wrapMode == WrapMode.Loop || state.time < state.clip.length) continue;
				Stop (state);
				if (state.clip.endFunction != null) SendEvent (state.clip.endFunction);
			}
		}

		private void SendEvent (string function)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				MethodInfo method = behaviour.GetType ().GetMethod (function, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method == null) continue;
				try {
					method.Invoke (behaviour, null);
				} catch (TargetInvocationException e) {
					Debug.LogError (e.InnerException);
				}
			}
		}
	}
}
