namespace Game72
{
	/// <summary>
	/// Server data arrives as a raw byte array; onClickSpin passes nothing.
	/// </summary>
	public interface DemoListener
	{
		/// <param name="bytes"></param>
		void receiveServerData(byte[] bytes);

        void onClickSpin();
	}
} // namespace Game72
