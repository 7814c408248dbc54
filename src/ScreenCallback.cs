/// <summary>
/// A window's content drawn by a method without parameters; WindowFunctionAdapter adapts it.
/// </summary>
internal delegate void ScreenCallback();
