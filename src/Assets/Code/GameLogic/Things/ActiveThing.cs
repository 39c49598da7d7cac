/*
 * A networked thing whose Scale goes out as one float, and OnSerialize reports a write each call;
 * LivingEntity calls these first, so Scale leads its bytes and must be read back first.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Code.GameLogic.Things
{
public class ActiveThing : NetworkBehaviour
{
	public float Scale = 1;

	override public bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		writer.Write(Scale);
		return true;
	}

	override public void OnDeserialize(NetworkReader reader, bool initialState)
	{
		Scale = reader.ReadSingle();
	}
}
}
