using UnityEngine;

namespace Assets.Code.GameLogic.UI.Dialogues
{
public class Dialogue : MonoBehaviour
{
	[SerializeField]
	protected tk2dTextMesh label;

	protected virtual void Start()
	{
	}

	public virtual void Close()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows an error that the game can't go on from.
	/// </summary>
	public static Dialogue ShowFatal(string text)
	{
		Dialogue dialogue = ((GameObject)Instantiate(Resources.Load("UI/Dialogues/Dialogue"))).GetComponent<Dialogue>();
		dialogue.label.text = text;
		return dialogue;
	}
}
}
