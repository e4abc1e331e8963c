/*
 * Choices for how a disabled target is handled before playing.
 */
using UnityEngine;
namespace AnimationOrTween{
public enum EnableCondition
{
	DoNothing         = 0,
	EnableThenPlay    = 1,
	IgnoreDisabledState = 2,
}
}
