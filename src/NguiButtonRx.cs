/*
 * Turns NGUI's OnPress and OnClick messages into one stream. Each message records its kind in
 * state and pushes this component to subscribers, so they must read state to tell a press from a
 * click.
 */
using System;
using UnityEngine;
using UniRx;

/// <summary>
/// NGUIボタンの押下・離す・クリックをストリームで流す
/// </summary>
public class NguiButtonRx : MonoBehaviour
{
	public enum ButtonState
	{
		Press,
		Release,
		Click
	}

	public int id;
	public UIButton button;
	public ButtonState state;

	/// <summary>
	/// Created on the first read of OnButtonClickObservable. Messages that arrive before then only
	/// update state.
	/// </summary>
	private Subject<NguiButtonRx> buttonSubject;

	public IObservable<NguiButtonRx> OnButtonClickObservable
	{
		get
		{
			if(buttonSubject == null)
			{
				buttonSubject = new Subject<NguiButtonRx>();
			}
			return buttonSubject;
		}
	}

	void OnPress(bool isPressed)
	{
		state = isPressed ? ButtonState.Press : ButtonState.Release;
		if(buttonSubject != null) buttonSubject.OnNext(this);
	}

	void OnClick()
	{
		state = ButtonState.Click;
		if(buttonSubject != null) buttonSubject.OnNext(this);
	}
}
