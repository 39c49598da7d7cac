using Assets.Code.Generic;
using Assets.Code.UI.Settings;
using UnityEngine;

namespace Assets.Code
{
public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance;

	public LivingEntity CurrentLivingEntity;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The Action2 key uses the ability once its cooldown is over.
	/// </summary>
	void Update()
	{
		LivingEntity p = CurrentLivingEntity;
		if (p != null && p.Active != null && p.ActiveCooldown <= 0 && Input.GetKey((KeyCode)Monosingleton<Controls>.Instance.Get(Controls.Setting.Action2)))
		{
			p.Active.Activate(p);
			MyActive.Instance.WasActivated();
		}
	}
}
}
