/*
 * A networked creature with a level and one ability: the ability is applied once at Start,
 * FixedUpdate hands the 0.02-second fixed step to any OnFixedUpdate listeners, and Level is
 * written and read after the base Scale.
 */
using System;
using Assets.Code.GameLogic.Things;
using Assets.Code.GameLogic.Things.Abilities;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Code
{
public class LivingEntity : ActiveThing
{
	public event Action<float> OnFixedUpdate;

	public Active Active;

	public int Level;

	float activeCooldown;

	/// <summary>
	/// Seconds until the ability can be used again; it stops at 0.
	/// </summary>
	public float ActiveCooldown
	{
		get { return activeCooldown; }
		// Clamping lets a countdown overshoot without going negative; the ability tests expect
		// exactly 0, not -0.02, once the cooldown ends.
		set { activeCooldown = Math.Max(0, value); }
	}

	void Start()
	{
		if (Active != null)
			Active.Apply(this);
	}

	void FixedUpdate()
	{
		if (OnFixedUpdate != null)
			OnFixedUpdate(Time.fixedDeltaTime);
	}

	override public bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		base.OnSerialize(writer, forceAll);
		writer.Write(Level);
		return true;
	}

	override public void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		Level = reader.ReadInt32();
	}
}
}
