/*
 * Signed play directions: negative is reverse, zero toggles, positive is forward.
 */
using UnityEngine;
namespace AnimationOrTween{
public enum Direction
{
	Reverse = -1,
	Toggle  = 0,
	Forward = 1,
}
}
