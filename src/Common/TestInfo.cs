using System;
using System.Collections.Generic;

namespace VocabActivity.Common
{
	/// <summary>
	/// An exercise as the teacher builds it and publishes it to the classroom.
	/// </summary>
	[Serializable]
	public class TestInfo
	{
		public int Id;
		public string Name;
		public string Instructions;
		/// <summary>Zero means no time limit.</summary>
		public TimeSpan Time;
		/// <summary>Zero asks every word in order; n asks n words picked at random.</summary>
		public int Random;
		public List<TestEntry> Words;

		public TestInfo(int id)
		{
			Id = id;
			Words = new List<TestEntry>();
		}

		/// <summary>
		/// Copies the info with a word list of its own, so words can be removed from the copy.
		/// </summary>
		public TestInfo(TestInfo other)
		{
			Id = other.Id;
			Name = other.Name;
			Instructions = other.Instructions;
			Time = other.Time;
			Random = other.Random;
			Words = new List<TestEntry>(other.Words);
		}

		public byte[] GetByteArray()
		{
			return Serializer.DataSerialize(this);
		}
	}
}
