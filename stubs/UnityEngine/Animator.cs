// Stand-in for UnityEngine.Animator. The controller asset is not loaded: parameters are kept by name and each
// layer runs the few states the run relies on, on the game clock: Idle -> Run (RunAnim), Run -> Slide (DuckAnim),
// Slide -> Run after the slide clip through the "L.Slide -> L.Run" transition, Death (DeathAnim), and
// Death -> Resurrection (ResurrectionAnim, DeathAnim off) -> Run after its clip. Play(name) jumps to any state.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string fullName;

		// Full path "Layer.State".
		public bool IsName(string name) { return fullName != null && fullName == name; }
	}

	public struct AnimatorTransitionInfo
	{
		public int nameHash { get; internal set; }
	}

	public class Animator : Behaviour
	{
		// Layer names of the controller, comma separated (layer index = position); the prefab list may set it.
		public string layerNames = "Base";

		const float SlideLength = 0.8f, ResurrectionLength = 1f, TransitionLength = 0.1f;

		class Layer
		{
			public string name;
			public float weight;
			public string state = "Idle";
			public float time;
		}

		// Runtime state; Instantiate copies the reference, so a copy starts afresh when it finds another owner.
		class State
		{
			public Animator owner;
			public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
			public readonly Dictionary<string, int> ints = new Dictionary<string, int>();
			public readonly List<Layer> layers = new List<Layer>();
			public float last;
		}

		State s;

		State S
		{
			get
			{
				if (s == null || !ReferenceEquals(s.owner, this))
				{
					s = new State { owner = this, last = Time.time };
					foreach (string n in layerNames.Split(','))
						s.layers.Add(new Layer { name = n.Trim(), weight = s.layers.Count == 0 ? 1f : 0f });
				}
				return s;
			}
		}

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		public int layerCount { get { return Advance().Count; } }

		public void SetBool(string name, bool value) { Advance(); s.bools[name] = value; }
		public bool GetBool(string name) { bool v; return S.bools.TryGetValue(name, out v) && v; }
		public void SetInteger(string name, int value) { Advance(); s.ints[name] = value; }

		public void SetLayerWeight(int layerIndex, float weight)
		{
			List<Layer> layers = Advance();
			if (layerIndex >= 0 && layerIndex < layers.Count) layers[layerIndex].weight = weight;
		}

		public void Play(string stateName)
		{
			List<Layer> layers = Advance();
			layers[0].state = stateName;
			layers[0].time = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			List<Layer> layers = Advance();
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (layerIndex >= 0 && layerIndex < layers.Count)
				info.fullName = layers[layerIndex].name + "." + layers[layerIndex].state;
			return info;
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			List<Layer> layers = Advance();
			AnimatorTransitionInfo info = new AnimatorTransitionInfo();
			if (layerIndex >= 0 && layerIndex < layers.Count)
			{
				Layer l = layers[layerIndex];
				if (ClipLength(l.state) >= 0f && l.time >= ClipLength(l.state))
					info.nameHash = StringToHash(l.name + "." + l.state + " -> " + l.name + ".Run");
			}
			return info;
		}

		// Brings every layer up to the current game time (Animator time follows timeScale).
		List<Layer> Advance()
		{
			State st = S;
			float dt = Mathf.Max(0f, Time.time - st.last);
			st.last = Time.time;
			foreach (Layer l in st.layers)
				Step(l, dt);
			return st.layers;
		}

		static float ClipLength(string state)
		{
			return state == "Slide" ? SlideLength : state == "Resurrection" ? ResurrectionLength : -1f;
		}

		void Step(Layer l, float dt)
		{
			for (int guard = 0; guard < 8; guard++)
			{
				string next = Next(l.state);
				if (next != null)
				{
					l.state = next;
					l.time = 0f;
					continue;
				}
				float left = ClipLength(l.state) + TransitionLength - l.time;
				if (ClipLength(l.state) < 0f || dt < left)
				{
					l.time += dt;
					return;
				}
				dt -= left;
				l.state = "Run";
				l.time = 0f;
			}
		}

		string Next(string state)
		{
			if (GetBool("DeathAnim"))
				return state == "Death" ? null : "Death";
			if (state == "Death" && GetBool("ResurrectionAnim"))
				return "Resurrection";
			if (state == "Idle" && GetBool("RunAnim"))
				return "Run";
			if (state == "Run" && GetBool("DuckAnim"))
				return "Slide";
			return null;
		}
	}
}
