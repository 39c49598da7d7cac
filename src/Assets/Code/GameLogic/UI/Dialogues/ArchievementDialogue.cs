/*
 * Popup for an unlocked achievement. Show builds it from a Resources prefab, fills in the name,
 * description and sprite, and places it at half scale, 8 units up. Start plays the opening
 * animation and schedules a close after six seconds. Space or Escape closes it sooner. Closing
 * plays the close animation and destroys the object one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.GameLogic.UI.Dialogues
{
public class ArchievementDialogue : Dialogue
{
	
	public static Dialogue Show(string name, string description, string sprite)
	{
		ArchievementDialogue dialogue = ((GameObject)Instantiate(Resources.Load("UI/Dialogues/ArchievementDialogue"))).GetComponent<ArchievementDialogue>();
		dialogue.label.text = name;
		dialogue.description.text = description;
		dialogue.sprite.SetSprite(sprite);
		dialogue.transform.localScale = Vector3.one * .5f;
		dialogue.transform.localPosition = Vector3.up * 8;
		return dialogue;
	}

	protected override void Start()
	{
		GetComponent<Animation>().Play("ArchievementDialogueAnimation");
		StartCoroutine(CloseLater(6));
	}

	[SerializeField]
	tk2dTextMesh description;

	[SerializeField]
	tk2dSprite sprite;

	/// <summary>
	/// Guards Close, which can run many times: once per frame while a key is held, and once from
	/// CloseLater. Only the first call starts the close animation and the destroy timer.
	/// </summary>
	bool closing = false;

	void Update()
	{
		// GetKey stays true on every frame the key is held, not only on the first press.
		if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Escape))
		{
			Close();
		}
	}
	public override void Close()
	{
		if (!closing)
		{
			closing = true;
			GetComponent<Animation>().Play("ArchievementDialogueAnimationClose");
			StartCoroutine(DestroyGO(1));
		}
	}

	IEnumerator DestroyGO(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}

	IEnumerator CloseLater(float time)
	{
		yield return new WaitForSeconds(time);
		Close();
	}
}
}
