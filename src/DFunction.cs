using UnityEngine;

/// <summary>
/// Small helpers shared by the data classes and the screens.
/// </summary>
public static class DFunction {

	/// <summary>
	/// The text of a data file in Resources, e.g. "weapon" or "level/level12".
	/// </summary>
	public static string GetJsonFromFile(string name) {
		TextAsset file = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		return file.text;
	}

	/// <summary>
	/// Data files number bonus types in the order of DataManager.TypeBonus, from 0.
	/// </summary>
	public static DataManager.TypeBonus GetTypeBonus(int number) {
		return (DataManager.TypeBonus)number;
	}

	/// <summary>
	/// 0 helmet, 1 armour, 2 ring.
	/// </summary>
	public static DataManager.TypeEquip GetTypeEquip(int number) {
		return (DataManager.TypeEquip)number;
	}

	/// <summary>
	/// The stat icon of a bonus type, e.g. "icon_hp" or "icon_aura_atk".
	/// </summary>
	public static string GetSpriteIconNumeral(DataManager.TypeBonus typeBonus) {
		return "icon_" + typeBonus.ToString().ToLower();
	}

	public static void SetText(tk2dTextMesh textMesh, string text) {
		Common.UpdateText(textMesh, text);
	}

	/// <summary>
	/// owner is the calling screen object; the sprite is changed the same way for every caller.
	/// </summary>
	public static void SetSprite(tk2dSprite sprite, string spriteName, GameObject owner) {
		sprite.SetSprite(spriteName);
	}

	public static void EnableClickButton(tk2dUIItem button) {
		button.enabled = true;
	}

	public static void DisableClickButton(tk2dUIItem button) {
		button.enabled = false;
	}
}
