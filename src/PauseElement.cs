using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so the pause-menu toggles and groups can be assigned in the Inspector as one nested
/// field.
/// </summary>
[System.Serializable]
public class PauseElement {
	/// <summary>
	/// 音效开关
	/// </summary>
	public Toggle musicEffectToggle;
	/// <summary>
	/// 音乐开关
	/// </summary>
	public Toggle musicToggle;

	/// <summary>
	/// 光环开关
	/// </summary>
	public Toggle haloToggle;
	/// <summary>
	/// FPS开关
	/// </summary>
	public Toggle fpsToggle;

	/// <summary>
	/// 相机模式切换开关
	/// </summary>
	public Toggle fixedModeToggle;
	/// <summary>
	/// 相机模式切换开关
	/// </summary>
	public Toggle freeModeToggle;
	
	/// <summary>
	/// ToggleGroup
	/// </summary>
	public ToggleGroup isFixedModeToggleGroup;
	/// <summary>
	/// Group for the fixed camera angle choices fixed90 and fixed45.
	/// </summary>
	public ToggleGroup fixedAngleToggleGroup;
	/// <summary>
	/// 90度
	/// </summary>
	public Toggle fixed90;
	/// <summary>
	/// 45度
	/// </summary>
	public Toggle fixed45;
}
