using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace VocabActivity.Common
{
	/// <summary>
	/// Turns the activity's objects into the bytes that the host carries, and back.
	/// </summary>
	public static class Serializer
	{
		public static byte[] DataSerialize(object obj)
		{
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, obj);
			return stream.ToArray();
		}

		public static object DataDeserialize(byte[] data)
		{
			if (data == null)
				return null;
			return new BinaryFormatter().Deserialize(new MemoryStream(data));
		}
	}
}
