/*
 * Carries an event type string and an argument of any type; clone makes a new event that shares
 * the same argument reference.
 */
using UnityEngine;

public class PlayGameContolEvent {
	private string _type;

	public object argu = string.Empty;

	public PlayGameContolEvent(string type, object myArg) {
		_type = type;
		argu = myArg;
	}

	public string type {
		get { return _type; }
		set { _type = value; }
	}

	public PlayGameContolEvent clone() {
		return new PlayGameContolEvent(_type, argu);
	}
}
