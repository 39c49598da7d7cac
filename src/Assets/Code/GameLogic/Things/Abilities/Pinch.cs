/*
 * An ability whose Cooldown comes from a serialized field, 10 unless set elsewhere.
 */
using UnityEngine;

namespace Assets.Code.GameLogic.Things.Abilities
{
    public class Pinch : Active
    {
        [SerializeField]
        float cooldown = 10;

        public override float Cooldown
        {
            get { return cooldown; }
        }
    }
}
