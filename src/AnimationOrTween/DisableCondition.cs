/*
 * Disable choices that use the same signs as Direction for reverse and forward.
 */
using UnityEngine;
namespace AnimationOrTween{
public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable        =  0,
	DisableAfterForward =  1,
}
}
