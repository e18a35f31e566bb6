using UnityEngine;

namespace Game70
{
	/// <summary>
	/// receiveServerData gets the server payload as raw bytes; onClickSpin takes no arguments.
	/// </summary>
	public interface DemoListener
	{
		/// <param name="bytes"></param>
		void receiveServerData(byte[] bytes);

        void onClickSpin();
	}
} // namespace Game70
