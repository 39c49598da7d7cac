// Stand-in for the Unity engine's UnityEngine.Networking (UNet): a behaviour's state written to and
// read from plain bytes. UnityEngine.UI stands empty: this project's scripts only import it.
using System.IO;

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
		{
			return false;
		}

		public virtual void OnDeserialize(NetworkReader reader, bool initialState)
		{
		}
	}

	public class NetworkWriter
	{
		readonly MemoryStream stream = new MemoryStream();
		readonly BinaryWriter writer;

		public NetworkWriter()
		{
			writer = new BinaryWriter(stream);
		}

		public void Write(float value)
		{
			writer.Write(value);
		}

		public void Write(int value)
		{
			writer.Write(value);
		}

		public byte[] ToArray()
		{
			return stream.ToArray();
		}
	}

	public class NetworkReader
	{
		readonly BinaryReader reader;

		public NetworkReader(byte[] buffer)
		{
			reader = new BinaryReader(new MemoryStream(buffer));
		}

		public float ReadSingle()
		{
			return reader.ReadSingle();
		}

		public int ReadInt32()
		{
			return reader.ReadInt32();
		}
	}
}

namespace UnityEngine.UI
{
}
