/// <summary>
/// Two callback signatures with no return value: one takes a bool, the other takes nothing.
/// </summary>
public delegate void booleanMsBoxEvent(bool value);

public delegate void simpleMsBoxEvent();
