/// <summary>
/// Panels that UIControl opens and closes; the UI buttons pass these as ints.
/// </summary>
public enum iUI
{
	modeSelect,
	option,
	tipBox,
	level,
	updateLog,
}

/// <summary>
/// The update log is shown while its key is on; once read the key holds int.MinValue.
/// </summary>
public enum iUpdateLog
{
	on,
}

/// <summary>
/// "hlevlin&lt;world&gt;" counts the unlocked level buttons: world 1 starts with one, world 2 with none.
/// </summary>
public enum iWorld
{
	@lock,
	unlock,
}

public enum iSound
{
	on,
}

public enum iBoolean
{
	no,
	yes,
}

public enum iScore
{
	zero,
}
