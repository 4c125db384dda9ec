/*
 * Wires the HUD's buttons and toggles to private handlers found by reflection. A Button named
 * XButton calls onX, and a Toggle named XToggle calls onX(bool). A PointerDown entry in an
 * EventTrigger calls on<name>Down with the event data. Each frame it writes whole seconds since
 * the level loaded into three AtlasLabels and turns raw mouse presses into character actions.
 * Pause and resume show or hide the pause panel and set the time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Reflection;

/// <summary>
/// Class of Hud Handler .
/// </summary>
/// <description>
/// Hud Handler manges game GUI, including ctrl panel, menu panel .
/// </description>
public class HudHandler : MonoBehaviour {
	private GameObject mPausePanel;

	private AtlasLabel mScoreLabel;
	private AtlasLabel mDistanceLabel;
	private AtlasLabel mGoldLabel;

	void Start()
	{
		System.Type thisType=this.GetType();
		
		string methodName = string.Empty;
		MethodInfo methodInfo = null;
		System.Delegate delg = null;
		Selectable[] items = GetComponentsInChildren<Selectable>(true);
		foreach (Selectable item in items)
		{
			if (item is Button) {
				// Replace removes every occurrence of "Button" from the name; for example,
				// CtrlJumpButton becomes onCtrlJump.
				methodName = "on"+item.name.Replace("Button", string.Empty);
				
				methodInfo =  thisType.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
				if(methodInfo != null)
				{
					// Because throwOnBindFailure is false, a handler with the wrong signature
					// gives a null delegate instead of an exception.
					delg = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction),this, methodInfo, false);
					(item as Button).onClick.AddListener(delg as UnityEngine.Events.UnityAction);
				}
				else
				{
					Debug.LogWarning("No method named:" + methodName);
				}
			} else if (item is Toggle) {
				methodName = "on"+item.name.Replace("Toggle", string.Empty);
				
				methodInfo = thisType.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
				if(methodInfo != null)
				{
					delg = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<bool>),this, methodInfo, false);
					(item as Toggle).onValueChanged.AddListener(delg as UnityEngine.Events.UnityAction<bool>);
				}
				else
				{
					Debug.LogWarning("No method named:" + methodName);
				}
			}

			// Runs for every Selectable, not only buttons and toggles.
			BindEvent(item);
		}

		// These must be direct children with exactly these names. Otherwise FindChild returns null
		// and the .gameObject access throws.
		mPausePanel = transform.FindChild("PausePanel").gameObject;
		mScoreLabel = transform.FindChild("ScoreLabel").gameObject.GetComponent<AtlasLabel>();
		mDistanceLabel = transform.FindChild("DistanceLabel").gameObject.GetComponent<AtlasLabel>();
		mGoldLabel = transform.FindChild("GoldLabel").gameObject.GetComponent<AtlasLabel>();
	}

	void Update()
	{
		if(mScoreLabel != null)
		{
			mScoreLabel.Text = (int)Time.timeSinceLevelLoad + "p";
		}
		if (mDistanceLabel != null) 
		{
			mDistanceLabel.Text = ((int)Time.timeSinceLevelLoad).ToString();
		}

		if (mGoldLabel != null) 
		{
			mGoldLabel.Text = ((int)Time.timeSinceLevelLoad).ToString();
		}
		// Raw clicks act only while no UI object is selected and the camera is past x = 0. A left
		// click on the left half of the screen jumps, a left click on the right half or a right
		// click attacks, and a middle click reloads scene 0.
		if (EventSystem.current.currentSelectedGameObject == null) 
		{
			if(Camera.main.transform.position.x > 0)
			{
				if (Input.GetMouseButtonDown (0)) {
					if (Input.mousePosition.x < Screen.width * 0.5f) {
						Character.current.DoJump ();
					} else {
						Character.current.DoAttack ();
					}
				}

				if (Input.GetMouseButtonDown (1)) {
					Character.current.DoAttack ();
				}

				if (Input.GetMouseButtonDown (2)) {
					Application.LoadLevel (0);
				}
			}
		}

	}

	void BindEvent(Selectable item)
	{
		string methodName = null;
		MethodInfo methodInfo = null;
		System.Delegate delg = null;

		EventTrigger eventTrigger = item.GetComponent<EventTrigger>();
		if (eventTrigger == null)
			return;
		
		foreach (EventTrigger.Entry entry in eventTrigger.triggers) {
			if (entry.eventID == EventTriggerType.PointerDown) {
				// Uses the full item name, so CtrlJumpButton maps to onCtrlJumpButtonDown.
				methodName = "on" + item.name + "Down";
				methodInfo = GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
				if(methodInfo != null)
				{
					delg = System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<BaseEventData>),this, methodInfo, false);
					entry.callback.AddListener(delg as UnityEngine.Events.UnityAction<BaseEventData>);
				}
				else
				{
					Debug.LogWarning("No method named:" + methodName);
				}
			}
		}
	}

	private void onCtrlJump()
	{
	}

	private void onCtrlAttack()
	{
	}

	private void onPause()
	{
		mPausePanel.SetActive (true);
		// A time scale of 0 also stops Core from reading gestures.
		Time.timeScale = 0;
	}

	private void onResume()
	{
		mPausePanel .SetActive (false);
		Time.timeScale = 1;
	}

	private void onRestart()
	{
		// Time.timeScale is global and loading a scene does not reset it, so it is set back to 1
		// here.
		Application.LoadLevel (0);
		Time.timeScale = 1;
	}

	private void onHome()
	{
		Application.LoadLevel (0);
		Time.timeScale = 1;
	}

	private void onMusic(bool isOn)
	{
		print (isOn ? "ON" : "OFF");
	}

	private void onSound(bool isOn)
	{

	}

	private void onCtrlJumpButtonDown( BaseEventData eventData)
	{
		Character.current.DoJump ();
	}

	private void onCtrlAttackButtonDown( BaseEventData eventData)
	{
		Character.current.DoAttack ();
	}
}
