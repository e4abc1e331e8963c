/*
 * Runs a fading alert panel that offers to remove ads, and decides when to show an interstitial ad
 * instead. ShowAlert, reached through the static EventCallAlert, shows the first interstitial
 * while ads are not disabled. After that it fades the panel in once the DeltaTime timer has run
 * out with TEST set, or when the ad SDK reports a loaded video. If the panel is already open, it
 * closes it instead. StateClick records whether the panel is open; Close and BuyInApp fade it out
 * and restart the timer, as do the interstitial finish events. Awake must run first: it finds
 * child widgets by fixed index and wires the static events and the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Object = System.Object;

//Script show alert
public class TimeForShowAlert : MonoBehaviour
{
	/// <summary>
	/// Static, so Awake clears and reassigns it, and only the most recently awakened instance
	/// receives the call.
	/// </summary>
	public static Action                                                                                          EventCallAlert;
	/// <summary>
	/// Shows or hides FadeIsLoading. It is invoked without a null check, so calling ShowAlert
	/// before any Awake throws.
	/// </summary>
	public static Action<bool>                                                                               EventDisableBlockScreen;
	/// <summary>
	/// True from the end of the fade-in until Close or BuyInApp; while true, ShowAlert closes the
	/// panel instead of opening it.
	/// </summary>
	private bool                                    StateClick;
    [Header("Varible for test in app")]			
	public bool                                         TEST;
	private bool isBuy;
	/// <summary>
	/// Set when the paid-version link opens; OnApplicationFocus consumes it once.
	/// </summary>
	private bool                                     GetProState;
	/// <summary>
	/// Time.time of the last timer restart.
	/// </summary>
	private float                                               time;
	private UITexture                                AnimationIcon;
    [Header("Picture for icon")]			
	public Texture                                   PictureForIcon;
	/// <summary>
	/// Frame index that persists between shows, so the icon resumes where it stopped.
	/// </summary>
	private int                                                  num;
    [Header("Link of the paid version")]
	public string                                   LinkPaidVersion;
	private UIPanel                                     PanelAlert;
	private UILabel                                     Description;
	private GameObject  					  FadeIsLoading;
    [Header("Use show Ads in focus")]			
	public bool                                          UseFocus = true;
	[Header("GameObject to store script")]		
	public GameObject                                    PanelShop;
	[Header("Use animation print")]		
	public bool                                UseAnimationPrint = true;
	[Header("Use animation icon")]		
	public bool                                 UseAnimationIcon = true;
	[Header("Time delay for switch pictures")]		
	public float                                       TimeDelay = 0.1f;
	[Header("Step for a smooth transition")]				
	public float                                    SpeedForAlpha = 0.01f;
	[Header("Max time for show alert (seconds)")]				
	[Range(1, 180)]
	public float                                        DeltaTime = 60f;
	private readonly string[]                                 inputString
		= {
		"Would you like to remove unwanted ads?",
		"Stop pop-up ads right now!",
		"Disable ads to enjoy the app without any nuisances!",
		"It is so simple to remove ads! Do you want to do it right now?",
		"Tired of annoying ads? Remove it in one click!",
	};
										
	[Header("Phrases array")]
	public List<string>                      ArrayDescription = new List<string>();
	private List<Texture>                          ArrayTexture = new List<Texture>();
	private UIButton                                      Buy;
	private UIButton                                    GetPro;
	private UIButton                        BackgroudForExit;
	private UIButton                               CrossExit;
    #region Public open functions
	/// <summary>
	/// While true, ShowAlert shows an ad instead of the panel; ADS_Show clears it.
	/// </summary>
	public static bool StartAdsDontAlert = true;

	public static void ADS_Show()
	{
		AlraTec.Ad.Interstitial.ShowInterstitial();
		StartAdsDontAlert = false;
		UnityEngine.Debug.Log("ADS");
	}

	public void ShowAlert ()
	{
		EventDisableBlockScreen(false);
		if (StateClick == false)
		{
			// ControllAlert is read first and restarts the timer whenever it expires, even if the
			// panel is then not shown. Example: DeltaTime 60, time 0, a call at 61 sets time to 61
			// and returns TEST.
			if (ControllAlert == true || AlraTec.Ad.Interstitial.IsVideoLoaded())
			{
				if(StartAdsDontAlert == false) 
				{
					if(AlraTec.Ad.Banner.IsAdDisabled() == false)
					{
						StartCoroutine(AnimShowAlert(true));
						UnityEngine.Debug.Log("SHOW_Alert");
					}
				}
			}	
			// Checked after the block above, so the first call only shows the ad, and the flag it
			// clears lets later calls reach the panel.
			if(StartAdsDontAlert == true) 
			{
				if(AlraTec.Ad.Banner.IsAdDisabled() == false)
				{
					ADS_Show();
					UnityEngine.Debug.Log("FirstShowAds");
				}		
			}
		}
		else
		{
			// A second call while the panel is open closes it, which also shows an ad.
			Close();
			UnityEngine.Debug.Log("ShowAds");
		}
	}
	#endregion

	private IEnumerator AnimShowAlert(bool state)
	{
		if(state == true)
		{
			// The panel fades first, then its first child texture, each by SpeedForAlpha per
			// frame; at 0.01 each fade takes about 100 frames.
			while (PanelAlert.alpha < 1)
			{
				PanelAlert.alpha += SpeedForAlpha;
				yield return null;
			}
			
			while (PanelAlert.transform.GetChild(0).GetComponent<UITexture>().alpha < 1)
			{
				PanelAlert.transform.GetChild(0).GetComponent<UITexture>().alpha += SpeedForAlpha;
				yield return null;
			}

			// Buttons take clicks only once fully visible, and closing turns them off before its
			// fade, so a tap during either fade cannot close or buy.
			DisableCollider(true);			
			StateClick = true;
			
			if (UseAnimationIcon == true)
				StartCoroutine(AnimationSwitchPicture());
			
			var pr_str = String.Empty;
			// The int overload of Random.Range excludes the upper bound, so any phrase can be
			// picked.
			var descr = ArrayDescription[UnityEngine.Random.Range(0, ArrayDescription.Count)];

			if (UseAnimationPrint == true)
			{
				// Types one character every 0.05 s, so a 40-character phrase takes 2 seconds.
				for (var i = 0; i < descr.Length; i++)
				{
					pr_str += descr[i];
					Description.text = pr_str;
					yield return new WaitForSeconds(0.05f);
				}
			}
			else
			{
				Description.text = descr;
			}
		}
		else
		{
			DisableCollider(false);
			while (PanelAlert.alpha > 0)
			{
				PanelAlert.alpha -= SpeedForAlpha;
				yield return null;
			}
			while (PanelAlert.transform.GetChild(0).GetComponent<UITexture>().alpha > 0)
			{
				PanelAlert.transform.GetChild(0).GetComponent<UITexture>().alpha -= SpeedForAlpha;
				yield return null;
			}			
			Description.text = String.Empty;
			// Stops the running icon loop.
			StopAllCoroutines();
		}
	}
	/// <summary>
	/// Функция покупки без рекламы
	/// </summary>
	public void BuyInApp ()
	{
		UnityEngine.Debug.Log("BuyNoAds");
		// The fade runs as a coroutine, so the purchase request starts while the panel is still
		// visible.
		StartCoroutine(AnimShowAlert(false));
		PanelShop.GetComponent<Shop>().BuyNoAds();
		StateClick = false;
		Reset();
	}
	/// <summary>
	/// Функция закрытия панели покупки без рекламы
	/// </summary>
	public void Close ()
	{
		StartCoroutine(AnimShowAlert(false));
		// Closing always requests an interstitial.
		ADS_Show();
		StateClick = false;
		EventDisableBlockScreen(false);
		Reset();
		UnityEngine.Debug.Log("Show_ADS_CloseAlert");
	}
    //Публичные функции
	public void GetPro_Url()
	{
		GetProState = true;
		Application.OpenURL(LinkPaidVersion);	
		UnityEngine.Debug.Log("GetPro");
	}
#region Private open functions
	/// <summary>
	/// A getter with a side effect: on expiry it restarts the timer, so two reads in a row can
	/// return TEST and then false.
	/// </summary>
	public bool ControllAlert
	{
		get
		{
			if(Time.time - time >= DeltaTime)
			{
				time = Time.time;
				return TEST;
			}
			return false;
		}
	}

	/// <summary>
	/// Also bound to the interstitial finish events, so the end of an ad restarts the countdown.
	/// </summary>
	private void Reset()
	{
		time = Time.time;
	}
	/// <summary>
	/// Despite the name, true enables the colliders.
	/// </summary>
	private void DisableCollider(bool On)
	{
		GetPro		.GetComponent<BoxCollider>().enabled = On;
		Buy			.GetComponent<BoxCollider>().enabled = On;
		BackgroudForExit.GetComponent<BoxCollider>().enabled = On;
		CrossExit.GetComponent<BoxCollider>().enabled = On;
	}
	private IEnumerator AnimationSwitchPicture()
	{
		// Steps through the frames every TimeDelay seconds, wrapping to 0, until closing stops it.
		while (true)
		{
			// Only started when UseAnimationIcon is set, which is also the case where
			// LoadInArrayTexture fills ArrayTexture.
			AnimationIcon.mainTexture = ArrayTexture[num];
			yield return new WaitForSeconds(TimeDelay);
			if(num < ArrayTexture.Count - 1) 
			{ 
				num++; 
			} else 
			{ 
				num = 0; 
			}
		}
	}
	private void LoadInArrayTexture()
	{
		if (UseAnimationIcon == true)
		{
			// LoadAll fills ArrayTexture with every texture under Resources/Animation; if none are
			// found, the ArrayTexture[0] read below throws.
			Texture[] array = Resources.LoadAll<Texture>("Animation/"); 
			
			foreach (Texture item in array)
			{
				ArrayTexture.Add(item);
			}
			
			AnimationIcon.mainTexture = ArrayTexture[0];
		}
		else
		{
			AnimationIcon.mainTexture = PictureForIcon;
			return;
		}
	}
	#endregion
	#region Call
	private void Awake ()
	{
		PanelAlert = GetComponent<UIPanel>();
		
		// Fixed child indices: under child 0 of the panel, child 3 holds GetPro at 0 and Buy at 1.
		// Child 1 of the panel is the background.
		Buy				 = PanelAlert.transform.GetChild(0).GetChild(3).GetChild(1).GetComponent<UIButton>();
		GetPro           = PanelAlert.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UIButton>();
		BackgroudForExit = PanelAlert.transform.GetChild(1).GetComponent<UIButton>();
		CrossExit        = PanelAlert.transform.GetChild(0).GetChild(0).GetComponent<UIButton>();

		Description    = transform.GetChild(0).GetChild(2).GetComponent<UILabel>();
		AnimationIcon  = transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<UITexture>();
		// FadeIsLoading is the second child of this object's parent.
		FadeIsLoading = transform.parent.GetChild(1).gameObject;
		
		// Clearing first drops handlers left by an earlier instance on these static events.
		EventCallAlert = null; 
		EventCallAlert += ShowAlert;
		
		EventDisableBlockScreen = null;
		EventDisableBlockScreen += state => FadeIsLoading.SetActive(state);

		// это условие так сделано, не удалять !
		AlraTec.Ad.Interstitial.Finished -= Reset;
		AlraTec.Ad.Interstitial.VideoFinished -= Reset;
		AlraTec.Ad.Interstitial.Finished += Reset;
		AlraTec.Ad.Interstitial.VideoFinished += Reset;
		Reset();

		// Buttons stay inert until a fade-in completes.
		DisableCollider(false);

		PanelAlert.alpha =  0.0f;
		PanelAlert.transform.GetChild(0).GetComponent<UITexture>().alpha = 0.0f;

		ArrayDescription.AddRange(inputString);
		EventDisableBlockScreen(false);
		LoadInArrayTexture();
		
		EventDelegate.Add(BackgroudForExit.onClick, 	    Close);
		EventDelegate.Add(CrossExit       .onClick, 	    Close);
		EventDelegate.Add(Buy             .onClick, 	  BuyInApp);
		EventDelegate.Add(GetPro		  .onClick,   GetPro_Url);
	}

	private void OnDestroy ()
	{
		// Unsubscribes so the static ad events stop calling a destroyed object.
		AlraTec.Ad.Interstitial.Finished -= Reset;
		AlraTec.Ad.Interstitial.VideoFinished -= Reset;
	}

	private void OnApplicationFocus(bool isFocus)
	{
		// Returning from the paid-version link with the panel open calls ShowAlert; since
		// StateClick is true, that closes the panel and shows an ad.
		if (isFocus == true && UseFocus == true && StateClick == true && GetProState == true)
		{
			EventCallAlert();
			
			GetProState = false;
			
			UnityEngine.Debug.Log("Focus_AdsShow");
		}
	}
	#endregion
}
