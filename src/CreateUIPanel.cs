/*
 * Builds an on-screen log console entirely from code when the component starts. The console has an
 * overlay canvas holding a translucent scroll view whose content grows upward, a scrollbar, an
 * invisible square at the panel's bottom-left corner, a settings button, and a hidden settings
 * panel. CreateUI fills the static fields, adds DeviceConsole to the canvas, then calls
 * CreateSettingPanel once per DeviceConsole.SETLOG entry to add a toggle that writes back into
 * SETLOG. The Save button calls DeviceConsole.SaveLog. LogItem is a separate static factory for
 * one log row tinted by a type code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateUIPanel : MonoBehaviour {
	/// <summary>
	/// Static handles to the built hierarchy; every CreateUI call overwrites them, so they refer
	/// only to the most recently built console.
	/// </summary>
	static public GameObject ConsoleLogAM;
	static public GameObject ScaleWindows;
	static public GameObject LogContainer;
	static public GameObject ScrollRect;
	static public GameObject SettingPanel;

	/// <summary>
	/// Runs once before the first frame, so the whole console exists from then on.
	/// </summary>
	void Start () {
		CreateUI ();
	}
	public void CreateUI()
	{
		//Parent Panel
		ConsoleLogAM = new GameObject("ConsoleLogAM",typeof(Canvas),
			typeof(CanvasGroup),typeof(GraphicRaycaster),
			typeof(UnityEngine.EventSystems.EventSystem), typeof(UnityEngine.EventSystems.StandaloneInputModule), 
			typeof(UnityEngine.EventSystems.BaseInputModule));
		// The root also carries an EventSystem and StandaloneInputModule, which the buttons and
		// toggles below rely on to receive clicks; sorting order 33 draws it above overlay
		// canvases with a lower order.
		ConsoleLogAM.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		ConsoleLogAM.GetComponent<Canvas>().sortingOrder = 33;
		//----------------SCROLLRECT-------------------
		ScrollRect = new GameObject("ScrollRect",	typeof(CanvasRenderer),
			typeof(ScrollRect), typeof(Image));
		ScrollRect.transform.SetParent(ConsoleLogAM.transform);
		// Half-transparent black backdrop, excluded from pointer raycasts.
		ScrollRect.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		ScrollRect.GetComponent<Image> ().raycastTarget = false;
		//------------Set RectTransform -----------------
		RectTransform RectScrollRect = ScrollRect.GetComponent<RectTransform>();
		// Anchored to the canvas's top-right corner with the default centre pivot: a 500x250 rect
		// centred at (-250,-125) has its right and top edges flush with that corner.
		RectScrollRect.anchorMin = new Vector2(1, 1);
		RectScrollRect.anchorMax = new Vector2(1, 1);
		RectScrollRect.anchoredPosition3D = new Vector3(-250f, -125f, 0);
		RectScrollRect.sizeDelta = new Vector2(500, 250);
		//----------------LogContainer-------------------
		LogContainer = new GameObject("LogContainer",typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
		LogContainer.transform.SetParent(ScrollRect.transform);
		//------------Set RectTransform -----------------
		RectTransform RectLogContainer = LogContainer.GetComponent<RectTransform>();
		// Stretches across the bottom edge with a bottom pivot; the ContentSizeFitter below sets
		// the height to the rows' preferred total, so the content grows upward from the bottom of
		// the viewport.
		RectLogContainer.anchorMin = new Vector2(0, 0);
		RectLogContainer.anchorMax = new Vector2(1, 0);
		RectLogContainer.pivot = new Vector2(0.5f,0);
		RectLogContainer.sizeDelta = new Vector2(0, 0);
		RectLogContainer.anchoredPosition3D = new Vector3(0,0,0);
		LogContainer.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		// Lets each row keep its own preferred height instead of sharing the container height.
		LogContainer.GetComponent<VerticalLayoutGroup> ().childForceExpandHeight = false;
		//-----------------SCROLLBAR---------------------
		GameObject Scrollbar = new GameObject("Scrollbar",typeof(CanvasRenderer),
			typeof(Scrollbar),typeof(Image));
		Scrollbar.transform.SetParent(ScrollRect.transform);
		// Full-height strip on the right edge, 8 wide; x -4 centres it so its right side meets the
		// panel's right edge.
		Scrollbar.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
		Scrollbar.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		Scrollbar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-4f,0,0);
		Scrollbar.GetComponent<RectTransform>().sizeDelta = new Vector2(8, 0);
		//-----------------SlidingArea---------------------
		GameObject SlidingArea = new GameObject("SlidingArea",typeof(RectTransform));
		SlidingArea.transform.SetParent(Scrollbar.transform);
		SlidingArea.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
		SlidingArea.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		SlidingArea.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
		// Negative size shrinks the sliding area by 5 in each axis relative to the scrollbar, 2.5
		// on every side.
		SlidingArea.GetComponent<RectTransform>().sizeDelta = new Vector2(-5, -5);
		//-----------------Handle---------------------
		GameObject Handle = new GameObject("Handle",typeof(RectTransform),typeof(Image));
		Handle.transform.SetParent(SlidingArea.transform);
		RectTransform RectHandle = Handle.GetComponent<RectTransform>();
		RectHandle.anchorMin = new Vector2(0, 0);
		RectHandle.anchorMax = new Vector2(1, 1);
		RectHandle.anchoredPosition3D = new Vector3(0, 0, 0);
		RectHandle.sizeDelta = new Vector2(-5, -5);
		Image Imghandle = Handle.GetComponent<Image>();
		Imghandle.color = new Color(0,1,0,0.5f);
		// This replaces the -5,-5 set above, so the handle reaches 2.5 past the sliding area on
		// each side.
		RectHandle.sizeDelta = new Vector2(5, 5);
		//-----------------ScaleWindows---------------------
		ScaleWindows = new GameObject("ScaleWindows",typeof(RectTransform),typeof(EventTrigger),
			typeof(CanvasRenderer),typeof(Image));
		ScaleWindows.transform.SetParent(ConsoleLogAM.transform);
		ScaleWindows.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
		ScaleWindows.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		RectTransform RectScaleWindows = ScaleWindows.GetComponent<RectTransform>();
		RectScaleWindows.sizeDelta = new Vector2(30, 30);
		// Rect size is read just after sizeDelta was set; with point anchors width and height
		// equal 500 and 250, giving (-485,-235), which centres this 30x30 square on the scroll
		// view's bottom-left corner.
		RectScaleWindows.anchoredPosition3D = new Vector3(-RectScrollRect.rect.width+15,-RectScrollRect.rect.height+15,0);
		Image ImgScaleWindows = ScaleWindows.GetComponent<Image>();
		// Alpha 0 hides the square but leaves the image as a raycast target, so its EventTrigger
		// can still receive pointer events.
		ImgScaleWindows.color = new Color(1,1,1,0);
		//-----------------Setting---------------------
		GameObject BtnSetting = new GameObject("BtnSetting",	typeof(Image),
			typeof(Button));
		BtnSetting.transform.SetParent(ScrollRect.transform);
		Button BtnSettingButton = BtnSetting.GetComponent<Button>();
		RectTransform RectBtnSetting = BtnSetting.GetComponent<RectTransform>();
		// Anchored at the bottom-right with a bottom pivot and y -30, so the 30-high button sits
		// just below the panel, centred 15 in from its right edge.
		RectBtnSetting.anchorMin = new Vector2(1, 0);
		RectBtnSetting.anchorMax = new Vector2(1, 0);
		RectBtnSetting.pivot = new Vector2(0.5f,0);
		RectBtnSetting.sizeDelta = new Vector2(30,30);
		RectBtnSetting.anchoredPosition3D = new Vector3(-15,-30,0);
		// The lambda reads the static field at click time, by which point SettingPanel has been
		// created further down this method.
		BtnSettingButton.onClick.AddListener (delegate {
			SettingPanel.SetActive(true);
		});
		//-----------------DEFINED---------------------
		Scrollbar.GetComponent<Scrollbar> ().targetGraphic = Imghandle;
		Scrollbar.GetComponent<Scrollbar> ().handleRect = RectHandle;
		ScrollRect.GetComponent<ScrollRect> ().content = RectLogContainer;
		ScrollRect.GetComponent<ScrollRect> ().horizontal = false;
		ScrollRect.GetComponent<ScrollRect> ().verticalScrollbar = Scrollbar.GetComponent<Scrollbar>();


		// Added once the scroll view is wired; the settings panel and its toggles are built after
		// this.
		ConsoleLogAM.AddComponent<DeviceConsole>();

		//----------------SettingPanel-------------------
		SettingPanel = new GameObject("settingPanel",	typeof(Image));
		SettingPanel.transform.SetParent(ConsoleLogAM.transform);
		// Starts hidden; the settings button shows it and the X button hides it.
		SettingPanel.SetActive (false);
		RectTransform RectSettingPanel = SettingPanel.GetComponent<RectTransform>();
		// Offsets are set while the anchors are still centred; changing anchors keeps sizeDelta
		// (-400,-140) and anchoredPosition (0,0), so the panel ends up as the whole canvas inset
		// 200 horizontally and 70 vertically.
		RectSettingPanel.offsetMax = new Vector2(-200, -70);
		RectSettingPanel.offsetMin = new Vector2(200, 70);
		RectSettingPanel.anchorMax = new Vector2 (1, 1);
		RectSettingPanel.anchorMin = new Vector2 (0, 0);

		// Decremented before each call, so toggles sit at -30, -60, -90 and so on from the panel's
		// top, 30 apart, in SETLOG's enumeration order.
		int yy = 0;
		foreach (KeyValuePair<string,bool> setPanel in DeviceConsole.SETLOG)
		{
			yy -= 30;
			CreateSettingPanel (setPanel.Key, setPanel.Value,yy);
		}

		//-----------------Button Close---------------------
		GameObject BtnClose = new GameObject("BtnClose",	typeof(Text),
			typeof(Button));
		// A Text serves as the graphic the Button receives clicks on; the 30x30 "X" sits in the
		// panel's top-right corner.
		BtnClose.transform.SetParent(SettingPanel.transform);
		Text BtnCloseText = BtnClose.GetComponent<Text>();
		Button BtnCloseButton = BtnClose.GetComponent<Button>();
		RectTransform RectBtnClose = BtnClose.GetComponent<RectTransform>();
		RectBtnClose.anchorMax = new Vector2 (1, 1);
		RectBtnClose.anchorMin = new Vector2 (1, 1);
		RectBtnClose.sizeDelta = new Vector2 (30, 30);
		RectBtnClose.anchoredPosition3D = new Vector3 (-15, -15, 0);
		BtnCloseText.text = "X";
		Font btnFts = Resources.GetBuiltinResource<Font>("Arial.ttf");
		BtnCloseText.font = btnFts; 
		BtnCloseText.lineSpacing = 1;
		BtnCloseText.color = new Color(0, 0, 0, 1);
		BtnCloseText.alignment = TextAnchor.MiddleCenter;
		BtnCloseButton.onClick.AddListener (delegate {
			SettingPanel.SetActive(false);
		});
		//-----------------Button Save---------------------
		GameObject BtnSave = new GameObject("BtnSave",	typeof(Text),
			typeof(Button));
		BtnSave.transform.SetParent(SettingPanel.transform);
		Text BtnSaveText = BtnSave.GetComponent<Text>();
		Button BtnSaveButton = BtnSave.GetComponent<Button>();
		RectTransform RectBtnSave = BtnSave.GetComponent<RectTransform>();
		RectBtnSave.anchorMax = new Vector2 (1, 1);
		RectBtnSave.anchorMin = new Vector2 (1, 1);
		RectBtnSave.sizeDelta = new Vector2 (60, 30);
		// Centred 70 in from the right, the 60-wide Save button spans 40 to 100 from the edge,
		// left of the close button's 0 to 30.
		RectBtnSave.anchoredPosition3D = new Vector3 (-70, -15, 0);
		BtnSaveText.text = "Save";
		Font BtnSaveFts = Resources.GetBuiltinResource<Font>("Arial.ttf");
		BtnSaveText.font = BtnSaveFts; 
		BtnSaveText.lineSpacing = 1;
		BtnSaveText.color = new Color (0, 0, 0, 1);
		BtnSaveText.alignment = TextAnchor.MiddleCenter;
		BtnSaveButton.onClick.AddListener (delegate {
			DeviceConsole.SaveLog();
		});
		//-----------------END SettingPanel---------------------
	}
	/// <summary>
	/// Builds one toggle (Toggle &gt; Background &gt; Checkmark, plus Label) inside SettingPanel,
	/// so CreateUI must have created SettingPanel first; yy is the vertical offset from the panel's
	/// top.
	/// </summary>
	public void CreateSettingPanel(string nameKey, bool val,int yy)
	{
		GameObject Toggle = new GameObject ("Toggle", typeof(Image), typeof(Toggle));
		GameObject Background = new GameObject ("Background", typeof(Image));
		GameObject Checkmark = new GameObject ("Checkmark", typeof(Image));
		GameObject Label = new GameObject ("Label", typeof(Text));

		Toggle.transform.SetParent (SettingPanel.transform);
		Background.transform.SetParent (Toggle.transform);
		Checkmark.transform.SetParent (Background.transform);
		Label.transform.SetParent (Toggle.transform);

		Text textSetting = Label.GetComponent<Text> ();
		textSetting.text = nameKey;
		Font arial = Resources.GetBuiltinResource<Font>("Arial.ttf");
		textSetting.font = arial;
		textSetting.lineSpacing = 1;
		textSetting.alignment = TextAnchor.MiddleLeft;
		textSetting.color = new Color (0, 0, 0, 1);

		// These stretch anchors are replaced further down, where the label is moved beside the
		// toggle.
		RectTransform labelRect = textSetting.GetComponent<RectTransform> ();
		labelRect.anchorMin = new Vector2 (0, 0);
		labelRect.anchorMax = new Vector2 (1, 1);

		Image CheckmarkImage = Checkmark.GetComponent<Image> ();
		CheckmarkImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (10, 10);
		CheckmarkImage.color = new Color(0, 0, 0, 1);
		CheckmarkImage.type = Image.Type.Simple;


		Image BackgroundImage = Background.GetComponent<Image> ();
		BackgroundImage.type = Image.Type.Sliced;
		Background.GetComponent<RectTransform> ().sizeDelta = new Vector2 (10, 10);

		// Anchored at the toggle's right-middle, the 90x30 label centred 50 out spans from 5 to 95
		// past the toggle's right edge.
		labelRect.anchorMin = new Vector2 (1,0.5f);
		labelRect.anchorMax = new Vector2 (1,0.5f);
		labelRect.sizeDelta = new Vector2 (90,30);
		labelRect.anchoredPosition3D = new Vector3 (50,0,0);

		Toggle ToggleToggle = Toggle.GetComponent<Toggle>();
		ToggleToggle.transition = Selectable.Transition.ColorTint;
		ToggleToggle.targetGraphic = BackgroundImage;
		// Set before the listener is added, so the initial value does not trigger it.
		ToggleToggle.isOn = val;
		ToggleToggle.graphic = CheckmarkImage;
		// Anchored at the panel's top-left: a 30x30 box centred 40 in from the left and yy down.
		ToggleToggle.GetComponent<RectTransform>().anchorMax = new Vector2(0,1);
		ToggleToggle.GetComponent<RectTransform>().anchorMin = new Vector2(0,1);
		ToggleToggle.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(40,yy,0);
		ToggleToggle.GetComponent<RectTransform>().sizeDelta = new Vector2(30,30);
		// Flips the stored flag instead of copying the toggle's new value. A click turning isOn
		// from true to false flips SETLOG to false, then assigns the same false back, raising no
		// second event; the two stay in step because val came from SETLOG.
		ToggleToggle.onValueChanged.AddListener (delegate {
			DeviceConsole.SETLOG[nameKey] = (DeviceConsole.SETLOG[nameKey])? false : true;
			ToggleToggle.isOn = DeviceConsole.SETLOG[nameKey];
			Debug.Log(DeviceConsole.SETLOG[nameKey]);
		});
	}

	//Unity Log
	static public GameObject LogItem(int typelog)
	{
		// Row background with a VerticalLayoutGroup so the row sizes to its text child; it is
		// returned unparented, anchored at the bottom-left.
		GameObject UILoG = new GameObject("UILoG", typeof(Image), typeof(VerticalLayoutGroup));
		GameObject TextLoG = new GameObject("TextLoG", typeof(Text));
		Text TextLoGText = TextLoG.GetComponent<Text>();
		Font arial = Resources.GetBuiltinResource<Font>("Arial.ttf");
		TextLoGText.font = arial;
		TextLoGText.lineSpacing = 1;
		TextLoGText.alignment = TextAnchor.MiddleLeft;
		TextLoGText.color = new Color32(0, 255, 0, 255);



		TextLoG.transform.SetParent(UILoG.transform);
		//----------------Set RectTransform------------------
		RectTransform UILoGRect = UILoG.GetComponent<RectTransform>();
		UILoGRect.anchorMax = new Vector2(0, 0);
		UILoGRect.anchorMin = new Vector2(0, 0);
		UILoGRect.anchoredPosition3D = new Vector3(0,0,0);
		Image imgUILog = UILoG.GetComponent<Image>();
		// Codes 1, 5 and anything unlisted give translucent black, 2 yellow, 3 red, 6 teal, all at
		// alpha 70/255 (about 0.27); 4 is opaque and almost black.
		if (typelog == 1) {
			imgUILog.color = new Color32 (0, 0, 0, 70); 
		} else if (typelog == 2) {
			imgUILog.color = new Color32 (255, 255, 0, 70); 
		} else if (typelog == 3) {
			imgUILog.color = new Color32 (255, 0, 0, 70); 
		}else if (typelog == 4) {
			imgUILog.color = new Color32 (1, 1, 1, 255); 
		}else if (typelog == 5) {
			imgUILog.color = new Color32 (0, 0, 0, 70); 
		}else if (typelog == 6) {
			imgUILog.color = new Color32 (0, 170, 170, 70); 
		}else{
			imgUILog.color = new Color32 (0, 0, 0, 70); 
		}



		// Neither the row nor its text takes pointer raycasts.
		TextLoGText.raycastTarget = false;
		imgUILog.raycastTarget = false;

		return UILoG;
	}
}
