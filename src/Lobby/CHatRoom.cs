namespace Lobby
{
} // namespace Lobby
