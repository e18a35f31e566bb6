/*
 * Declares a MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;

namespace Dalnetro
{
	public class BonusGameEffectMgr : MonoBehaviour
	{
	}
}
