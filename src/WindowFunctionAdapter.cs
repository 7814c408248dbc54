/*
 * Wraps a parameterless ScreenCallback as the GUI.WindowFunction that GUI.Window needs; Invoke
 * ignores the window id.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class WindowFunctionAdapter
{
	protected ScreenCallback screenCallback;

	public WindowFunctionAdapter(ScreenCallback from)
	{
		screenCallback = from;
	}

	public void Invoke(int id)
	{
		screenCallback();
	}

	public static GUI.WindowFunction Adapt(ScreenCallback from)
	{
		return new GUI.WindowFunction(new WindowFunctionAdapter(from).Invoke);
	}
}
