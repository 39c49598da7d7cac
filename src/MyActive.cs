/*
 * HUD widget for the current player entity's active ability. Awake publishes the static Instance
 * that Active.Apply enables. OnEnable fills in the hotkey label and the ability icon. Update
 * shrinks the width of a sliced sprite to show how far the cooldown has progressed.
 */
using UnityEngine;
using Assets.Code;
using Code.Core.Client.UI.Scripts;
using Assets.Code.UI.Settings;
using Assets.Code.Generic;
using Assets.Code.GameLogic.Things.Abilities;

public class MyActive : MonoBehaviour
{
	public tk2dSlicedSprite slided;
	public Icon icon;
	public tk2dTextMesh HotKey;

	private Vector2 maxTile;

	public static MyActive Instance;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// The sprite's width at Start is the full bar, so the bar must be full-sized in the scene
		// when the game starts.
		maxTile = slided.dimensions;
	}

	void OnEnable()
	{
		if (PlayerController.Instance != null)
		{
			LivingEntity p = PlayerController.Instance.CurrentLivingEntity;

			// The stored Action2 setting is cast to KeyCode so its enum name can be shown as the
			// label.
			HotKey.text = ((KeyCode)Monosingleton<Controls>.Instance.Get(Controls.Setting.Action2)).ToString();

			if (p != null && p.Active != null)
			{
				icon.Texture = p.Active.Icon;
			}
		}
	}

	void Update()
	{
		if (PlayerController.Instance != null)
		{
			LivingEntity p = PlayerController.Instance.CurrentLivingEntity;

			if (p != null && p.Active != null)
			{
				// With Cooldown 10 and ActiveCooldown 4: (10 − 4) / 10 = 0.6, so the bar is 60% of
				// maxTile.x wide. An ActiveCooldown of 0 gives the full width.
				slided.dimensions = new Vector2((p.Active.Cooldown - p.ActiveCooldown) / p.Active.Cooldown * maxTile.x, maxTile.y);
			}
		}
	}

	public void WasActivated()
	{
	}
}
