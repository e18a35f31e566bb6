/*
 * Relays sword animation events to a listener: each public parameterless method, which Unity
 * animation events can call by name, passes a fixed state string through m_SwordAnimEnd.
 */
using UnityEngine;

namespace Game54
{
	public class SwordAnimEvent : MonoBehaviour
	{
		public delegate void m_delegate (string _state);
		/// <summary>
		/// Public field, so code elsewhere can replace the handler with = or add more handlers with
		/// +=.
		/// </summary>
		public m_delegate m_SwordAnimEnd;

		public void SilverSwordCloseIcon ()
		{
			onSwordAnimEnd ("SilverSwordCloseIcon");
		}

		public void SilverSwordAttack ()
		{
			onSwordAnimEnd ("SilverSwordAttack");
		}

		public void SilverSwordEnd ()
		{
			onSwordAnimEnd ("SilverSwordEnd");
		}

		public void GoldSwordCloseIcon ()
		{
			onSwordAnimEnd ("GoldSwordCloseIcon");
		}

		public void GoldSword_Success ()
		{
			onSwordAnimEnd ("GoldSword_Success");
		}

		public void GoldSword_Fail ()
		{
			onSwordAnimEnd ("GoldSword_Fail");
		}

		public void GoldSwordEnd ()
		{
			onSwordAnimEnd ("GoldSwordEnd");
		}

		public void GoldSword_StopBigAttackEffect_CharOnHit ()
		{
			onSwordAnimEnd ("GoldSword_StopBigAttackEffect_CharOnHit");
		}

		public void GoldSword_StopBigAttackEffect_MagicValueRun ()
		{
			onSwordAnimEnd ("GoldSword_StopBigAttackEffect_MagicValueRun");
		}

		public void GoldSword_StopBigAttackEffect_End ()
		{
			onSwordAnimEnd ("GoldSword_StopBigAttackEffect_End");
		}

		/// <summary>
		/// Because of the null check, events that fire before any handler is attached are ignored
		/// and do not throw.
		/// </summary>
		void onSwordAnimEnd (string _state)
		{
			if (m_SwordAnimEnd != null) {
				m_SwordAnimEnd (_state);
			}
		}
	}
}
