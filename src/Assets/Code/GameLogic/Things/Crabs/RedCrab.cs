/*
 * A crab whose eating search falls back to prey when the base search leaves TargetToEat empty. The
 * fallback scans the things in its View for living entities that are clearly smaller and are
 * neither red crabs nor food. Network serialization only passes through to the base class.
 */
using Assets.Code.GameLogic.Generics;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Code.GameLogic.Things.Crabs
{
public class RedCrab : Crab 
{
	override protected void FindTargetToEat()
	{
		base.FindTargetToEat();
		if(TargetToEat == null && View != null)
		{
			for (int i = 0; i < View.thingsIn.Count; i++)
			{
				ActiveThing t = View.thingsIn[i];
				// The size test is strict: at Scale 2 a target must be below 1.4, so a thing at
				// exactly 70% is skipped.
				if (t is LivingEntity && t.Scale < Scale * .7f && !(t is RedCrab) && !(t is Assets.Code.Things.Food))
				{
					TargetToEat = t;
					// The first match in View.thingsIn order wins; later candidates are not
					// compared.
					return;
				}
			}
		}
	}
	
	#region UNetClient
	void UNetVersion()
	{
	}
	override public bool OnSerialize(NetworkWriter writer, bool forceAll) {
		return base.OnSerialize(writer, forceAll);
	}
	override public void OnDeserialize(NetworkReader reader, bool initialState) {
		base.OnDeserialize(reader, initialState);
	}
	#endregion
}
}
