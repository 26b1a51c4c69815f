/// <summary>
/// Enums naming OUYA input concepts: analog groups, axes, button actions, deadzone modes, editor
/// platforms, joystick and controller kinds, buttons, players and triggers. Explicit values fix
/// each member's integer.
/// </summary>
public enum AnalogTypes {
	Left = 0,
	Right = 1,
	DPad = 2,
	LTRT = 3,
	none = 4,
}

public enum AxisTypes {
	Horizontal = 0,
	Vertical = 1,
	DPadH = 2,
	DPadV = 3,
	none = 4,
}

public enum ButtonAction {
	Pressed = 0,
	UpFrame = 1,
	DownFrame = 2,
}

public enum DeadzoneType {
	AxialClip = 0,
	CircularClip = 1,
	CircularMap = 2,
}

public enum EditorWorkPlatform {
	MacOS = 0,
	Windows = 1,
}

public enum JoystickType {
	ps3 = 0,
	ps2 = 1,
	xbox = 2,
	ouya = 3,
	usb = 4,
	none = 5,
}

public enum OuyaAxis {
	LX = 0,
	LY = 1,
	RX = 2,
	RY = 3,
	LT = 4,
	RT = 5,
	DX = 6,
	DY = 7,
}

public enum OuyaButton {
	O = 0,
	U = 1,
	Y = 2,
	A = 3,
	LB = 4,
	RB = 5,
	L3 = 6,
	R3 = 7,
	LT = 8,
	RT = 9,
	DU = 10,
	DD = 11,
	DL = 12,
	DR = 13,
	START = 14,
	SELECT = 15,
	SYSTEM = 16,
}

public enum OuyaControllerType {
	Broadcom = 0,
	GameStick = 1,
	MogaPro = 2,
	Ouya = 3,
	PS3 = 4,
	XBox360 = 5,
	TattieBogle = 6,
	Unknown = 7,
	None = 8,
}

public enum OuyaJoystick {
	LeftStick = 0,
	RightStick = 1,
	DPad = 2,
}

public enum OuyaPlayer {
	/// <summary>
	/// None is 0, so P01 to P11 equal the player number; for example, OuyaPlayer.P01 is 1.
	/// </summary>
	None = 0,
	P01 = 1,
	P02 = 2,
	P03 = 3,
	P04 = 4,
	P05 = 5,
	P06 = 6,
	P07 = 7,
	P08 = 8,
	P09 = 9,
	P10 = 10,
	P11 = 11,
}

public enum OuyaTrigger {
	Left = 0,
	Right = 1,
}
