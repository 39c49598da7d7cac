using System.Collections.Generic;
using Assets.Code.GameLogic.Things;
using UnityEngine;

namespace Assets.Code.GameLogic.Generics
{
/// <summary>
/// What its owner can see. Physics fills thingsIn as things come into and leave the view.
/// </summary>
public class View : MonoBehaviour
{
	public List<ActiveThing> thingsIn = new List<ActiveThing>();
}
}
