using UnityEngine;

public class delayButton : MonoBehaviour
{
	private bool changecolor = true;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// The ad shows only on press. changecolor true means delay is off, so the first press turns
	/// it on.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (!control.recing)
				TimeForShowAlert.ADS_Show();

			if (changecolor)
			{
				EffectRack.delay_enabled = true;
				GetComponent<UISprite>().spriteName = "btn_focus@3x";
				transform.GetChild(0).GetComponent<UILabel>().color = Color.white;
				changecolor = false;
			}
			else
			{
				EffectRack.delay_enabled = false;
				GetComponent<UISprite>().spriteName = "btn@3x";
				transform.GetChild(0).GetComponent<UILabel>().color = new Color(0.4f, 0.45f, 0.6f, 1f);
				changecolor = true;
			}
		}
	}
}
