using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The file load pop-up. onShow runs once the pop-up has shown.
/// </summary>
public class UILoadingProgress : MonoBehaviour
{
	public List<EventDelegate> onShow = new List<EventDelegate>();

	void Start()
	{
		EventDelegate.Execute(onShow);
	}
}
