// Stand-in for Unity's Animator. The host states, in place of the animator controller, which
// parameter value enters which state and which clip events that state sends at which times.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		class State
		{
			public string parameter, name;
			public int value;
			public (float time, string method)[] events;
		}

		readonly List<State> states = new List<State>();
		readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
		readonly HashSet<string> triggers = new HashSet<string>();
		State current;
		bool byTrigger;
		float clock;

		public string state => current?.name ?? "";

		/// <summary>
		/// The state is entered when the parameter takes the value (1 for a bool) or the trigger is
		/// set. A trigger's state stays until another state is entered; a parameter's state ends when
		/// the parameter changes. Each event is sent once per entry.
		/// </summary>
		public void AddState(string parameter, int value, string name, params (float time, string method)[] events)
		{
			states.Add(new State { parameter = parameter, value = value, name = name, events = events });
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
			if (current != null && !byTrigger && current.parameter == name && current.value != value) current = null;
		}

		public void SetBool(string name, bool value)
		{
			SetInteger(name, value ? 1 : 0);
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public int GetInteger(string name)
		{
			return parameters.TryGetValue(name, out int value) ? value : 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}

		/// <summary>
		/// A clip event calls the method of that name on the object's scripts, enabled or not.
		/// </summary>
		internal void Tick(float deltaTime)
		{
			var next = states.FirstOrDefault(s => triggers.Contains(s.parameter))
				?? states.FirstOrDefault(s => s != current && GetInteger(s.parameter) == s.value);
			if (next != null) {
				byTrigger = triggers.Remove(next.parameter);
				current = next;
				clock = 0;
			}
			if (current == null) return;
			var playing = current;
			float from = clock;
			clock += deltaTime;
			foreach (var e in playing.events.Where(e => e.time >= from && e.time < clock)) {
				foreach (var b in gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, e.method);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name)
		{
			this.name = name;
		}

		public bool IsName(string name)
		{
			return this.name == name;
		}
	}
}
