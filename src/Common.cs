/*
 * Static helpers that update tk2d text and progress bars and dress a Spine SkeletonAnimation for a
 * weapon, armor or helmet. ChangeGun and ChangeAmor follow the same path. They clear leftover
 * attachments, including every gun and hand slot through SetAllGunHide, then look up the weapon in
 * DataManager.weaponManager. They attach only the hand and gun images that match its grip type.
 * Attachment names are built by appending an armor, gun or helmet id to a fixed stem. ChangeGun
 * also plays a change animation and falls back to the worn armor, while ChangeAmor only swaps
 * images.
 */
using UnityEngine;

public class Common : MonoBehaviour {

	/// <summary>
	/// maxChars is set to the text's exact length so no character is cut off, and Commit then
	/// applies both changes to the mesh.
	/// </summary>
	public static void UpdateText(tk2dTextMesh textMesh, string text) {
		textMesh.text = text;
		textMesh.maxChars = text.Length;
		textMesh.Commit();
	}
	
	/// <summary>
	/// ClipRect is in normalized units, so val is the visible fraction from the left edge: 0.25
	/// shows the left quarter and 1 shows the whole bar.
	/// </summary>
	public static void UpdateProgressBar(tk2dClippedSprite progress, float val) {
		progress.ClipRect = new Rect(0, 0, val, 1);
	}
	
	//change gun when user tap on user interface
	//gun id from 1 to 10
	//is_stand = 1 show char to screen
	public static bool ChangeGun(SkeletonAnimation skeletonAnim, int idGun, bool isStand, int idAmor)
	{
		// Both gun entry points start by emptying these two slots, and SetAllGunHide empties the
		// rest, so no image from the previous weapon stays on screen.
		skeletonAnim.skeleton.SetAttachment("char_animation_13", null);
		skeletonAnim.skeleton.SetAttachment("char_animation_16", null);
		// An idAmor below 1 means use what is worn: the equipped armor's id, or 1 when no armor is
		// equipped. For example, idAmor 0 with armor id 3 worn gives char_body_3.
		if (idAmor < 1) {
			idAmor = 1;
			if (DataManager.character.GetArmor() != null) {
				idAmor = DataManager.character.GetArmor().GetId();
			}
		}
		
		skeletonAnim.skeleton.SetAttachment("char_body", "char_body_"+idAmor);
		// Every gun, hand and effect slot is hidden first because only the slots of the new grip
		// type are set again. Without this, a two-hand gun could stay visible beside a new
		// one-hand gun.
		SetAllGunHide(skeletonAnim);
		DWeapon weapon = DataManager.weaponManager.GetWeaponById(idGun);
		// The weapon's grip type picks one of three branches. Any other type sets no hand or gun,
		// leaving them hidden.
		if (weapon.GetTypeWeapon() == DWeapon.TypeWeapon.OneHand)
		{
			// Gun 9 also shows the bullet_9 attachment, which SetAllGunHide otherwise keeps
			// hidden.
			if (idGun == 9) {
				skeletonAnim.skeleton.SetAttachment("char_righthand1", "char_righthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("bullet_9", "bullet_9");
			} else {
				skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_righthand1", "char_righthand1_"+idAmor);
			}
			skeletonAnim.skeleton.SetAttachment("gun_onehand", "gun_"+idGun);
			skeletonAnim.state.SetAnimation(0, "change_gun_one", false);
		}
		else if (weapon.GetTypeWeapon()  == DWeapon.TypeWeapon.TwoHand)
		{
			skeletonAnim.skeleton.SetAttachment("gun_twohand", "gun_"+idGun);
			// Gun 8 puts the second left-hand image into the char_lefthand3 slot rather than
			// char_lefthand2.
			if (idGun == 8) {
				skeletonAnim.skeleton.SetAttachment("char_righthand2", "char_righthand2_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand3", "char_lefthand2_"+idAmor);
			} else {
				skeletonAnim.skeleton.SetAttachment("char_righthand2", "char_righthand2_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand2", "char_lefthand2_"+idAmor);
				
			}
			skeletonAnim.state.SetAnimation(0, "change_gun_two", false);
		}
		else if (weapon.GetTypeWeapon() == DWeapon.TypeWeapon.DualHand)
		{
			// Dual-hand guns show the same gun image in both the left and right dual slots, with
			// the one-hand left arm and the third right arm.
			skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
			skeletonAnim.skeleton.SetAttachment("char_righthand3", "char_righthand3_"+idAmor);
			skeletonAnim.skeleton.SetAttachment("gun_dualhand_left", "gun_"+idGun);
			skeletonAnim.skeleton.SetAttachment("gun_dualhand_right", "gun_"+idGun);
			skeletonAnim.state.SetAnimation(0, "change_gun_dual", false);
		}
	
		// The change animation plays once on track 0. With isStand, a looping idle_top is queued
		// to follow it.
		if (isStand)
		{
			skeletonAnim.state.AddAnimation(0, "idle_top", true,0);
		}
		
		// Always returns true.
		return true;
	}
	
	
	
	public static  bool ChangeAmor(SkeletonAnimation skeletonAnim, int idGun, int idAmor)
	{
		// Same attachment setup as ChangeGun, but idAmor is used exactly as given, with no
		// fallback to the worn armor. No animation is started, so the current pose keeps playing.
		skeletonAnim.skeleton.SetAttachment("char_animation_13", null);
		skeletonAnim.skeleton.SetAttachment("char_animation_16", null);

		skeletonAnim.skeleton.SetAttachment("char_body", "char_body_"+idAmor);
		SetAllGunHide (skeletonAnim);
		DWeapon weapon = DataManager.weaponManager.GetWeaponById(idGun);
		if (weapon.GetTypeWeapon() == DWeapon.TypeWeapon.OneHand)
		{
			if (idGun == 9) {
				skeletonAnim.skeleton.SetAttachment("char_righthand1", "char_righthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("bullet_9", "bullet_9");
			} else {
				skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_righthand1", "char_righthand1_"+idAmor);
			}
			skeletonAnim.skeleton.SetAttachment("gun_onehand", "gun_"+idGun);
		}
		else if (weapon.GetTypeWeapon()  == DWeapon.TypeWeapon.TwoHand)
		{
			skeletonAnim.skeleton.SetAttachment("gun_twohand", "gun_"+idGun);
			if (idGun == 8) {
				skeletonAnim.skeleton.SetAttachment("char_righthand2", "char_righthand2_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand3", "char_lefthand2_"+idAmor);
			} else {
				skeletonAnim.skeleton.SetAttachment("char_righthand2", "char_righthand2_"+idAmor);
				skeletonAnim.skeleton.SetAttachment("char_lefthand2", "char_lefthand2_"+idAmor);
				
			}

		}
		else if (weapon.GetTypeWeapon() == DWeapon.TypeWeapon.DualHand)
		{
			skeletonAnim.skeleton.SetAttachment("char_lefthand1", "char_lefthand1_"+idAmor);
			skeletonAnim.skeleton.SetAttachment("char_righthand3", "char_righthand3_"+idAmor);
			skeletonAnim.skeleton.SetAttachment("gun_dualhand_left", "gun_"+idGun);
			skeletonAnim.skeleton.SetAttachment("gun_dualhand_right", "gun_"+idGun);

		}
		
		return true;
	}
	
	public static void ChangeHelmet(SkeletonAnimation skeletonAnim)
	{
		// char_head2 is emptied first because only helmet 11 fills it. Otherwise its second piece
		// would remain after switching to another helmet.
		skeletonAnim.skeleton.SetAttachment("char_head2", null);
		// Falls back to helmet id 1 when DataManager.character has no helmet equipped.
		int idEquip = 1;
		if (DataManager.character.GetHelmet() != null) {
			idEquip = DataManager.character.GetHelmet().GetId();
		}
		// Helmet 11 is split across two slots, char_head1_11 and char_head2_11, while every other
		// id uses one char_head_<id> image.
		if (idEquip == 11) {
			skeletonAnim.skeleton.SetAttachment("char_head", "char_head1_"+idEquip);
			skeletonAnim.skeleton.SetAttachment("char_head2", "char_head2_"+idEquip);
		} else {
			skeletonAnim.skeleton.SetAttachment("char_head", "char_head_"+idEquip);
		}
	}
	
	/// <summary>
	/// Same as the overload above, but the caller supplies the helmet id: 4 gives char_head_4.
	/// </summary>
	public static void ChangeHelmet(SkeletonAnimation skeletonAnim, int idHelmet) {
		skeletonAnim.skeleton.SetAttachment("char_head2", null);
		if (idHelmet == 11) {
			skeletonAnim.skeleton.SetAttachment("char_head", "char_head1_"+idHelmet);
			skeletonAnim.skeleton.SetAttachment("char_head2", "char_head2_"+idHelmet);
		} else {
			skeletonAnim.skeleton.SetAttachment("char_head", "char_head_"+idHelmet);
		}		
	}
		
	/// <summary>
	/// Empties every gun, hand, firing-effect, motion and bullet slot. ChangeGun and ChangeAmor
	/// rely on this before showing only the slots for the new weapon.
	/// </summary>
	public static void SetAllGunHide(SkeletonAnimation skeletonAnim)
	{
		skeletonAnim.skeleton.SetAttachment("gun_onehand", null);
		skeletonAnim.skeleton.SetAttachment("gun_twohand", null);
		skeletonAnim.skeleton.SetAttachment("gun_dualhand_left", null);
		skeletonAnim.skeleton.SetAttachment("gun_dualhand_right", null);
		
		skeletonAnim.skeleton.SetAttachment("char_lefthand1", null);
		skeletonAnim.skeleton.SetAttachment("char_lefthand2", null);
		skeletonAnim.skeleton.SetAttachment("char_lefthand3", null);
		skeletonAnim.skeleton.SetAttachment("char_righthand1", null);
		skeletonAnim.skeleton.SetAttachment("char_righthand2", null);
		skeletonAnim.skeleton.SetAttachment("char_righthand3", null);
		
		skeletonAnim.skeleton.SetAttachment("effect_explosion_6", null);
		skeletonAnim.skeleton.SetAttachment("effect_explosion_7", null);
		skeletonAnim.skeleton.SetAttachment("effect_explosion_8", null);
		skeletonAnim.skeleton.SetAttachment("effect_explosion_62", null);
		skeletonAnim.skeleton.SetAttachment("effect_explosion_72", null);
		skeletonAnim.skeleton.SetAttachment("effect_explosion_82", null);

		skeletonAnim.skeleton.SetAttachment("animation_fire_1", null);
		
		skeletonAnim.skeleton.SetAttachment("motion", null);
		skeletonAnim.skeleton.SetAttachment("bullet_9", null);
	}
}
