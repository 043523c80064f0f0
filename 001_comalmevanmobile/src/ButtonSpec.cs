/// <summary>
/// Delegate type for a press callback that receives one object of data and returns nothing.
/// </summary>
internal delegate void ButtonPressed(object data);
