/*
 * A serializable card texture with its word textures, and enums for wild sides, card states and
 * card types; each enum starts at None, so a default value reads None.
 */
using System;

namespace Game53
{
	[Serializable]
	public struct CardTexture
	{
		public UnityEngine.Texture m_Card;
		public UnityEngine.Texture[] m_Word;
	}

	[Serializable]
	public enum WildType
	{
		None,
		Up,
		Down,
		Both,
	}

	[Serializable]
	public enum enuCardState
	{
		None,
		Success,
		Fail,
		HalfSuccess,
		GetBonus,
		Clear,
		CanKeep,
		Unuse,
	}

	[Serializable]
	public enum enuCardType
	{
		None,
		One,
		TwoCombine,
		TwoOrder,
		Three,
		Clear,
		Single,
	}
} // namespace Game53
