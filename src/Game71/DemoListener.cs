/*
 * Callback contract for receiving server bytes and for a spin click.
 */
using UnityEngine;

namespace Game71
{
	public interface DemoListener
	{
		void receiveServerData(byte[] bytes);
        void onClickSpin();
	}
} // namespace Game71
