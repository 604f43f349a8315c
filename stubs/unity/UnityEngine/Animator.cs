// Stand-in for UnityEngine.Animator and AnimatorStateInfo (the Unity engine is not part of this
// project). The states come from the prefab view, one component argument a state:
//   Animator(Stop=0.5 loop, Play00=0.5 onHit@0.25 onEnd@0.5 >Stop, Win=1.0, any=Play00>Play00 Start[Jadge=1]>Win)
//   "Name=<seconds>" then, in any order: "loop" (repeats; events fire every cycle), "method@t"
//   (SendMessage to the components of this object when the state's time passes t seconds),
//   ">Next" (when it ends, go to Next), "Trigger>Target" or "Trigger[Param=int]>Target"
//   (a set trigger moves to Target). Transitions under "any" apply in every state.
// The first state is the default. Triggers queue until a transition uses them; if the view defines
// no transition at all, a trigger naming a state goes to it, and with no states at all any trigger
// or Play starts a 1 s state of that name. A state that ends stays, normalizedTime going past 1.
// Play/SetTrigger take effect at the next animation step (after Update); speed scales time; an
// Animator whose object is deactivated starts again from its default state.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string state;
		float time;

		internal AnimatorStateInfo(string state, float time) {
			this.state = state;
			this.time = time;
		}

		public bool IsName(string name) {
			return state == name || name.EndsWith("." + state);
		}

		public float normalizedTime {
			get { return time; }
		}
	}

	public class Animator : Behaviour {
		class State {
			public string name;
			public float length = 1f;
			public bool loop;
			public string next;
			public List<string[]> events = new List<string[]>();
			public List<string[]> transitions = new List<string[]>();
		}

		internal List<string> spec = new List<string>();
		Dictionary<string, State> states;
		string current;
		float elapsed;
		string pendingPlay;
		float pendingTime;
		List<string> triggers = new List<string>();
		Dictionary<string, int> ints;
		bool anyTransition;

		public float speed = 1f;

		internal void Define(string state, string value) {
			spec.Add(state + "=" + value);
			states = null;
		}

		void Ensure() {
			if (states != null) {
				return;
			}
			states = new Dictionary<string, State>();
			ints = new Dictionary<string, int>();
			anyTransition = false;
			foreach (string line in spec) {
				int eq = line.IndexOf('=');
				State s = new State();
				s.name = line.Substring(0, eq).Trim();
				foreach (string tok in line.Substring(eq + 1).Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)) {
					if (tok == "loop") {
						s.loop = true;
					} else if (tok.StartsWith(">")) {
						s.next = tok.Substring(1);
					} else if (tok.Contains(">")) {
						string[] tr = tok.Split('>');
						string[] cond = tr[0].TrimEnd(']').Split('[');
						s.transitions.Add(new string[] { cond[0], cond.Length > 1 ? cond[1] : "", tr[1] });
						anyTransition = true;
					} else if (tok.Contains("@")) {
						s.events.Add(tok.Split('@'));
					} else {
						s.length = float.Parse(tok, CultureInfo.InvariantCulture);
					}
				}
				states[s.name] = s;
			}
			if (current == null) {
				current = "";
				foreach (string line in spec) {
					if (!line.StartsWith("any=")) {
						current = line.Substring(0, line.IndexOf('=')).Trim();
						break;
					}
				}
			}
		}

		State Get(string name) {
			State s;
			if (!states.TryGetValue(name, out s)) {
				s = new State();
				s.name = name;
			}
			return s;
		}

		internal void Rewind() {
			current = null;
			elapsed = 0f;
			pendingPlay = null;
			triggers.Clear();
			states = null;
		}

		public void Play(string stateName) {
			Ensure();
			if (stateName != current || pendingPlay != null) {
				Play(stateName, 0, 0f);
			}
		}

		public void Play(string stateName, int layer, float normalizedTime) {
			pendingPlay = stateName;
			pendingTime = normalizedTime;
		}

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void SetInteger(string name, int value) {
			Ensure();
			ints[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			Ensure();
			return new AnimatorStateInfo(current, elapsed / Get(current).length);
		}

		string Target(string trigger) {
			foreach (State s in new State[] { Get(current), Get("any") }) {
				foreach (string[] tr in s.transitions) {
					if (tr[0] == trigger && Holds(tr[1])) {
						return tr[2];
					}
				}
			}
			if (states.Count == 0 || (!anyTransition && states.ContainsKey(trigger))) {
				return trigger;
			}
			return null;
		}

		bool Holds(string cond) {
			if (cond == "") {
				return true;
			}
			string[] kv = cond.Split('=');
			int v;
			ints.TryGetValue(kv[0], out v);
			return v == int.Parse(kv[1]);
		}

		internal void Tick(float dt) {
			Ensure();
			if (pendingPlay != null) {
				current = pendingPlay;
				elapsed = pendingTime * Get(current).length;
				pendingPlay = null;
			}
			for (int i = 0; i < triggers.Count; i++) {
				string target = Target(triggers[i]);
				if (target != null) {
					triggers.RemoveAt(i);
					current = target;
					elapsed = 0f;
					break;
				}
			}
			State s = Get(current);
			float prev = elapsed;
			float step = dt * speed;
			if (step <= 0f) {
				return;
			}
			elapsed += step;
			float len = s.length > 0f ? s.length : 0.0001f;
			int prevCycle = (int)(prev / len);
			int newCycle = (int)(elapsed / len);
			foreach (string[] ev in s.events) {
				float t = float.Parse(ev[1], CultureInfo.InvariantCulture);
				bool fire;
				if (s.loop) {
					float a = prev - prevCycle * len;
					float b = elapsed - newCycle * len;
					fire = newCycle > prevCycle ? (t > a || t <= b || (prev == 0f && t == 0f)) : ((t > a || prev == 0f && t == 0f) && t <= b);
				} else {
					fire = (t > prev || (prev == 0f && t == 0f)) && t <= elapsed;
				}
				if (fire) {
					EngineLoop.SendMessage(go, ev[0], null, false);
				}
			}
			if (!s.loop && s.next != null && elapsed >= s.length && current == s.name) {
				current = s.next;
				elapsed = 0f;
			}
		}
	}
}
