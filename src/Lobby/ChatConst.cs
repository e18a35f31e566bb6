/*
 * Chat content kinds with explicit values 0 to 7 and GoldPig at 100, plus the chat page
 * identifiers.
 */
namespace Lobby
{
	public enum ChatConentType
	{
		Endline = 0,
		NickName = 1,
		NickNameWithHead = 2,
		Words = 3,
		Sticker = 4,
		Card = 5,
		CustomSticker = 6,
		CustomSound = 7,
		GoldPig = 100,
	}

	public enum ChatPage
	{
		None,
		Main,
		FriendList,
		ChattedList,
		BlackList,
	}
} // namespace Lobby
