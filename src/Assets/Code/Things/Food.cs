/*
 * A marker type: a crab treats any Food in its view as something to eat.
 */
using Assets.Code.GameLogic.Things;

namespace Assets.Code.Things
{
public class Food : ActiveThing
{
}
}
