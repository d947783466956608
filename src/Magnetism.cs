/*
 * Exposes one public Animation field to the Inspector; it has no behaviour.
 */
using UnityEngine;

public class Magnetism : MonoBehaviour {
	public Animation animation;
}
