using UnityEngine;

namespace Lobby
{
} // namespace Lobby
