// The start: plays the engine's part for the game's first scene, then runs frames until the game
// quits. Outside Steam, SteamManager's launch check quits at once, as the game does.
using Assets.Code;
using UnityEngine;

_ = SteamStatsAndAchievements.Instance;
PlayerController player = new GameObject("Player").AddComponent<PlayerController>();
player.CurrentLivingEntity = ((GameObject)Object.Instantiate(Resources.Load("Crabs/RedCrab"))).GetComponent<LivingEntity>();
Object.Instantiate(Resources.Load("UI/MyActive"));
while (Engine.Frame())
{
}
