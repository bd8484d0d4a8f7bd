// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): an int kept in memory
// XOR-ed with a per-value key. The default value reads as 0. Only the members the game calls.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		static readonly Random keys = new Random();

		int cryptoKey;
		int hiddenValue;

		ObscuredInt(int value)
		{
			lock (keys) cryptoKey = keys.Next(1, int.MaxValue);
			hiddenValue = value ^ cryptoKey;
		}

		public int GetDecrypted() { return hiddenValue ^ cryptoKey; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }

		public override string ToString() { return GetDecrypted().ToString(); }
	}
}
