/*
 * A component that only holds a texture for others to set and read.
 */
using UnityEngine;

namespace Code.Core.Client.UI.Scripts
{
public class Icon : MonoBehaviour
{
	public Texture2D Texture;
}
}
