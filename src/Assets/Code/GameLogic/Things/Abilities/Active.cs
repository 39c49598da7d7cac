/*
 * Base class for an entity's active ability. Apply hooks a countdown of the entity's
 * ActiveCooldown into its fixed update and shows the cooldown widget when the entity is the
 * player's. Activate restarts that countdown from the subclass's Cooldown, which MyActive then
 * draws as a progress bar.
 */
using UnityEngine;

namespace Assets.Code.GameLogic.Things.Abilities
{
    public abstract class Active : MonoBehaviour
    {
        public Texture2D Icon;

        public abstract float Cooldown
        {
            get;
        }

        [Multiline(3)]
        public string Description = "缺 少 有 效 描 述 ";

        public virtual void Apply(LivingEntity e)
        {
            // The handler subtracts whatever value the event passes, with no clamp, so the
            // countdown keeps falling, past zero too, until Activate sets it again.
            e.OnFixedUpdate += f =>
            {
                e.ActiveCooldown -= f;
            };

			if (PlayerController.Instance != null && e == PlayerController.Instance.CurrentLivingEntity)
            {
                // Enabling the widget runs MyActive.OnEnable, which loads the hotkey label and
                // this ability's icon.
                MyActive.Instance.gameObject.SetActive(true);
            }

        }

        public virtual void Activate(LivingEntity e)
        {
            e.ActiveCooldown = this.Cooldown;
        }
    }
}
