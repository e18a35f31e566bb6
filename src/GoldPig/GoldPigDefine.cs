/*
 * GoldPigResult is a reference class that holds a type, a result and an int list; GoldPigReward
 * serializes a reward object, an animator, three buttons and a label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace GoldPig
{
	public class GoldPigResult
	{
		public int iType;
		public int iResult;
		public List<int> AllNoGoal;
	}

	[Serializable]
	public struct GoldPigReward
	{
		public GameObject go;
		public Animator animator;
		public UIButton btnClose;
		public UIButton btnShare;
		public UIButton btnChat;
		public UILabel txtReward;
	}
} // namespace GoldPig
