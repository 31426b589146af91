// Stand-in for NGUI's UIButton and UIButtonMessage: plain, only what the project calls.
using System;
using UnityEngine;

// NGUI delivers OnPress(bool), OnClick() and OnHover(bool) to the pressed object with SendMessage.
public class UIButton : MonoBehaviour
{
	protected virtual void OnPress(bool isPressed)
	{
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	// Holds the project's AnimationOrTween.UITrigger (that enum lives in the game assembly, which this one cannot
	// reference); matched by name. Null means OnClick, NGUI's default.
	public Enum trigger;

	void OnClick() { Fire("OnClick", null); }
	void OnPress(bool isPressed) { Fire("OnPress", isPressed); }
	void OnHover(bool isOver) { Fire("OnHover", isOver); }

	// "OnPress" fires on press and release; "OnPressTrue"/"OnPressFalse" on one of them (likewise OnHover).
	void Fire(string message, bool? state)
	{
		string wanted = trigger == null ? "OnClick" : trigger.ToString();
		bool match = wanted == message || (state != null && wanted == message + (state.Value ? "True" : "False"));
		if (!enabled || !match || string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}
