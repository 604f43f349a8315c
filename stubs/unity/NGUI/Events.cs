// Stand-in for NGUI's EventDelegate (the NGUI plug-in is not part of this project): a callback in an
// event list such as UITweener.onFinished. Execute runs a list in order and drops its oneShot entries.
using System.Collections.Generic;

public class EventDelegate {
	public delegate void Callback();

	public bool oneShot;
	Callback mCallback;

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	/// <summary>Forgets the callback; the entry then does nothing.</summary>
	public void Clear() {
		mCallback = null;
	}

	public bool Execute() {
		if (mCallback == null) {
			return false;
		}
		mCallback();
		return true;
	}

	/// <summary>Replaces the list's entries with one for the callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
		if (list == null) {
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) {
			return;
		}
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del != null) {
				del.Execute();
				if (i >= list.Count) {
					break;
				}
				if (list[i] != del) {
					continue;
				}
				if (del.oneShot) {
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}
}
