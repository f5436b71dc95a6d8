/*
 * A temporary steering goal for a Denizen: a position, a priority for replacing other goals, and a
 * Time.time after which it lapses.
 */
using UnityEngine;

public class Diversion
{
	public float priority;
	public Vector3 position;
	public float relevantUntil;

	public Diversion (float _priority, Vector3 _position, float _relevantUntil)
	{
		priority = _priority;
		position = _position;
		relevantUntil = _relevantUntil;
	}
}
