using UnityEngine;

namespace Elmetra
{
} // namespace Elmetra
